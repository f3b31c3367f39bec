// Stand-in for the Prime31 Google IAB plugin's purchase record.
public class GooglePurchase
{
	public string productId { get; set; }
	public string developerPayload { get; set; }
	public string originalJson { get; set; }
	public string signature { get; set; }
}
