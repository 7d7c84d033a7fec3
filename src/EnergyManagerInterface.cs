using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows repair energy as a row of slot images plus a refill countdown. Ten points count as full,
/// and while full the clock is hidden.
/// </summary>
public class EnergyManagerInterface : MonoBehaviour {
    public Text timeWaitLabel;
    public GameObject energyShopButton;
    public Transform energySlotsHolder;
    public Sprite fullSlotImage;
    public Sprite emptySlotImage;
    public Image infiniteRepairImage;

    private GameStatus gameStatus;
    private GameStatus GameStatus{
        get
        {
            if (gameStatus == null)
            {
                gameStatus = GameManager.Instance.GetGameStatus();
            }

            return gameStatus;
        }
    }

    public static event UpdateImage onUpdateImage;
    public static void TriggerUpdateImageEvent() {
        if (onUpdateImage != null) {
            onUpdateImage();
        }
    }

    void Awake () {

        // At ten or more points there is nothing to refill, so the clock handler is subscribed
        // only once a point is spent.
        if (GameStatus.savedProperties.energyPointsOwned >= 10)
        {
            timeWaitLabel.gameObject.SetActive(false);
        }
        else
        {
            UpdateClock(GameManager.Instance.GetEnergyManager().GetTimeToNextEnergy());
            EnergyManager.onClockUpdated += UpdateClock;
        }

        UpdateInfiniteImage();
        UpdateEnergySlots(GameStatus.savedProperties.energyPointsOwned);
        EnergyManager.onEnergyUpdated += UpdateEnergySlots;

        onUpdateImage += UpdateInfiniteImage;
    }

    private void UpdateInfiniteImage()
    {
        if (GameStatus.savedProperties.hasBoughtRepairsInfinite)
        {
            timeWaitLabel.gameObject.SetActive(false);

            infiniteRepairImage.gameObject.SetActive(true);
            // Passing 10 fills every slot, hides the clock and drops the clock subscription.
            UpdateEnergySlots(10); //to remove energy image
        }
        else
        {
            infiniteRepairImage.gameObject.SetActive(false);
        }
    }

    private void UpdateEnergySlots(int numberOfEnergy)
    {
        for (int i = 0; i < energySlotsHolder.childCount; i++)
        {
            Image img = energySlotsHolder.GetChild(i).GetComponent<Image>();

            // A slot is full when its one-based position is within the count. For example, 3
            // points fill children 0 to 2.
            if ((i + 1) <= numberOfEnergy)
            {
                img.sprite = fullSlotImage;
            }
            else
            {
                img.sprite = emptySlotImage;
            }
        }

        if (numberOfEnergy >= 10)
        {
            timeWaitLabel.gameObject.SetActive(false);

            EnergyManager.onClockUpdated -= UpdateClock;
        }
        else
        {
            timeWaitLabel.gameObject.SetActive(true);
            // Removed first, so the handler stays subscribed once.
            EnergyManager.onClockUpdated -= UpdateClock;
            EnergyManager.onClockUpdated += UpdateClock;
        }
    }

    private void UpdateClock(string time)
    {
        timeWaitLabel.text = time;
    }

    /// <summary>
    /// These are static events, so they keep this instance alive. Every handler added in Awake must
    /// be removed here.
    /// </summary>
    void OnDestroy () {
        EnergyManager.onEnergyUpdated -= UpdateEnergySlots;
        EnergyManager.onClockUpdated -= UpdateClock;

        onUpdateImage -= UpdateInfiniteImage;
    }

}
