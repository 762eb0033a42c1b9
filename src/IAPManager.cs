/*
 * Hands purchases to Store.Current and reports each result to the shop list. A paid consumable or
 * non-consumable goes to its own completion method; any unpaid result goes to PurchaseFailed with
 * the same product id.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour
{
	public CreateShopScrollList shop;

	public string GetPrice(string productId)
	{
		return Store.Current.GetPrice(productId);
	}

	public void BuyConsumable(string productId)
	{
		Store.Current.Purchase(productId, paid =>
		{
			if (paid)
				shop.PurchaseCompleteConsumable(productId);
			else
				shop.PurchaseFailed(productId);
		});
	}

	public void BuyNonConsumable(string productId)
	{
		Store.Current.Purchase(productId, paid =>
		{
			if (paid)
				shop.PurchaseCompleteNonConsumable(productId);
			else
				shop.PurchaseFailed(productId);
		});
	}
}
