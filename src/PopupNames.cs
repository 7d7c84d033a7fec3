/*
 * Popup identifiers passed to ILoader.LoadPopup and LoadPopupWithoutCanvas and to NextTutorial
 * handlers; implicit values run from 0 in declaration order.
 */
using UnityEngine;

public enum PopupNames
	{
		ExitConfirmation_Popup,
		ResetConfirmation_Popup,
		Settings_Popup,
		BuyConfirmationPopup,
		NoMoneyGarage_Popup,
		NoGas_Popup,
		Refill_Popup,
		Rate_Popup,
		Pause_Popup,
		LevelCompleted_Popup,
		GameCompleted_Popup,
		LevelFailed_Popup,
		TutorialFire_Popup,
		TutorialTilt_Popup,
		TutorialStars_Popup,
		BuyUpgrades_Popup,
		EndLevel_PopupNew,
		NewCarTutorial_Popup,
		ShopMoney_Popup,
		ShopEnergy_Popup,
		Cheats_Popup
	}
