/// <summary>
/// Text identifiers valued from zero in declaration order; null_id comes first, so it is the enum's
/// default value.
/// </summary>
public enum TextIds
	{
		null_id,
		play,
		aaa_id,
		achievements,
		day,
		money,
		buy,
		menu,
		retry,
		completed,
		distance,
		zombiesHit,
		levelselect,
		junkyard,
		upgrades,
		resume,
		restart,
		weapon,
		engine,
		transmission,
		wheel,
		zombieKit,
		boost,
		fuel,
		weaponDescription,
		boostDescription,
		fuelDescription,
		installed,
		max,
		yes,
		no
	}
