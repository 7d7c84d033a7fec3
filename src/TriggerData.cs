/*
 * Runs a per-object list of timed effects: explosions, physics or animator activation, particle
 * spawns, and showing or hiding objects. Awake first puts each container in its waiting state,
 * chosen by substrings of the container's name. ExecuteDynamicObject then starts one coroutine
 * that walks listOfSettings in order, waiting each entry's DelayTime before dispatching on its
 * Type. The helpers collect targets into the shared objectForWork list and then flip Rigidbody or
 * Animator settings on them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerData : MonoBehaviour
{
    /// <summary>
    /// Seconds waited for the current entry. It is reset to 0 after each entry fires, so every
    /// DelayTime counts from the previous entry, not from the start.
    /// </summary>
    private float timeDelay;
    /// <summary>
    /// Index of the next entry to run. It is never reset, so the list plays through once; a later
    /// ExecuteDynamicObject starts a coroutine that finds indexList equal to Count and ends at
    /// once.
    /// </summary>
    private int indexList;
    private bool running;
    public List<TriggerStruct> listOfSettings = new List<TriggerStruct>();
    /// <summary>
    /// Scratch list filled by GetChildsWithComponent and GetChilds. Each caller replaces it with a
    /// new list first, so results from earlier steps do not leak in.
    /// </summary>
    private List<GameObject> objectForWork = new List<GameObject>();

    private void Awake()
    {
        for (int i = 0; i < listOfSettings.Count; i++)
        {
            // Awake picks the start state from the container's name but collects targets by the
            // entry's Type. For example, a container whose name holds Explosion but whose Type is
            // SystemParticle matches no branch in GetChildsWithComponent, so nothing is made
            // kinematic.
            if (listOfSettings[i].Container.name.Contains("Explosion") || listOfSettings[i].Container.name.Contains("ActivatePhysics"))
                SetRigidbodyKinematic(listOfSettings[i].Type.ToString(), listOfSettings[i].Container);
			
            if (listOfSettings[i].Container.name.Contains("ActivateAnimator"))
                SetAnimatorFalse(listOfSettings[i].Type.ToString(), listOfSettings[i].Container);

			// Containers to be enabled later start inactive, and those to be disabled start
			// active. A name holding both substrings ends active, because the second check runs
			// last.
			if (listOfSettings[i].Container.name.Contains("Enable"))
				listOfSettings[i].Container.SetActive(false);
			
			if (listOfSettings[i].Container.name.Contains("Disable"))
				listOfSettings[i].Container.SetActive(true);
        }
    }

    private void SetAnimatorFalse(string type, GameObject container)
    {
        objectForWork = new List<GameObject>();
        GetChildsWithComponent(type, container.transform);
        foreach (GameObject o in objectForWork)
        {
            Animator saveObjectAnimator = o.GetComponent<Animator>();
            if (saveObjectAnimator != null)
                saveObjectAnimator.enabled = false;
        }
    }


    private void SetRigidbodyKinematic(string type, GameObject container)
    {
        objectForWork = new List<GameObject>();
        GetChildsWithComponent(type, container.transform);
        foreach (GameObject o in objectForWork)
        {
            Rigidbody saveObjectRigidbody = o.GetComponent<Rigidbody>();
            if (saveObjectRigidbody != null)
                saveObjectRigidbody.isKinematic = true;
        }
    }

		
    public void ExecuteDynamicObject()
    {
        // Another trigger of the same parent while the list runs joins that run: a second
        // coroutine would add to timeDelay too and shorten every delay.
        if (!running)
            StartCoroutine(StartDynamicObject());
    }

    //Start dynamic objects
    IEnumerator StartDynamicObject()
    {
        running = true;
        // Example: delays 0, 1.5 and 0.5 fire at about 0 s, 1.5 s and 2 s after the start. Each
        // entry adds one frame from the yield at the end of its step.
        while (indexList < listOfSettings.Count)
        {
            // Time.deltaTime is added once per frame, so the wait follows time scale and ends on
            // the first frame where the total reaches DelayTime.
            while (timeDelay < listOfSettings[indexList].DelayTime)
            {
                timeDelay += Time.deltaTime;
                yield return null;
            }

            // Case labels must equal the text of Type's ToString. An unmatched Type does nothing
            // but still costs its delay.
            switch (listOfSettings[indexList].Type.ToString()) //Switch which method to use
            {
                case "Explosion":
                    Explosion(listOfSettings[indexList].Container.transform, listOfSettings[indexList].RadiusExplosion, listOfSettings[indexList].ForceExplosion);
                    break;

                case "ActivatePhysics":
                    ActivatePhysics(listOfSettings[indexList].Type.ToString(), listOfSettings[indexList].Container, listOfSettings[indexList].NotAllPhysics);
                    break;

                case "ActivateAnimator":
                    ActivateAnimator(listOfSettings[indexList].Type.ToString(), listOfSettings[indexList].Container);
                    break;

                case "SystemParticle":
                    SystemParticle(listOfSettings[indexList].ParticleSystem, listOfSettings[indexList].Container, listOfSettings[indexList].DestroyTime);
                    break;

				case "Enabled":
					Enable(listOfSettings[indexList].Container);
					break;

				case "Disabled":
					Disable(listOfSettings[indexList].Container);
					break;
            }

            timeDelay = 0;
            indexList = indexList + 1;
            yield return null;
        } //End while
        running = false;
    } //End enumerator

    //System particle
    void SystemParticle(GameObject systemParticle, GameObject container, float destroyTime)
    {
        var saveObject = Instantiate(systemParticle) as GameObject;
        saveObject.transform.parent = container.transform;
        saveObject.transform.localPosition = Vector3.zero;
        saveObject.transform.localEulerAngles = Vector3.zero;

        // A destroyTime of 0 or less leaves the spawned particle in place under the container.
        if(destroyTime>0)
            StartCoroutine(DestroySystemParticle(saveObject, destroyTime));
    }

    IEnumerator DestroySystemParticle(GameObject systemParticle, float destroyTime)
    {
        yield return new WaitForSeconds(destroyTime);
        // Destroys the particle this step spawned, not the container's other children.
        Destroy(systemParticle);
    }

    //Explosion
    void Explosion(Transform explosionPosition, float radius, float force)
    {
        var explosionPos = explosionPosition.position;
        // Every collider within radius of the container's position is checked. Only those with a
        // Rigidbody on their own GameObject are pushed.
        var colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit.GetComponent<Rigidbody>())
            {
                // Clears the kinematic flag that Awake set so the force can move the body. The
                // upwards modifier of 6 lifts objects as they are pushed away.
                hit.GetComponent<Rigidbody>().isKinematic = false;
                hit.GetComponent<Rigidbody>().AddExplosionForce(force, explosionPos, radius, 6f);
            }
        }
    }

    //Activate rigidbody
    void ActivatePhysics(string type, GameObject container, bool notAllPhysics)
    {
        objectForWork = new List<GameObject>();
        // With notAllPhysics false, the whole subtree below the container is collected; with true,
        // only its direct children are collected.
        if (notAllPhysics == false)
            GetChildsWithComponent(type, container.transform);
        else
            GetChilds(type, container.transform);

        foreach (GameObject o in objectForWork)
        {
            Rigidbody saveObjectRigidbody = o.GetComponent<Rigidbody>();
            if (saveObjectRigidbody != null)
            {
                saveObjectRigidbody.isKinematic = false;
                saveObjectRigidbody.useGravity = true;
            }
        }
    }

    //Get one level deeper
    void GetChilds(string type, Transform currentParent)
    {
        // Handles only ActivatePhysics. Any other type leaves objectForWork as the caller set it.
        if (type == "ActivatePhysics")
        {
            foreach (Transform childTransform in currentParent)
            {
                Rigidbody childRigidbody = childTransform.GetComponent<Rigidbody>();
                if (childRigidbody != null)
                    objectForWork.Add(childTransform.gameObject);
            }
        }
    }

    //Activate animator
    void ActivateAnimator(string type, GameObject container)
    {
        objectForWork = new List<GameObject>();
        GetChildsWithComponent(type, container.transform);
        foreach (GameObject o in objectForWork)
        {
            Animator saveObjectAnimator = o.GetComponent<Animator>();
            if (saveObjectAnimator != null)
                saveObjectAnimator.enabled = true;
        }
    }

	void Enable(GameObject container)
	{
		container.SetActive(true);
	}
	
	void Disable(GameObject container)
	{
		container.SetActive(false);
	}

	
    //Get childs with component
    public void GetChildsWithComponent(string type, Transform currentParent)
    {
        // Walks every descendant depth-first, excluding currentParent itself. Results are
        // appended, so callers must reset objectForWork first. Explosion and ActivatePhysics
        // collect Rigidbody holders, ActivateAnimator collects Animator holders, and any other
        // type adds nothing.
        if (type == "ActivatePhysics" || type == "Explosion")
        {
            foreach (Transform childTransform in currentParent)
            {
                Rigidbody childRigidbody = childTransform.GetComponent<Rigidbody>();

                if (childRigidbody != null)
                    objectForWork.Add(childTransform.gameObject);

                if (childTransform.childCount > 0)
                    GetChildsWithComponent(type, childTransform);
            }
        }

        if (type == "ActivateAnimator")
        {
            foreach (Transform childTransform in currentParent)
            {
                Animator childAnimator = childTransform.GetComponent<Animator>();

                if (childAnimator != null)
                    objectForWork.Add(childTransform.gameObject);

                if (childTransform.childCount > 0)
                    GetChildsWithComponent(type, childTransform);
            }
        }
    }
}
