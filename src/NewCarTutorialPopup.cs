/*
 * Tutorial popup offering to show a newly available car. It centres itself. After the first frame
 * ends, it looks up the GarageController on the object named Upgrades and retries each frame until
 * it finds it. Yes closes the popup and asks that controller to show the new car, while no or
 * ScriptsHolder only close it.
 */
using UnityEngine;
using System.Collections;

public class NewCarTutorialPopup : GenericPopup {
    GarageController garageController;

    public override void Start()
    {
        base.Start();
        StartCoroutine(Initialize());
    }
    public override void SetPositionOfPopup()
    {
        rectTransform.localPosition = new Vector3(0, 0, 0);
    }
    
    public override void ClosePopup()
    {
        base.ClosePopup();
    }

    public override void DestroyPopup()
    {
        base.DestroyPopup();
    }

    IEnumerator Initialize()
    {
        yield return new WaitForEndOfFrame();
        garageController = GameObject.Find("Upgrades").GetComponent<GarageController>();
        // Retries once per frame until the component is found; a yes click relies on this
        // reference.
        while (garageController == null)
        {
            garageController = GameObject.Find("Upgrades").GetComponent<GarageController>();
            yield return null;
        }
    }
    
    public override void PerformClickActions(GameObject button)
    {
        if (button.name == AllButtons.No_BuyCarUpgrades_Popup.ToString() || button.name == "ScriptsHolder")
        {
            ClosePopup();
        }

        if (button.name == AllButtons.Yes_BuyCarUpgrades_Popup.ToString())
        {
            ClosePopup();
            garageController.ShowNewCar();
        }
    }
}
