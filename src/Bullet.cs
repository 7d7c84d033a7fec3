using UnityEngine;

/// <summary>
/// A pooled gun bullet. It flies along its forward while active and goes back to the pool
/// (inactive) when it hits a zombie or a destructible prop, or when its lifetime runs out.
/// </summary>
public class Bullet : MonoBehaviour
{
	public float speed = 150f;
	public float lifeTime = 1f;
	public int damage = 10;

	private float timeAlive;

	/// <summary>
	/// The cars call this while the pooled object is still inactive, just before activating it, so
	/// it only resets the bullet; a coroutine could not start here.
	/// </summary>
	public void ShootBullet()
	{
		timeAlive = 0f;
	}

	void Update()
	{
		transform.position += transform.forward * speed * Time.deltaTime;

		timeAlive += Time.deltaTime;
		if (timeAlive >= lifeTime)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Zombies are known by their tags, the same ones the cars aim at; a dead zombie is untagged,
	/// so bullets pass through it.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Zombi" || other.tag == "ZombiBoss" || other.tag == "ZombiRhinoBoss")
		{
			ZombieGeneric zombie = other.GetComponent<ZombieGeneric>();
			if (zombie != null)
			{
				zombie.ShootZombie(damage);
				gameObject.SetActive(false);
			}
			return;
		}

		TriggerEvent destructible = other.GetComponent<TriggerEvent>();
		if (destructible != null)
		{
			destructible.ObjectHit(damage);
			gameObject.SetActive(false);
		}
	}
}
