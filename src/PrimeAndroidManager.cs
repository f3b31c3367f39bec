/*
 * Drives Android in-app purchases through the Google IAB plugin for the shared AbsPrimeManager
 * flow. A purchase starts as an inventory query. If the product is already owned, its purchase
 * data is saved as a receipt and reported as success without buying again; otherwise a purchase is
 * launched. Plugin events arrive through static handlers registered in OnEnable and removed in
 * OnDisable. Those handlers fill the inherited product_id, payload, signed_data and signature
 * fields and report to mCallback. Failures pass a distinct code per stage: 4 for the query, 3 for
 * the purchase and 5 for the consume.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrimeAndroidManager : AbsPrimeManager
{
	#region IABLink

	/// <summary>
	/// Keeps the last inventory result; it is only read inside queryInventorySucceededEvent.
	/// </summary>
	private List<GooglePurchase> purchasesList;
	string public_key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    /// <summary>
    /// The events are static, so each enable subscribes once. OnDisable must remove the same
    /// handlers, or a disabled manager would keep receiving purchase callbacks.
    /// </summary>
    void OnEnable() {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
        // Binds the billing service with the key, then turns on the plugin's automatic signature
        // check.
        GoogleIAB.init( public_key );
        GoogleIAB.setAutoVerifySignatures(true);
    }


    void OnDisable() {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
        // Releases the billing service bound in OnEnable.
        GoogleIAB.unbindService();
    }

    #endregion

    /// <summary>
    /// AndroidのPurchase
    /// </summary>
    /// <param name="product_id">Product_ID</param>
    /// <param name="payload">Payload</param>
	public override void PaymentRequest(string product_id, string payload)
	{
        isPrime = true;
        // Product ids are stored with an upper-case "SQ_" changed to "sq_", so "SQ_x" becomes
        // "sq_x". The query and purchase results are matched against that form.
        this.product_id = product_id.Replace("SQ_", "sq_");
        this.payload = payload;
        // Asks for owned products first; the purchase itself starts only from
        // queryInventorySucceededEvent.
        GoogleIAB.queryInventory(productIdentifiers);
    }

    /// <summary>
    /// AndroidのCheckPurchases
    /// </summary>
    /// <param name="product_id">Product_ID</param>
    /// <returns>成否</returns>
	public override bool CheckPurchases(string product_id)
	{
		// Always reports no purchase, whatever the id.
		return false;
	}

    /// <summary>
    /// AndroidのConsume
    /// </summary>
    /// <param name="product_id">Product_ID</param>
	public override void ConsumeRequest(string product_id)
	{
        // isPrime is set and the id normalised the same way as in PaymentRequest before consuming.
        isPrime = true;
        this.product_id = product_id.Replace("SQ_", "sq_");
        GoogleIAB.consumeProduct(this.product_id);
    }

    private void billingSupportedEvent()
    {
    }

    private void billingNotSupportedEvent( string error )
    {
    }

    /// <summary>
    /// Also runs for inventory queries that PaymentRequest did not start, and then acts on whatever
    /// product_id was last stored.
    /// </summary>
    private void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
    {
        Prime31.Utils.logObject( purchases );
        Prime31.Utils.logObject( skus );
        purchasesList = purchases;
        if (purchasesList.Count > 0)
        {
            foreach(GooglePurchase purchase in purchasesList)
            {
                // An owned, still-unconsumed purchase of the requested product is delivered again
                // from its stored data instead of being bought twice.
                if (purchase.productId == product_id)
                {
                    signed_data = purchase.originalJson;
                    signature = purchase.signature;
                    payload = purchase.developerPayload;
                    AbsPrimeManager.ReceiptData _receipt = new ReceiptData(
                        product_id,
                        payload,
                        receipt,
                        signed_data,
                        signature
                    );
                    // The inherited receipt field is passed unchanged; only the Google-specific
                    // fields come from the purchase.
                    AbsPrimeManager.SaveReceiptData(_receipt);
                    if (mCallback != null)
                    {
                        mCallback.PurchaseSuccess();
                    }
                    return;
                }
            }
        }
        // Reached when nothing owned matches, including an empty inventory.
        GoogleIAB.purchaseProduct( product_id, payload );
    }

    private void queryInventoryFailedEvent( string error )
    {
        if (mCallback != null)
        {
            mCallback.PurchaseFailed( 4 );
        }
    }

    /// <summary>
    /// Stores the raw data early; purchaseSucceededEvent overwrites the same fields from the
    /// GooglePurchase.
    /// </summary>
    private void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
    {
        signed_data = purchaseData;
        this.signature = signature;
    }

    /// <summary>
    /// Builds and saves the receipt just as the owned-product path does, so later handling cannot
    /// tell the two apart.
    /// </summary>
    private void purchaseSucceededEvent( GooglePurchase purchase )
    {
        signed_data = purchase.originalJson;
        signature = purchase.signature;
        payload = purchase.developerPayload;
        AbsPrimeManager.ReceiptData _receipt = new ReceiptData(
           product_id,
           payload,
           receipt,
           signed_data,
           signature
       );
        AbsPrimeManager.SaveReceiptData(_receipt);
        if (mCallback != null)
        {
            mCallback.PurchaseSuccess();
        }
    }

    /// <summary>
    /// The error text and response are not forwarded; the callback only gets code 3.
    /// </summary>
    private void purchaseFailedEvent( string error, int response )
    {
        if (mCallback != null)
        {
            mCallback.PurchaseFailed( 3 );
        }
    }

    /// <summary>
    /// The consumed purchase is not examined; any success is reported.
    /// </summary>
    private void consumePurchaseSucceededEvent( GooglePurchase purchase )
    {
        if (mCallback != null)
        {
            mCallback.ConsumeSuccess();
        }
    }

    /// <summary>
    /// Reported through PurchaseFailed, not a consume-specific failure callback.
    /// </summary>
    private void consumePurchaseFailedEvent( string error )
    {
        if (mCallback != null)
        {
            mCallback.PurchaseFailed( 5 );
        }
    }
}
