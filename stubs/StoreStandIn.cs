// Stand-in part shared by the two store plug-in stand-ins (IOSStore.cs, AndroidBilling.cs): one service object
// kept across scenes, the products a test marked owned with the stand-in-only MarkOwnedForTest, and answers that
// arrive half a second (unscaled) after the last request, as from a real store.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class StoreStandIn<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				var go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}

	protected readonly HashSet<string> _owned = new HashSet<string>();
	readonly List<Action> _pending = new List<Action>();
	float _due;

	// stand-in only: lets a test make the store report a product as bought
	public void MarkOwnedForTest(string productId) { _owned.Add(productId); }

	protected void Later(Action a) { _pending.Add(a); _due = Time.unscaledTime + 0.5f; }

	void Update()
	{
		if (Time.unscaledTime < _due) return;
		Action[] now = _pending.ToArray();
		_pending.Clear();
		foreach (Action a in now) a();
	}
}
