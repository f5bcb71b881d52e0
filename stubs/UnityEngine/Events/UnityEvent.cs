// Stand-in for the Unity engine: UnityAction and UnityEvent (listeners kept in a plain list, so
// Instantiate's copy of a serializable object gives a clone its own list).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		private List<UnityAction> m_Listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => m_Listeners.Add(call);
		public void RemoveAllListeners() => m_Listeners.Clear();
		// Listeners added or removed while invoking take effect from the next Invoke.
		public void Invoke() { foreach (UnityAction a in m_Listeners.ToArray()) a(); }
	}
}
