/// <summary>
/// Rating prompt answer states; NOT_YET is 0, the default before any answer.
/// </summary>
enum RateState
{
	NOT_YET,
	LATER,
	RATED,
	NO,
};
