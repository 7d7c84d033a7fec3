/*
 * Holds a second set of saved values, covering recharge timers, video rewards and box money
 * prizes, which GameStatus saves alongside SavedProperties.
 */
using UnityEngine;

[System.Serializable]
public class SavedPropertiesSecond {
	public int minutesForRechargeVideoRewardForFreeEnergy;
	public int minutesForRechargeVideoRewardForDoubleCoinsAndKeyBonus;
	public int minutesForRechargeEnergy = 15;
	public int energyRewardForWatchVideo = 2,keyRewardForWatchVideo = 1;
	public bool bigPrizeGived;
	public float coinsSpent;
	// money prize
	public int[,] boxMoneyPrize = new int[3,10]{
		{50,100,200,300,400,500,600,700,800,900},
		{500,1000,2000,3000,4000,5000,6000,7000,8000,9000},
		{5000,10000,20000,30000,40000,50000,60000,70000,80000,90000}
	};
	/// <summary>
	/// Three amounts, the same count as the rows of boxMoneyPrize.
	/// </summary>
	public int[] boxMoneyBigPrize = new int[3]{
		1000,
		10000,
		100000
	};
}
