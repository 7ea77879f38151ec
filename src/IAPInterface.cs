/*
 * Runs the store billing flow from one instance that persists across scenes. It initializes the
 * IAP plugin, fetches product data to put prices on the retake and gold ball buttons, starts
 * purchases, and reports each outcome to TapToShoot and analytics. Awake starts initialization,
 * BillingSupportedCallback requests products, and ProcessProducts fills in prices and replays
 * owned gold balls as purchases. Each product is recognised by either of two ids, but requests and
 * purchases use only the TelreniaId fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IAPInterface : MonoBehaviour {
	public IAPButton[] retakeButtons;
	public IAPButton[] goldBallButtons;
	public TapToShoot tapToShoot;
	
	static bool iapInitialized = false;
	
	public string RetakesReactId , RetakesTelreniaId;
	public string GoldBallReactId , GoldBallTelreniaId;
	
	bool billingSupported;
	bool gotBillingData;

	/// <summary>
	/// Called by the plugin once billing works, and again from RedownloadTransactions. Each call
	/// requests product data, whose result goes to ProcessProducts.
	/// </summary>
	public void BillingSupportedCallback ()
	{
		billingSupported = true;
		
		string[] nonconsumables = new string[] {RetakesTelreniaId, GoldBallTelreniaId};
		string[] consumables = new string[] {RetakesTelreniaId, GoldBallTelreniaId};
		
		IAP.requestProductData (consumables, nonconsumables, ProcessProducts);
	}

	public void BillingNotSupportedCallback (string error)
	{
		Debug.Log ("Google Billing Not Supported.");
	}
	
	// Use this for initialization
	void Awake ()
	{
				// The static flag keeps the first instance as the only one; any later copy
				// destroys its own GameObject.
				if (iapInitialized) {
						Destroy (gameObject);
						return;
				}
		
				iapInitialized = true;

				DontDestroyOnLoad (this);
		
				InitializeIAP();
	}
	
	void InitializeIAP()
	{
		string key = "your public key from the Android developer portal here";
		key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

		IAP.init (key, BillingSupportedCallback, BillingNotSupportedCallback, false);
		
		StartCoroutine(EnsureWeGotProductData ());
	}

	void ProcessProducts (List<IAPProduct> products)
	{
		Debug.Log ("Product list received: " + products.Count);

		// Set first so that a pending retry coroutine finds data has arrived and stops
		// re-initializing.
		gotBillingData = true;

		foreach (var product in products)
		{
			// A product matches by either of its two ids, and the retake and gold ball checks are
			// independent.
			if (product.productId == RetakesReactId || product.productId == RetakesTelreniaId)
			{
				SetRetakeData(product);
			}
			if (product.productId == GoldBallReactId || product.productId == GoldBallTelreniaId)
			{
				SetGoldenData(product);
			}
		}
		
		// Each owned gold ball goes through the normal success path with location "Google
		// Restore". It is therefore logged as "IAP Gold Ball Bought" and passed to
		// BuyGoldBallSuccess(true) on every product fetch.
		foreach (var item in IAP.androidPurchasedItems)
		{
			if (item.productId == GoldBallReactId || item.productId == GoldBallTelreniaId)
			{
				ItemPurchaseSuccess(item.productId, "Google Restore");
			}
		}
	}
	
	void SetRetakeData(IAPProduct product)
	{
		foreach(IAPButton button in retakeButtons)
		{
			button.SetPrice(FormatPrice(product.currencyCode, product.price));
		}
	}
	
	void SetGoldenData(IAPProduct product)
	{
		foreach(IAPButton button in goldBallButtons)
		{
			button.SetPrice(FormatPrice(product.currencyCode, product.price));
		}
	}
	
	string FormatPrice(string currencyCode, string price)
	{
		return price;
	}

	public void PurchaseRetakes (string location)
	{
		// Records the player's retake state and ad availability before the purchase starts.
		var data = new Dictionary<string, string> ();
		data.Add ("Game Count", PlayerData.GetTotalGames ().ToString ());
		data.Add ("Location", location);
		data.Add ("Retakes Count", PlayerData.GetRetakeShots ().ToString ());
		data.Add ("Ad Bought Count", PlayerData.GetRetakesAdTimes ().ToString ());
		data.Add ("IAP Bought Count", PlayerData.GetRetakesIAPTimes ().ToString ());
		if (Vungle.isAdvertAvailable ()) {
						data.Add ("Ad Available", "True");
				} else {
						data.Add ("Ad Available", "False");
				}

	

		FlurryManager.LogEventWithParameters ("IAP Retakes Initiated", data);
	
		string prodId = RetakesTelreniaId;		
		
		// The callback captures prodId and location, so the result is reported against the same
		// product and location that started it.
		IAP.purchaseConsumableProduct (prodId,
			delegate(bool didSucceed, string error) {
						
				if (didSucceed) {
					ItemPurchaseSuccess(prodId, location);
				} else {
					ItemPurchaseError(prodId, error, location);
				}
				}
			);
		
	}

	public void PurchaseGoldBall (string location)
	{
		var data = new Dictionary<string, string> ();
		data.Add ("Game Count", PlayerData.GetTotalGames ().ToString ());
		data.Add ("Location", location);

	

		FlurryManager.LogEventWithParameters ("IAP Gold Ball Initiated", data);
		
		string prodId = GoldBallTelreniaId;
		
		IAP.purchaseNonconsumableProduct (prodId,
			delegate(bool didSucceed, string error) {
						
				if (didSucceed) {
					ItemPurchaseSuccess(prodId, location);
				} else {
					ItemPurchaseError(prodId, error, location);
				}
				}
			);

	}
	
	/// <summary>
	/// A restore only re-requests product data, and ProcessProducts then replays owned gold balls.
	/// Without billing support, only the analytics event is logged.
	/// </summary>
	public void RedownloadTransactions()
	{
		var data = new Dictionary<string, string> ();
		data.Add ("Game Count", PlayerData.GetTotalGames ().ToString ());

		FlurryManager.LogEventWithParameters ("Restore Purchase", data);
		if (billingSupported)
		{
			BillingSupportedCallback();
		}
		
		if (billingSupported)
		{
			Debug.Log("Stupid Warning Message won't go away");
		}
	}
	
	void ItemPurchaseSuccess(string productId, string location)
	{
		// The counts are logged before BuyReshotsSuccess runs, so they describe the state before
		// this purchase is granted.
		if (productId == RetakesReactId || productId == RetakesTelreniaId)
		{	

			var data = new Dictionary<string, string> ();
			data.Add ("Game Count", PlayerData.GetTotalGames ().ToString ());
			data.Add ("Location", location);
			data.Add ("Retakes Count", PlayerData.GetRetakeShots ().ToString ());
			data.Add ("Ad Bought Count", PlayerData.GetRetakesAdTimes ().ToString ());
			data.Add ("IAP Bought Count", PlayerData.GetRetakesIAPTimes ().ToString ());
			if (Vungle.isAdvertAvailable ()) {
				data.Add ("Ad Available", "True");
			} else {
				data.Add ("Ad Available", "False");
			}
		
			
			
			FlurryManager.LogEventWithParameters ("IAP Retakes Bought Via Money", data);
			
			tapToShoot.BuyReshotsSuccess();
		}
		
		if (productId == GoldBallReactId || productId == GoldBallTelreniaId)
		{	
			var data = new Dictionary<string, string> ();
			data.Add ("Game Count", PlayerData.GetTotalGames ().ToString ());
			data.Add ("Location", location);
		
			FlurryManager.LogEventWithParameters ("IAP Gold Ball Bought", data);
		
			tapToShoot.BuyGoldBallSuccess(true);
		}
	}
	
	/// <summary>
	/// Unlike the purchase path, this passes false to BuyGoldBallSuccess.
	/// </summary>
	void ItemRedownloadSuccess(string productId)
	{
		if (productId == GoldBallReactId || productId == GoldBallTelreniaId)
		{
			var data = new Dictionary<string, string> ();
			data.Add ("Game Count", PlayerData.GetTotalGames ().ToString ());
		
			FlurryManager.LogEventWithParameters ("Restore Purchase Success", data);
			tapToShoot.BuyGoldBallSuccess(false);
		}
	}
	
	void ItemPurchaseError(string productId, string error, string location)
	{
		// Logged for every failure the plugin reports, with its error text as the reason.
		if (productId == RetakesReactId || productId == RetakesTelreniaId)
		{
			var data = new Dictionary<string, string> ();
			data.Add ("Game Count", PlayerData.GetTotalGames ().ToString ());
			data.Add ("Reason", error);
			data.Add ("Location",location);
			data.Add ("Retakes Count", PlayerData.GetRetakeShots ().ToString ());
			data.Add ("Ad Bought Count", PlayerData.GetRetakesAdTimes ().ToString ());
			data.Add ("IAP Bought Count", PlayerData.GetRetakesIAPTimes ().ToString ());
			if (Vungle.isAdvertAvailable ()) {
				data.Add ("Ad Available", "True");
			} else {
				data.Add ("Ad Available", "False");
			}
		
			
			FlurryManager.LogEventWithParameters ("IAP Retakes Cancelled", data);
		}
		if (productId == GoldBallReactId || productId == GoldBallTelreniaId)
		{
			var data = new Dictionary<string, string> ();
			data.Add ("Game Count", PlayerData.GetTotalGames ().ToString ());
			data.Add ("Reason", error);
			data.Add ("Location",location);
			
			FlurryManager.LogEventWithParameters ("IAP Gold Ball Cancelled", data);
		}
	}

	IEnumerator EnsureWeGotProductData ()
	{
		// If no data has arrived, InitializeIAP runs again and starts another coroutine. Retries
		// therefore repeat every 15 seconds until ProcessProducts sets gotBillingData.
		yield return new WaitForSeconds (15);
		if (!gotBillingData) {
						InitializeIAP ();
				}
	}
}
