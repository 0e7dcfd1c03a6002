// Stands in for the Tapjoy SDK (TapjoyUnity.Tapjoy): it connects by itself at launch, as the SDK's auto-connect
// does, so a connect-success handler is called as it subscribes. The currency balance is Balance (0 unless a
// test sets it); spending takes from it.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static int Balance = 0;
		private const string CURRENCY = "Points";

		public static event Action OnConnectSuccess
		{
			add { Console.WriteLine("[Ad] Tapjoy connected"); value(); }
			remove { }
		}

		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
#pragma warning disable 0067 // the failures never happen here
		public static event Action OnConnectFailure;
		public static event Action<string> OnSpendCurrencyResponseFailure;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
#pragma warning restore 0067

		public static void ShowOffers()
		{
			Console.WriteLine("[Ad] Tapjoy offer wall");
		}

		public static void GetCurrencyBalance()
		{
			Console.WriteLine("[Ad] Tapjoy balance " + Balance);
			Raise(OnGetCurrencyBalanceResponse, Balance);
		}

		public static void SpendCurrency(int amount)
		{
			Balance -= amount;
			Console.WriteLine("[Ad] Tapjoy spend " + amount);
			Raise(OnSpendCurrencyResponse, Balance);
		}

		// Handlers of objects destroyed since they subscribed (an earlier world's AdManager) are skipped.
		private static void Raise(Action<string, int> handlers, int balance)
		{
			if (handlers == null) {
				return;
			}
			foreach (Action<string, int> h in handlers.GetInvocationList()) {
				UnityEngine.Object owner = h.Target as UnityEngine.Object;
				if ((object)owner == null || owner != null) {
					h(CURRENCY, balance);
				}
			}
		}
	}
}
