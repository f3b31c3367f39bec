/*
 * Base purchase manager whose default PaymentRequest marks the purchase as made, stores the
 * receipt fields in PlayerPrefs through PlayerPrefsUtil and reports success to the registered
 * callback. Static helpers save, load and blank the five receipt values under fixed Define keys,
 * so a stored receipt outlives the manager instance. SetCallBack must be called before a request,
 * or no result is reported.
 */
using UnityEngine;

public class AbsPrimeManager : MonoBehaviour {
	
	/// <summary>
	/// The PAYMENT_ERROR enum below also numbers its members 1 to 5, so each constant here shares
	/// its value with one enum member.
	/// </summary>
	public const int REQUEST_LIST_FAILED = 1;
	public const int PURCHASE_FAILED = 2;
	public const int PURCHASE_CANCEL = 3;
	public const int INVENTORY_FAILED = 4;
	public const int CONSUME_FAILED = 5;
	// ショップ画面での呼び名(キャンセルは PURCHASE_CANCEL と同じ値)
	public enum PAYMENT_ERROR { PAYMENT_ERROR_NOT_FINISH = 1, PAYMENT_ERROR_API, PAYMENT_ERROR_CANCEL = PURCHASE_CANCEL, PAYMENT_ERROR_SHOP, PAYMENT_ERROR_TIMEOUT }
	
	public interface PurchaseCallback {
		
		void PurchaseSuccess();
		void PurchaseFailed(int error_code);
		void ConsumeSuccess();
	}
	
	public class ReceiptData {
		public string product_id = string.Empty;
		public string payload = string.Empty;
		public string receipt = string.Empty;
		public string signed_data = string.Empty;
		public string signature = string.Empty;
		
		public ReceiptData(string product_id, string payload, string receipt, string signed_data, string signature) {
			this.product_id = product_id;
			this.payload = payload;
			this.receipt = receipt;
			this.signed_data = signed_data;
			this.signature = signature;
		}
		public ReceiptData() {}
	}

	protected PurchaseCallback mCallback;
	protected string[] productIdentifiers;

	protected string product_id;
	protected string payload;
	protected string receipt;
	protected string signed_data;
	protected string signature;
	
	public bool isPrime = false;
	
	public void SetProductIdentifiers(string[] productIdentifiers) {
		this.productIdentifiers = productIdentifiers;
	}
	
	public void SetCallBack(PurchaseCallback callback) {
		mCallback = callback;
	}
	
	public virtual void PaymentRequest(string product_id, string payload) {
		// Set before the callback fires, so a success handler already sees isPrime as true.
		isPrime = true;
		this.product_id = product_id;
		this.payload = payload;
		
		// This method sets only product_id and payload, so receipt, signed_data and signature
		// carry whatever these fields held before.
		ReceiptData data = new ReceiptData(this.product_id, this.payload, this.receipt, this.signed_data, this.signature);
		SaveReceiptData(data);
		
		if (mCallback != null) mCallback.PurchaseSuccess();
	}
	
	/// <summary>
	/// By default every product counts as purchased.
	/// </summary>
	public virtual bool CheckPurchases(string productId) {
		return true;
	}
	
	public virtual void ConsumeRequest(string productId) {
		if (mCallback != null) mCallback.ConsumeSuccess();
	}
	
	public static void SaveReceiptData(ReceiptData data) {
		PlayerPrefsUtil.SaveString(Define.PREFS_KEY_PRODUCT_ID, data.product_id);
		PlayerPrefsUtil.SaveString(Define.PREFS_KEY_PAYLOAD, data.payload);
		PlayerPrefsUtil.SaveString(Define.PREFS_KEY_RECEIPT, data.receipt);
		PlayerPrefsUtil.SaveString(Define.PREFS_KEY_SIGNED_DADA, data.signed_data);
		PlayerPrefsUtil.SaveString(Define.PREFS_KEY_SIGNATURE, data.signature);
	}
	
	/// <summary>
	/// Reads back the five values that SaveReceiptData writes, under the same keys.
	/// </summary>
	public static ReceiptData LoadReceiptData() {
		ReceiptData data = new ReceiptData();
		data.product_id = PlayerPrefsUtil.LoadString(Define.PREFS_KEY_PRODUCT_ID);
		data.payload = PlayerPrefsUtil.LoadString(Define.PREFS_KEY_PAYLOAD);
		data.receipt = PlayerPrefsUtil.LoadString(Define.PREFS_KEY_RECEIPT);
		data.signed_data = PlayerPrefsUtil.LoadString(Define.PREFS_KEY_SIGNED_DADA);
		data.signature = PlayerPrefsUtil.LoadString(Define.PREFS_KEY_SIGNATURE);
		
		return data;
	}
	
	/// <summary>
	/// Overwrites the five keys with empty strings instead of deleting them.
	/// </summary>
	public static void ResetReceiptData() {
		PlayerPrefsUtil.SaveString(Define.PREFS_KEY_PRODUCT_ID, string.Empty);
		PlayerPrefsUtil.SaveString(Define.PREFS_KEY_PAYLOAD, string.Empty);
		PlayerPrefsUtil.SaveString(Define.PREFS_KEY_RECEIPT, string.Empty);
		PlayerPrefsUtil.SaveString(Define.PREFS_KEY_SIGNED_DADA, string.Empty);
		PlayerPrefsUtil.SaveString(Define.PREFS_KEY_SIGNATURE, string.Empty);
	}
}
