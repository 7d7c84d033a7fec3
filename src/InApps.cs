/*
 * Component that ShopController looks up on its own object. Its fields hold game status, saved
 * properties, text, a connecting label and a packs transform, and Start calls InitializeUnibill.
 */
using UnityEngine;
using UnityEngine.UI;

public class InApps : MonoBehaviour {
    private GameStatus gameStatus;
    private SavedProperties savedProperties;
    private IMultilanguage textManager;
    private Text connectingLabel;

    private Transform packs;

    void Start () {
        InitializeUnibill();
    }

    void InitializeUnibill()
    {
    }

    public static void onTransactionsRestored(bool success)
    {
    }

    public static void UpdateNonConsumables() {
	}


    void OnDestroy () {
    }

    private void UpdateNonConsumablLabels()
    {
    }
}
