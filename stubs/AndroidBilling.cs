// Stand-in for an Android in-app billing plug-in, used by PaymentControlForAndroid.
// It takes no payment: connecting succeeds, a purchase fails, and a restore lists only the SKUs a test
// marked owned with the stand-in-only MarkOwnedForTest(sku). Answers arrive half a second (unscaled) after
// the last request, as from a real store. The service lives on a GameObject kept across scenes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidBilling : MonoBehaviour
{
	static AndroidBilling _instance;
	readonly HashSet<string> _owned = new HashSet<string>();
	readonly List<Action> _pending = new List<Action>();
	float _due;

	public static AndroidBilling Instance {
		get {
			if (_instance == null) {
				var go = new GameObject("AndroidBilling");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<AndroidBilling>();
			}
			return _instance;
		}
	}

	public bool IsConnected { get; private set; }

	public void Connect(Action<bool> done) { Later(() => { IsConnected = true; done(true); }); }

	public void Purchase(string sku, Action<bool> done) { Later(() => done(false)); }

	public void Restore(Action<bool, List<string>> done)
	{
		Later(() => done(IsConnected, IsConnected ? new List<string>(_owned) : new List<string>()));
	}

	// stand-in only: lets a test make the store report a SKU as bought
	public void MarkOwnedForTest(string sku) { _owned.Add(sku); }

	void Later(Action a) { _pending.Add(a); _due = Time.unscaledTime + 0.5f; }

	void Update()
	{
		if (Time.unscaledTime < _due) return;
		Action[] now = _pending.ToArray();
		_pending.Clear();
		foreach (Action a in now) a();
	}
}
