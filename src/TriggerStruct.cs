/*
 * Serializable settings for one triggered effect, so Unity can store them and show them in the
 * inspector; Type chooses the effect kind, and the remaining fields hold its objects, delay,
 * explosion force and radius, and destroy time.
 */
using UnityEngine;

[System.Serializable]
public struct TriggerStruct
{
    public enum TriggerType
    {
        Explosion,
        ActivatePhysics,
        ActivateAnimator,
        SystemParticle,
        Enabled,
        Disabled
    }
	public TriggerType Type;
	public GameObject ParticleSystem;
	public float DelayTime;
	public GameObject Container;
	public float ForceExplosion;
	public float RadiusExplosion;
	public float DestroyTime;
	public bool NotAllPhysics;
}
