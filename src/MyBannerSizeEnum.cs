/// <summary>
/// Banner sizes. MyInmobiManagerBanner passes the chosen value's name as text to
/// InMobiAds.ShowBanner.
/// </summary>
public enum MyBannerSizeEnum
{
	Empty,
	Banner_320x50,
	Banner_468x60,
	Banner_728x90
}
