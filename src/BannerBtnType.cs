/// <summary>
/// Two values telling the banner's own button apart from its close button.
/// </summary>
public enum BannerBtnType
{
	Banner,
	Close
}
