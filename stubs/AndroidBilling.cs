// Stand-in for an Android in-app billing plug-in, used by PaymentControlForAndroid.
// It takes no payment: connecting succeeds, a purchase fails, and a restore lists only the SKUs a test
// marked owned with the stand-in-only MarkOwnedForTest(sku). The service object, the owned list and the
// delayed answers are StoreStandIn's.
using System;
using System.Collections.Generic;

public class AndroidBilling : StoreStandIn<AndroidBilling>
{
	public bool IsConnected { get; private set; }

	public void Connect(Action<bool> done) { Later(() => { IsConnected = true; done(true); }); }

	public void Purchase(string sku, Action<bool> done) { Later(() => done(false)); }

	public void Restore(Action<bool, List<string>> done)
	{
		Later(() => done(IsConnected, IsConnected ? new List<string>(_owned) : new List<string>()));
	}
}
