/// <summary>
/// Choice of ad network; ADMOB is value 0 and so the default.
/// </summary>
internal enum AdNetwork
{
	ADMOB,
	FACEBOOK,
}
