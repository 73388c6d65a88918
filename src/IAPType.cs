/// <summary>
/// Purchasable products: ad removal and three mystery-case bundles, with REMOVEADS as value 0.
/// </summary>
public enum IAPType
{
	REMOVEADS,
	MYSTERY10,
	MYSTERY30,
	MYSTERY100,
}
