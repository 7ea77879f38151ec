// Stand-in for the Google Play billing plug-in (IAP, IAPProduct): a billing service, so it answers
// unpaid. It lists no products and remembers no purchases unless a test's own call adds them, and only
// a test's own call can make it answer paid: those calls are internal to the stand-ins and the tests.
using System;
using System.Collections.Generic;

public sealed class IAPProduct
{
	public string productId;
	public string price;
	public string currencyCode;
}

public static class IAP
{
	static List<IAPProduct> listed = new List<IAPProduct>();
	static bool paid;

	public static List<IAPProduct> androidPurchasedItems = new List<IAPProduct>();

	internal static void ListProducts(params IAPProduct[] products) { listed.AddRange(products); }
	internal static void RememberPurchase(string productId) { androidPurchasedItems.Add(new IAPProduct { productId = productId }); }
	internal static void SetPaid(bool value) { paid = value; }

	internal static void Reset()
	{
		listed.Clear();
		androidPurchasedItems.Clear();
		paid = false;
	}

	/// <summary>Billing is supported.</summary>
	public static void init(string androidPublicKey, Action billingSupported, Action<string> billingNotSupported, bool enableTestProducts)
	{
		billingSupported();
	}

	/// <summary>Answers the products that the store lists among those asked for.</summary>
	public static void requestProductData(string[] consumableIds, string[] nonconsumableIds, Action<List<IAPProduct>> completion)
	{
		List<string> asked = new List<string>(consumableIds);
		asked.AddRange(nonconsumableIds);
		completion(listed.FindAll(p => asked.Contains(p.productId)));
	}

	public static void purchaseConsumableProduct(string productId, Action<bool, string> completion) { Purchase(productId, completion); }

	public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completion) { Purchase(productId, completion); }

	static void Purchase(string productId, Action<bool, string> completion)
	{
		if (paid) completion(true, null);
		else completion(false, "unpaid");
	}
}
