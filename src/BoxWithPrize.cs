/*
 * Drives one prize box. It spins slowly until told to settle, opens and closes through the
 * animators on children 0 and 1, can be dimmed by swapping in a cloned closed material, and spawns
 * and tweens a prize prefab. Start must run before the other methods, because it fills in the
 * tween manager, animators and material that they use. The spin is stopped by
 * PutBoxInRotationZero, after which a rotate tween takes over the box.
 */
using UnityEngine;

public class BoxWithPrize : MonoBehaviour {
    private Animator animCapac;
    private Animator animBox;
    private Material boxMaterialClose;
    private ITweenAnimation tween;
    internal GameObject prizePrefabObj;

    internal string prize;

    private float speedRotation;

    private bool stopRotation;

	void Start () {
        stopRotation = false;
        // Each box gets its own speed between 0.1 and 0.4 degrees, applied once per Update call.
        // Boxes therefore turn out of step, and the turning rate follows the frame rate.
        speedRotation = Random.Range(0.1f, 0.4f);
        tween = GameManager.Instance.GetTweenAnimationManager();
        animCapac = transform.GetChild(0).GetComponent<Animator>();
        animBox = transform.GetChild(1).GetComponent<Animator>();
        // Instantiate clones the loaded material, so this box owns the copy and OnDestroy releases
        // it.
        boxMaterialClose = Instantiate(Resources.Load("MaterialForBoxes/BoxMaterial")) as Material;
    }

    private void Update()
    {
        if (!stopRotation)
        {
            transform.Rotate(Vector3.up, speedRotation);
        }
    }

    private void OnDestroy()
    {
        Destroy(boxMaterialClose);
    }

    public void PutBoxInRotationZero()
    {
        // The Update spin is halted first so it cannot keep turning the box while the rotate tween
        // runs.
        stopRotation = true;
        tween.MakeTweenWithSpeed(MoveTween.RotateTo, gameObject, 0, 270, 0f, 360, iTween.EaseType.linear, true, string.Empty, gameObject, 0, string.Empty);
    }

    public void OpenBox()
    {
        GameManager.Instance.GetSoundManager().AddFxSound(GameManager.mainSoundHolder, "interfata/BoxOpenSound", false);

        animCapac.SetBool("PlayAnimationCapacForward", true);
        animBox.SetBool("PlayAnimationBoxForward", true);
    }


    public void CloseBox()
    {
        animCapac.SetBool("PlayAnimationCapacForward", false);
        animBox.SetBool("PlayAnimationBoxForward", false);
    }


    public void TurnOffLightFromBox()
    {
        // Needs Start to have run, since boxMaterialClose is the clone made there. Child 1 must
        // contain an object named LightInBox, and child 3 must exist.
        OnOffLED.TriggerBoxLEDOffEvent(gameObject);

        transform.GetChild(1).FindChild("LightInBox").gameObject.SetActive(false);
        transform.GetChild(0).renderer.material = boxMaterialClose;
        transform.GetChild(1).renderer.material = boxMaterialClose;
        transform.GetChild(3).gameObject.SetActive(false);
    }


    public void InstantiatePrizePrefab(Transform parentObj)
    {
        prizePrefabObj = Instantiate(Resources.Load("PrizePrefabNew")) as GameObject;
        prizePrefabObj.transform.SetParent(parentObj);
        // Both prize variants use this same local offset, 90 degree turn about y and doubled
        // scale, so either one sits in the same spot over the box.
        prizePrefabObj.transform.localPosition = new Vector3(2, 2.2f, 0);
        prizePrefabObj.transform.localEulerAngles = new Vector3(0, 90, 0);
        prizePrefabObj.transform.localScale = new Vector3(2, 2, 2);
    }

    public void InstantiatePrizePrefabLoose(Transform parentObj)
    {
        prizePrefabObj = Instantiate(Resources.Load("PrizePrefabNewLoose")) as GameObject;
        prizePrefabObj.transform.SetParent(parentObj);
        prizePrefabObj.transform.localPosition = new Vector3(2, 2.2f, 0);
        prizePrefabObj.transform.localEulerAngles = new Vector3(0, 90, 0);
        prizePrefabObj.transform.localScale = new Vector3(2, 2, 2);
    }
    
    public void MoveUpPrizePrefab(float textPos)
    {
        // Passes -4, the prize's current local y plus 6, and textPos as targets over 0.3. From the
        // spawn height of 2.2, the y target is 8.2.
        tween.MakeTween(MoveTween.MoveTo, prizePrefabObj, -4, prizePrefabObj.transform.localPosition.y + 6, textPos, 0.3f, iTween.EaseType.linear, true, string.Empty, gameObject, 0, string.Empty, true);
    }

    public void MoveDownPrizePrefab()
    {
        // Returns the prize to the height stored in EndLevelPopUp.textOverBoxPos with 0 in the
        // last target, taking 0.5 instead of 0.3.
        tween.MakeTween(MoveTween.MoveTo, prizePrefabObj, -4, EndLevelPopUp.textOverBoxPos, 0f, 0.5f, iTween.EaseType.linear, true, string.Empty, gameObject, 0, string.Empty, true);
    }
}
