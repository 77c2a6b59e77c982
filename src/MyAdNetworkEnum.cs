/// <summary>
/// Names the ad networks, with None as the value for no network.
/// </summary>
public enum MyAdNetworkEnum
{
	Admob,
	Inmobi,
	Flurry,
	AppLovin,
	Tapjoy,
	None
}
