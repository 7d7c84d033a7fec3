/*
 * Data holder for a zombie's remaining life, coin reward, resistance and kind. The damage handlers
 * lower life in place.
 */
using UnityEngine;

public class ZombieProperties
{
	public float life;

	public int money;

	public float resistance;

	public enum ZombieEnum{Slim, Fat, Football, Boss};

	public ZombieEnum zombieType;

	public ZombieProperties(float _life, int _money, float _resistance, ZombieEnum _zombieType)
	{
		life = _life;
		money = _money;
		resistance = _resistance;
		zombieType = _zombieType;
	}
}
