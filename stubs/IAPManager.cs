// Stand-in for the billing (in-app purchase) plug-in: there is no store here, so every payment
// answers unpaid. Only a test's own call to markPaid makes a product count as paid.
using System;
using System.Collections.Generic;

public class IAPManager {
	public static IAPManager instance = new IAPManager();

	readonly HashSet<string> paid = new HashSet<string>();

	public void pay(string productId, Action onSuccess, Action onFail) {
		Action answer = paid.Contains(productId) ? onSuccess : onFail;
		if (answer != null) {
			answer();
		}
	}

	public void markPaid(string productId) {
		paid.Add(productId);
	}
}
