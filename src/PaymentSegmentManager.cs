/*
 * Refreshes each payment segment's view and, for debugging, consumes all purchased items.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaymentSegmentManager : Singleton<PaymentSegmentManager>
{
	public List<PaymentSegment> PaymentSegList;

	public void UpdateFlags()
	{
		foreach(var item in PaymentSegList)
			item.UpdateView();
	}

	public void DebugResetFlags()
	{
		// Only Android calls ConsumeAllItems; every other platform does nothing.
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			SingletonMonoBehaviour<PaymentManager>.Instance.ConsumeAllItems();
			break;
		default:
			break;
		}
	}

}
