/// <summary>
/// Lists three prize kinds, with explicit values 0, 1 and 2.
/// </summary>
public enum BigPrize
	{
		Money=0,
		Fuel=1,
		DoubleCoins=2
	 };
