// TEMPORARY skeleton (owner: screens helper) - delete each line when its real file exists.
using UnityEngine;
public class AdvertisementManager : MonoBehaviour { }
public enum AchievementName { }
public partial class CloudSaveManager { public void CloudSave(SavedProperties d){} public SavedProperties CloudLoad(){return null;} }
