using UnityEngine;
using System.Collections;

public class TriggerEvent : MonoBehaviour
{
    public delegate void ObjectDestroy();

    /// <summary>
    /// Static, so subscribers hear about destruction of any TriggerEvent instance.
    /// </summary>
    public static event ObjectDestroy onObjectDestroy;

    public int objectLifeTemp;
    public int objectLife = 10;

    public float damage = 10;
    private TriggerData triggerData;

    void Start()
    {
        // Parents named with "++" keep the inspector life (default 10). All others get 20.
        if(!transform.parent.gameObject.name.Contains("++"))
            objectLife = 20;
        objectLifeTemp = objectLife;
        StartCoroutine(Initialize());
    }

    IEnumerator Initialize()
    {
        yield return new WaitForEndOfFrame();
    }

    public static void TriggerObjectDestroyEvent()
    {
        if (onObjectDestroy != null)
            onObjectDestroy();
    }

    //When collider is hit. Destroy collider and execute the parent's dynamic objects when life runs out.
    public void ObjectHit(int damage)
    {
        // Destroy is deferred to the end of the frame, so this stops extra hits on a dead object
        // from triggering the parent again.
        if (objectLife <= 0)
            return;
        objectLife -= damage;
        if (objectLife <= 0)
        {
            // Disabled right away because Destroy does not take effect until the end of the frame.
            transform.GetComponent<Collider>().enabled = false;
            Destroy(transform.gameObject);
            // The parent must have a TriggerData component.
            triggerData = transform.parent.GetComponent<TriggerData>();
            triggerData.ExecuteDynamicObject();
            TriggerObjectDestroyEvent();
        }
    }

	//When colider is triggered by the player. Destroy collider and execute the parent's dynamic objects.
	void OnTriggerEnter(Collider other)
	{
		if (other.tag=="Player")
		{
			transform.GetComponent<Collider>().enabled = false;
			Destroy(transform.gameObject);
			triggerData = transform.parent.GetComponent<TriggerData>();
			triggerData.ExecuteDynamicObject();
			WheelCar.flip=false;
			TriggerObjectDestroyEvent();
		}
	}
}
