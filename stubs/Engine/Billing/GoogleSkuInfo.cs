// Stand-in for the Prime31 Google IAB plugin's product row.
public class GoogleSkuInfo
{
	public string productId { get; set; }
}
