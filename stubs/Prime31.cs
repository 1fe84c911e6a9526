// Stand-in for the Prime31 plug-ins: Flurry analytics and in-app purchases. Nothing leaves this
// machine: each call is logged, and no purchase is paid outside the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public static class FlurryAnalytics
	{
		public static void startSession(string apiKey, bool enableCrashReporting) { Debug.Log("Flurry session started"); }
		public static void onEndSession() { Debug.Log("Flurry session ended"); }
		public static void logEvent(string eventName) { Debug.Log("Flurry event: " + eventName); }
	}

	public class IAPProduct
	{
		public string productId;
	}

	public static class IAP
	{
		public static void init(string publicKey) { Debug.Log("IAP ready"); }

		// Answers with a product for each id asked for.
		public static void requestProductData(string[] subscriptionSkus, string[] managedSkus, Action<List<IAPProduct>> completion)
		{
			completion(subscriptionSkus.Concat(managedSkus).Where(s => s != "").Select(s => new IAPProduct { productId = s }).ToList());
		}

		// Only a test turns this on; every run of the game stays unpaid.
		internal static bool paid;

		// There is no store here: the purchase answers unpaid.
		public static void purchaseConsumableProduct(string productId, Action<bool, string> completion)
		{
			completion(paid, paid ? null : "no store");
		}
	}
}
