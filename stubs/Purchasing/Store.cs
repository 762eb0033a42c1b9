// Stands in for the app store: unpaid, it knows no prices and every purchase fails.
// Only tests put a paying store in Current.
using System;

namespace UnityEngine.Purchasing
{
	public class Store
	{
		public static Store Current = new Store();

		public virtual string GetPrice(string productId)
		{
			return "";
		}

		/// <summary>Answers through paid: true when the purchase went through.</summary>
		public virtual void Purchase(string productId, Action<bool> paid)
		{
			paid(false);
		}
	}
}
