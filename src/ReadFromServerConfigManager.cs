/**
 * ReadFromServerConfigManager.cs
 * 
 * In this script, from a given .JSON file, we get all the game properties for use in the game.
 */

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;                                //For accessing all the UI elements.
using Boomlagoon.JSON;                               //For accessing all the elements from the json file.
using System.IO;
using System.Text;
using System.Linq;
using SimpleJSON;

/// <summary>
/// Keeps the player's progress in a JSON save under the persistent data path and fills the shared
/// GameStatus from it and from game config. At startup it compares the save against the bundled
/// resource copy and loads, adopts or merges one of them. ReadConfigFileJSON validates a config
/// document before its prices and rewards reach GameStatus. The fields below are the state these
/// methods share, and SaveJSON stays inert until one of the load paths has filled allSaveData.
/// </summary>
public class ReadFromServerConfigManager : MonoBehaviour {

    //For the front-end part, we declare this public class.
    //For more details about how this script works. Look at the head of this script.
    public class GameProperties
    {
        //Public attributes.
        public int[] carPrices;
        /// <summary>
        /// Sized from the "shop" list at the start of ReadConfigFileJSON and stored as
        /// moneyPacksValues only when the whole config passes its checks.
        /// </summary>
        public int[] packValues;
        /// <summary>
        /// One row per car and a fixed 10 columns, allocated in ReadConfigFileJSON from the "cars"
        /// count. The other upgrade price tables use the same layout, except that fuelPrices takes
        /// its column count from car1's "fuel" list.
        /// </summary>
        public int[,] enginePrices;
        public int[,] transmissonPrices;
        public int[,] wheelPrices;
        public int[,] zombieKitPrices;
        public int[,] weaponPrices;
        public int[,] fuelPrices;
        public int rechargeEnergyMinutes;
        public int rewardEnergy;
        public int rewardKey;
        public int rechargeVideoRewardForFreeEnergy;
        public int rechargeVideoRewardForDoubleCoinsAndKeyBonus;
        public int[] regularZombieCoins;
        public int[] fatZombieCoins;
        public int[] footballZombieCoins;
        public int[] bossZombieCoins;
        public int[] bossRhinoZombieCoins;
        public int[] specialComboShortCoins;
        public int[] specialComboLongCoins;
        /// <summary>
        /// One entry per level in "moneyInLevels". This is the only per-level table read as a
        /// float, and like the others it accepts zero but not negative values.
        /// </summary>
        public float[] distanceCoins;
        /// <summary>
        /// Rows are levels; the column count is taken from the "level1" entry, so every level's
        /// list is expected to be no longer than level1's.
        /// </summary>
        public int[,] firstSetOfBoxes;
        public int[,] secondSetOfBoxes;
        public int[,] thirdSetOfBoxes;
        public int[,] bigPrizeForFirstSetOfBoxes;
        public int[,] bigPrizeForSecondSetOfBoxes;
        public int[,] bigPrizeForThirdSetOfBoxes;
    }

    //Private attributes.
    string urlSave;
    /// <summary>
    /// Raw text of the bundled resource, kept after LoadFile so its version and contents can be
    /// parsed.
    /// </summary>
    string localText;
    int carNumber; //Variable to improve readability.
    string upgradeName; //Variable to improve readability.
    string stringWithoutEmptyLine;
    bool[] checkIfAllIsGood;
    bool fileHasProblem; //This variable verifies if there is any problem with the file.
    /// <summary>
    /// Staging area for a config read: values collect here while being checked and are copied into
    /// gameStatus only once every check has passed.
    /// </summary>
    GameProperties gameProperties = new GameProperties(); //Object to store all game properties.
    /// <summary>
    /// Re-fetched from GameManager at the top of each method that uses it, so every method works on
    /// whatever instance the manager currently holds.
    /// </summary>
    GameStatus gameStatus;
    /// <summary>
    /// Set by LoadFile before UpdateGameConfig runs. It decides whether the loaded document is
    /// written back to disk. MergeJSONConfig ignores it and always saves.
    /// </summary>
    bool rewriteJSONBool;

    /// <summary>
    /// The whole parsed save document. SaveJSON writes the tracked fields into it and serializes
    /// all of it, so any keys it does not touch are written back unchanged.
    /// </summary>
    JSONNode allSaveData;
   /// <summary>
   /// Gate for SaveJSON. It stays false until UpdateGameConfig or MergeJSONConfig has assigned
   /// allSaveData, so a save requested earlier writes nothing.
   /// </summary>
   bool allSaveDataBool;

    /*
     * Start method. It makes all the initializations.
     */
    void Start()
    {
        fileHasProblem = false; //Initialization.
        checkIfAllIsGood = new bool[8];
        // initialize the array
        for (int i = 0; i < checkIfAllIsGood.Length; i++)
        {
            checkIfAllIsGood[i] = false;
        }

        allSaveDataBool = false;

        urlSave = "file://" + Application.persistentDataPath + "/DriveDieRepeat" + ".json"; //Save the corresponding url.


        // Fetched before the coroutine starts so that gameStatus is set even before the load
        // finishes.
        gameStatus = GameManager.Instance.GetGameStatus();

        // A coroutine is needed because the WWW read is awaited with yield. The load therefore
        // finishes on a later frame, not inside Start.
        StartCoroutine(LoadFile()); //Call the load file method.

      
    }

    /// <summary>
    /// Decides which file wins at startup. A missing save file, or one without a "version" key,
    /// reads as version 0, so the bundled file is loaded and written out as the new save. Equal
    /// versions load the saved progress back without rewriting the file. Any other difference
    /// merges saved progress into the bundled layout.
    /// </summary>
    IEnumerator LoadFile()
    {
        WWW wwwSave = new WWW(urlSave);
        // Resumes once the read completes. A missing save file shows up as a non-empty error, not
        // as an exception.
        yield return wwwSave;
        int versionLocal = 0;
        int versionSave = 0;
    

        JSONObject jsonTextLocal = null;
        JSONObject  jsonTextSave = null;

        if (string.IsNullOrEmpty(wwwSave.error))
        {
            
            var jsonText = JSON.Parse(wwwSave.text);
            versionSave = jsonText["version"].AsInt;
            
            // The same text is parsed a second time with the Boomlagoon parser, because the
            // methods below take a JSONObject. Each of them turns it back into text and re-parses
            // it with SimpleJSON.
            jsonTextSave = JSONObject.Parse(wwwSave.text);

         
        }
        else
        {
            versionSave = 0;
        }

        // The path is relative to a Resources folder and has no extension. The bundled copy is
        // read on every startup, whatever the save contains.
        TextAsset textAsset = Resources.Load("TestFile/DriveDieRepeat") as TextAsset;
        localText = textAsset.text;
        versionLocal = JSON.Parse(localText)["version"].AsInt;

        // Parsed into the same object type as the save, so either one can be passed on to
        // UpdateGameConfig or MergeJSONConfig.
        jsonTextLocal = JSONObject.Parse(localText);

        // When the versions match, the saved values are loaded back and the file is not
        // rewritten here.
        if (versionLocal == versionSave)
        {
            // Reloading an unchanged version does not write to disk.
            rewriteJSONBool = false;

            UpdateGameConfig(jsonTextSave);

            DebugMessages.Write("AVEM ACELEASI VERSIUNI");

        }
        else if (versionSave == 0)
        {
            // Because the equality test runs first, this branch is reached only when the bundled
            // version is non-zero and the save reads as 0. The bundled document becomes the new
            // save and is written out.
            rewriteJSONBool = true;
            
            UpdateGameConfig(jsonTextLocal);

        }
        else
        {
        

            // Reached when both versions are non-zero and differ, for example a save at 2 and a
            // bundle at 3. The merge always writes the result.
            MergeJSONConfig(jsonTextLocal, jsonTextSave);

        }

    }

    void MergeJSONConfig(JSONObject textLocal, JSONObject textSave)
    {
        // Merge rule: the saved value of each tracked field wins when present, and the bundled
        // value fills in when the save lacks it.
        gameStatus = GameManager.Instance.GetGameStatus();

        // ToString followed by SimpleJSON.Parse converts the Boomlagoon objects into SimpleJSON
        // nodes, the form the rest of the class indexes and edits.
        var localJSON = JSON.Parse(textLocal.ToString());
        var saveJSON = JSON.Parse(textSave.ToString());
        // The save document, not the bundled one, becomes the base that SaveJSON rewrites. Keys
        // found only in the bundled file are therefore not carried over, apart from the tracked
        // ones SaveJSON writes.
        allSaveData = saveJSON;
        allSaveDataBool = true;
       
       
        // Copies the bundled version into the save. Once SaveJSON writes it, the next startup
        // finds equal versions and takes the plain load path.
        allSaveData["version"].AsInt = localJSON["version"].AsInt;


        // The node is tested as a string, so a missing or empty value falls back to the bundled
        // one. A stored 0 reads as "0", is not empty and is kept.
        if (string.IsNullOrEmpty(saveJSON["dayWithoutUpgrade"]))
        {

            gameStatus.dayWithoutUpgrade = localJSON["dayWithoutUpgrade"].AsInt;
           
        }
        else
        {
            gameStatus.dayWithoutUpgrade = saveJSON["dayWithoutUpgrade"].AsInt;
        }

        if (string.IsNullOrEmpty(saveJSON["pushNotificationId"]))
        {

            gameStatus.pushNotificationId = localJSON["pushNotificationId"];
           
        }
        else
        {
            gameStatus.pushNotificationId = saveJSON["pushNotificationId"];
        }

        // A missing or empty array counts 0 and is taken whole from the bundled file. Entries in
        // gameStatus.highDistance past the JSON array's length keep their current values.
        if (saveJSON["highDistance"].Count == 0)
        {
            for (int i = 0; i < localJSON["highDistance"].Count; i++)
            {

                gameStatus.highDistance[i] = localJSON["highDistance"][i].AsInt;
            }
        }
        else
        {
            for (int i = 0; i < saveJSON["highDistance"].Count; i++)
            {

                gameStatus.highDistance[i] = saveJSON["highDistance"][i].AsInt;
            }
        }

        // Same rule as highDistance: a saved array with at least one element replaces the bundled
        // one index by index.
        if (saveJSON["permanentCoins"].Count == 0)
        {
            for (int i = 0; i < localJSON["permanentCoins"].Count; i++)
            {

                gameStatus.permanentCoins[i] = localJSON["permanentCoins"][i].AsInt;
            }
        }
        else
        {
            for (int i = 0; i < saveJSON["permanentCoins"].Count; i++)
            {

                gameStatus.permanentCoins[i] = saveJSON["permanentCoins"][i].AsInt;
            }
        }

        // Tested as a string like the scalar fields above, so a saved false is kept and does not
        // fall back to the bundle.
        if (string.IsNullOrEmpty(saveJSON["tutorialForVideorewardWasSeen"]))
        {

            gameStatus.tutorialForVideorewardWasSeen=localJSON["tutorialForVideorewardWasSeen"].AsBool;
            
        }
        else
        {
            gameStatus.tutorialForVideorewardWasSeen = saveJSON["tutorialForVideorewardWasSeen"].AsBool;
        }

        if (string.IsNullOrEmpty(saveJSON["numberOfVideoRewardPressed"]))
        {

            gameStatus.numberOfVideoRewardPressed= localJSON["numberOfVideoRewardPressed"].AsInt;

        }
        else
        {
            gameStatus.numberOfVideoRewardPressed = saveJSON["numberOfVideoRewardPressed"].AsInt;
        }

        // Writes the merged values, together with the new version, back to the save file.
        SaveJSON();


    }

    /// <summary>
    /// Callable at any time to persist the tracked GameStatus fields. It copies them into
    /// allSaveData and rewrites the whole file, but only after a load path has set allSaveDataBool.
    /// </summary>
    public void SaveJSON()
    {
        if (allSaveDataBool == true)
        {
            allSaveData["dayWithoutUpgrade"].AsInt = gameStatus.dayWithoutUpgrade;
            allSaveData["pushNotificationId"] = gameStatus.pushNotificationId;
           
            // The loop runs to the length of gameStatus.highDistance, not the JSON array, so the
            // written array follows the in-memory array's size.
            for (int i = 0; i < gameStatus.highDistance.Length; i++)
            {
                allSaveData["highDistance"][i].AsInt = gameStatus.highDistance[i];

            }
            for (int i = 0; i < gameStatus.permanentCoins.Length; i++)
            {
                allSaveData["permanentCoins"][i].AsInt = gameStatus.permanentCoins[i];
            }
            allSaveData["tutorialForVideorewardWasSeen"].AsBool = gameStatus.tutorialForVideorewardWasSeen;
            allSaveData["numberOfVideoRewardPressed"].AsInt = gameStatus.numberOfVideoRewardPressed;

            // Serializes the full tree, so fields this method does not touch are written back as
            // they were read.
            SaveToFile(allSaveData.ToString());
        }

    }

    /// <summary>
    /// Loads every tracked field straight from the given document, with no per-field fallback. This
    /// is the path for equal versions (the save) and for a save that reads as version 0 (the
    /// bundled file).
    /// </summary>
    void UpdateGameConfig(JSONObject text)
    {

        gameStatus = GameManager.Instance.GetGameStatus();
        var saveJSON = JSON.Parse(text.ToString());
        // Whatever document was loaded becomes the save base. On the version-0 path that is the
        // bundled layout, which SaveJSON then writes out.
        allSaveData = saveJSON;
        allSaveDataBool = true;

        gameStatus.dayWithoutUpgrade = saveJSON["dayWithoutUpgrade"].AsInt;
        gameStatus.pushNotificationId = saveJSON["pushNotificationId"];

        // Arrays are copied index by index up to the JSON array's length. Later entries in
        // gameStatus keep their values.
        for (int i = 0; i < saveJSON["highDistance"].Count; i++)
        {

            gameStatus.highDistance[i] = saveJSON["highDistance"][i].AsInt;
            print("CITESC DIN JSON: " + gameStatus.highDistance[i]);
        }

        for (int i = 0; i < saveJSON["permanentCoins"].Count; i++)
        {

            gameStatus.permanentCoins[i] = saveJSON["permanentCoins"][i].AsInt;
            print("CITESC DIN JSON: " + gameStatus.permanentCoins[i]);
        }

        gameStatus.tutorialForVideorewardWasSeen = saveJSON["tutorialForVideorewardWasSeen"].AsBool;
        print("CITESC DIN JSON tutorialForVideorewardWasSeen: " + gameStatus.tutorialForVideorewardWasSeen);
        
        gameStatus.numberOfVideoRewardPressed = saveJSON["numberOfVideoRewardPressed"].AsInt;

        // Writes only when LoadFile has flagged that the document came from the bundle. Reloading
        // an unchanged save leaves the file as it is.
        if (rewriteJSONBool == true)
        {
            SaveJSON();
        }

    }
    /// <summary>
    /// Works in two phases. First it resizes the saved car and upgrade arrays to a fresh
    /// SavedProperties layout and saves. Then it reads the config, where any rejected value calls
    /// InitializeEnergyManager and returns before the staged prices and rewards are copied. Each
    /// return, early or final, goes through InitializeEnergyManager. Values assigned straight to
    /// gameStatus before an abort, such as the combo settings, remain set.
    /// </summary>
    public void ReadConfigFileJSON(JSONObject configText)
    {

        gameStatus = GameManager.Instance.GetGameStatus();
        var config = JSON.Parse(configText.ToString());
        // Allocated before any check, so an aborted read can leave this staged array partly
        // filled. It is never stored unless every check passes.
        gameProperties.packValues = new int[config["shop"].Count];

        // A fresh SavedProperties supplies the target arrays. Their lengths, not the saved ones,
        // become the new lengths, and slots not copied keep the fresh object's values.
        SavedProperties tempSavedProperties = new SavedProperties();
        int[] tempArray = tempSavedProperties.carPrices;

        // Copies each saved price by index up to totalCar. Indexes past the end of the saved array
        // are skipped, which lets an older, shorter array grow. The fresh array must hold at least
        // totalCar entries.
        for (int i = 0; i < gameStatus.totalCar; i++)
        {
            if (i < gameStatus.savedProperties.carPrices.Length)
            {
                tempArray[i] = gameStatus.savedProperties.carPrices[i];
            }
        }
        gameStatus.savedProperties.carPrices = tempArray;
        int freeCarCount = 0;
        // Finds the highest index that holds a zero price and zeroes every entry below it. For
        // example, [0,500,0,900] gives freeCarCount 3 and becomes [0,0,0,900].
        for (int i = 0; i < gameStatus.savedProperties.carPrices.Length; i++)
        {

            if (gameStatus.savedProperties.carPrices[i] == 0)
            {
                freeCarCount = i + 1;
            }
        }

        // Later, a zero here makes the car's price zero when config prices are applied, at the
        // carPrices[i] > 0 check below.
        for (int i = 0; i < freeCarCount; i++)
        {
            gameStatus.savedProperties.carPrices[i] = 0;
        }

        // Fresh per-car level arrays that receive the saved levels, either rescaled or copied,
        // before replacing the saved ones.
        int[] tempEnginArrayCopy = tempSavedProperties.currentEngine;
        int[] tempTransmissionArrayCopy = tempSavedProperties.currentTransmission;
        int[] tempWheelArrayCopy = tempSavedProperties.currentWheel;
        int[] tempZombieArrayCopy = tempSavedProperties.currentZombieKit;
        int[] tempWeaponArrayCopy = tempSavedProperties.currentWeapon;
        int[] tempFuelArrayCopy = tempSavedProperties.currentFuel;
        int[] tempBoostArrayCopy = tempSavedProperties.currentBoost;



        // Becomes true if any car, not a particular one, has a weapon level of 1 or more. The
        // weapon pass below uses it to set every car's weapon.
        bool weaponBool = false;

        // A saved level array shorter than totalCar is treated as an older layout whose levels are
        // rescaled. The loop stops at totalCar - 1, so the last car keeps the fresh default, and
        // the saved arrays must still hold totalCar - 1 entries.
        if (gameStatus.savedProperties.currentEngine.Length < gameStatus.totalCar)
        {


            for (int i = 0; i < (gameStatus.totalCar - 1); i++)
            {
                if (gameStatus.savedProperties.currentEngine[i] > 1)
                {
                    // New level = round(old level × car's max upgrade / 4). For example, level 3
                    // with a max of 8 gives 24 / 4 = 6. Levels of 0 or 1 are not rescaled and keep
                    // the fresh default.
                    tempEnginArrayCopy[i] = Mathf.RoundToInt((gameStatus.savedProperties.currentEngine[i] * gameStatus.maxUpgradeForEngine[i]) / 4f);

                }

                if (gameStatus.savedProperties.currentTransmission[i] > 1)
                {

                    tempTransmissionArrayCopy[i] = Mathf.RoundToInt((gameStatus.savedProperties.currentTransmission[i] * gameStatus.maxUpgradeForTransmission[i]) / 4f);
                }

                if (gameStatus.savedProperties.currentWheel[i] > 1)
                {

                    tempWheelArrayCopy[i] = Mathf.RoundToInt((gameStatus.savedProperties.currentWheel[i] * gameStatus.maxUpgradeForWheels[i]) / 4f);
                }

                // Unlike engine, transmission and wheels, the zombie kit is rescaled even at
                // levels 0 and 1. Level 0 stays 0, while level 1 with a max of 8 becomes 2.
                tempZombieArrayCopy[i] = Mathf.RoundToInt((gameStatus.savedProperties.currentZombieKit[i] * gameStatus.maxUpgradeForZombieKit[i]) / 4f);

                // Fuel levels are divided by 10, not 4. For example, level 5 with a max of 6 gives
                // 30 / 10 = 3.
                tempFuelArrayCopy[i] = Mathf.RoundToInt((gameStatus.savedProperties.currentFuel[i] * gameStatus.maxUpgradeForFuel[i]) / 10f);



                if (gameStatus.savedProperties.currentWeapon[i] >= 1)
                {
                    weaponBool = true;
                }

                // Boost levels are copied unchanged in both layouts.
                tempBoostArrayCopy[i] = gameStatus.savedProperties.currentBoost[i];

            }
        }
        else
        {

            // The saved layout already covers every car, so the levels are copied without scaling.
            for (int i = 0; i < gameStatus.totalCar; i++)
            {
                tempEnginArrayCopy[i] = gameStatus.savedProperties.currentEngine[i];
                tempTransmissionArrayCopy[i] = gameStatus.savedProperties.currentTransmission[i];
                tempWheelArrayCopy[i] = gameStatus.savedProperties.currentWheel[i];
                tempZombieArrayCopy[i] = gameStatus.savedProperties.currentZombieKit[i];
                tempFuelArrayCopy[i] = gameStatus.savedProperties.currentFuel[i];

                if (gameStatus.savedProperties.currentWeapon[i] >= 1)
                {
                    weaponBool = true;
                }

                tempBoostArrayCopy[i] = gameStatus.savedProperties.currentBoost[i];
            }
        }



        // Weapon pass. If any car had a weapon, every car gets at least level 1, and levels above
        // 1 are rescaled by /5 here or copied in the branch below. If none did, every car gets 0.
        if (gameStatus.savedProperties.currentEngine.Length < gameStatus.totalCar)
        {
            for (int i = 0; i < (gameStatus.totalCar - 1); i++)
            {
                if (weaponBool == true)
                {

                    if (gameStatus.savedProperties.currentWeapon[i] < 1)
                    {
                        tempWeaponArrayCopy[i] = 1;
                    }
                    else if (gameStatus.savedProperties.currentWeapon[i] == 1)
                    {
                        tempWeaponArrayCopy[i] = 1;
                    }
                    else
                    {
                        // For example, weapon level 3 with a max of 10 gives 30 / 5 = 6.
                        tempWeaponArrayCopy[i] = Mathf.RoundToInt((gameStatus.savedProperties.currentWeapon[i] * gameStatus.maxUpgradeForWeapon[i]) / 5f);
                    }
                }
                else
                {
                    tempWeaponArrayCopy[i] = 0;
                }
            }

            // The loop above skipped the last car, so its weapon is set here to keep the same
            // all-or-none rule: at least 1 if any car had a weapon, otherwise 0.
            if (weaponBool == true)
            {
                if (tempWeaponArrayCopy[gameStatus.totalCar - 1] < 1)
                {
                    tempWeaponArrayCopy[gameStatus.totalCar - 1] = 1;

                }
            }
            else
            {
                tempWeaponArrayCopy[gameStatus.totalCar - 1] = 0;
            }
        }
        else
        {
            for (int i = 0; i < gameStatus.totalCar; i++)
            {
                if (weaponBool == true)
                {

                    if (gameStatus.savedProperties.currentWeapon[i] < 1)
                    {
                        tempWeaponArrayCopy[i] = 1;
                    }
                    else if (gameStatus.savedProperties.currentWeapon[i] == 1)
                    {
                        tempWeaponArrayCopy[i] = 1;
                    }
                    else
                    {
                        tempWeaponArrayCopy[i] = gameStatus.savedProperties.currentWeapon[i];
                    }
                }
                else
                {
                    tempWeaponArrayCopy[i] = 0;
                }
            }
        }




        // Replaces the saved arrays with the resized ones, so their lengths now match the fresh
        // SavedProperties layout.
        gameStatus.savedProperties.currentEngine = tempEnginArrayCopy;
        gameStatus.savedProperties.currentTransmission = tempTransmissionArrayCopy;
        gameStatus.savedProperties.currentWheel = tempWheelArrayCopy;
        gameStatus.savedProperties.currentZombieKit = tempZombieArrayCopy;
        gameStatus.savedProperties.currentWeapon = tempWeaponArrayCopy;
        gameStatus.savedProperties.currentFuel = tempFuelArrayCopy;
        gameStatus.savedProperties.currentBoost = tempBoostArrayCopy;


        int[,] tempEngineArray = tempSavedProperties.enginePrices;
        int[,] tempTransmissionArray = tempSavedProperties.transmissionPrices;
        int[,] tempWheelArray = tempSavedProperties.wheelPrices;
        int[,] tempZombieArray = tempSavedProperties.zombieKitPrices;



        // Carries the old price rows into tables of the new size. Only the first totalCar - 1 rows
        // are copied. The transmission, wheel and zombie tables reuse the engine table's column
        // count, so they must be at least as wide.
        for (int i = 0; i < gameStatus.totalCar - 1; i++)
        {
            for (int j = 0; j < gameStatus.savedProperties.enginePrices.GetLength(1); j++)
            {
                tempEngineArray[i, j] = gameStatus.savedProperties.enginePrices[i, j];
                tempTransmissionArray[i, j] = gameStatus.savedProperties.transmissionPrices[i, j];
                tempWheelArray[i, j] = gameStatus.savedProperties.wheelPrices[i, j];
                tempZombieArray[i, j] = gameStatus.savedProperties.zombieKitPrices[i, j];
            }
        }

        // These tables are overwritten by the config prices at the end. Until then they are what
        // the save below stores, and an aborted read leaves them in place.
        gameStatus.savedProperties.enginePrices = tempEngineArray;
        gameStatus.savedProperties.transmissionPrices = tempTransmissionArray;
        gameStatus.savedProperties.wheelPrices = tempWheelArray;
        gameStatus.savedProperties.zombieKitPrices = tempZombieArray;

        int[,] tempWeaponArray = tempSavedProperties.weaponPrices;
        for (int i = 0; i < gameStatus.totalCar - 1; i++)
        {
            for (int j = 0; j < gameStatus.savedProperties.weaponPrices.GetLength(1); j++)
            {
                tempWeaponArray[i, j] = gameStatus.savedProperties.weaponPrices[i, j];


            }
        }
        gameStatus.savedProperties.weaponPrices = tempWeaponArray;



        int[,] tempFuelArray = tempSavedProperties.fuelPrices;
        for (int i = 0; i < gameStatus.totalCar - 1; i++)
        {
            for (int j = 0; j < gameStatus.savedProperties.fuelPrices.GetLength(1); j++)
            {
                tempFuelArray[i, j] = gameStatus.savedProperties.fuelPrices[i, j];


            }
        }
        gameStatus.savedProperties.fuelPrices = tempFuelArray;


        // Persists the resized layout before any config value is checked, so it survives even if
        // the read below aborts.
        gameStatus.SaveGameStatus();

        // An empty "shop" list, or any pack value of 0 or less, stops the read here. Pack values
        // are the one field where zero is rejected.
        if (config["shop"].Count > 0)
        {
            for (int i = 0; i < config["shop"].Count; i++)
            {
                if (config["shop"][i].AsInt > 0)
                {

                    gameProperties.packValues[i] = config["shop"][i].AsInt;
                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }
            }
        }
        else
        {
            GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
            return;
        }


        // The per-level arrays are indexed by position in "moneyInLevels", so levels fill slots in
        // the order they appear in the document.
        gameProperties.regularZombieCoins = new int[config["moneyInLevels"].Count];
        gameProperties.fatZombieCoins = new int[config["moneyInLevels"].Count];
        gameProperties.footballZombieCoins = new int[config["moneyInLevels"].Count];
        gameProperties.bossZombieCoins = new int[config["moneyInLevels"].Count];
        gameProperties.bossRhinoZombieCoins = new int[config["moneyInLevels"].Count];
        gameProperties.distanceCoins = new float[config["moneyInLevels"].Count];
        gameProperties.specialComboShortCoins = new int[config["moneyInLevels"].Count];
        gameProperties.specialComboLongCoins = new int[config["moneyInLevels"].Count];

        for (int i = 0; i < config["moneyInLevels"].Count; i++)
        {

            // Each per-level value is checked for being non-negative before it is stored. Zero is
            // accepted, and the first negative value aborts the whole read.
            if (config["moneyInLevels"][i]["coins/Distance"].AsFloat >= 0)
            {
                gameProperties.distanceCoins[i] = config["moneyInLevels"][i]["coins/Distance"].AsFloat;

            }
            else
            {
                GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                return;
            }

            if (config["moneyInLevels"][i]["coins/SpecialComboShort"].AsInt >= 0)
            {
                gameProperties.specialComboShortCoins[i] = config["moneyInLevels"][i]["coins/SpecialComboShort"].AsInt;
                print("DISTANCE COINS PER LEVEL " + gameProperties.specialComboShortCoins[i]);
            }
            else
            {
                GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                return;
            }

            if (config["moneyInLevels"][i]["coins/SpecialComboLong"].AsInt >= 0)
            {
                gameProperties.specialComboLongCoins[i] = config["moneyInLevels"][i]["coins/SpecialComboLong"].AsInt;
                print("DISTANCE COINS PER LEVEL " + gameProperties.specialComboLongCoins[i]);
            }
            else
            {
                GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                return;
            }

            if (config["moneyInLevels"][i]["coins/Zombie"]["regularZombie"].AsInt >= 0)
            {
                gameProperties.regularZombieCoins[i] = config["moneyInLevels"][i]["coins/Zombie"]["regularZombie"].AsInt;
            }
            else
            {
                GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                return;
            }

            if (config["moneyInLevels"][i]["coins/Zombie"]["fatZombie"].AsInt >= 0)
            {
                gameProperties.fatZombieCoins[i] = config["moneyInLevels"][i]["coins/Zombie"]["fatZombie"].AsInt;

            }
            else
            {
                GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                return;
            }

            if (config["moneyInLevels"][i]["coins/Zombie"]["footballZombie"].AsInt >= 0)
            {
                gameProperties.footballZombieCoins[i] = config["moneyInLevels"][i]["coins/Zombie"]["footballZombie"].AsInt;

            }
            else
            {
                GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                return;
            }
            if (config["moneyInLevels"][i]["coins/Zombie"]["bossZombie"].AsInt >= 0)
            {
                gameProperties.bossZombieCoins[i] = config["moneyInLevels"][i]["coins/Zombie"]["bossZombie"].AsInt;
            }
            else
            {
                GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                return;
            }

            if (config["moneyInLevels"][i]["coins/Zombie"]["bossRhinoZombie"].AsInt >= 0)
            {
                gameProperties.bossRhinoZombieCoins[i] = config["moneyInLevels"][i]["coins/Zombie"]["bossRhinoZombie"].AsInt;
            }
            else
            {
                GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                return;
            }


        }

        // Only the first element of each of these lists is read. Any later elements are ignored.
        if (config["rechargeEnergy"][0].AsInt >= 0)
        {
            gameProperties.rechargeEnergyMinutes = config["rechargeEnergy"][0].AsInt;
        }
        else
        {
            GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
            return;
        }
        if (config["energyReward"][0].AsInt >= 0)
        {
            gameProperties.rewardEnergy = config["energyReward"][0].AsInt;
        }
        else
        {
            GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
            return;
        }

        if (config["rechargeVideoRewardForFreeEnergy"][0].AsInt >= 0)
        {
            gameProperties.rechargeVideoRewardForFreeEnergy = config["rechargeVideoRewardForFreeEnergy"][0].AsInt;
        }
        else
        {
            GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
            return;
        }
        if (config["rechargeVideoRewardForDoubleCoinsAndKeyBonus"][0].AsInt >= 0)
        {
            gameProperties.rechargeVideoRewardForDoubleCoinsAndKeyBonus = config["rechargeVideoRewardForDoubleCoinsAndKeyBonus"][0].AsInt;
        }
        else
        {
            GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
            return;
        }

		if (config["keyReward"][0].AsInt >= 0)
		{
			gameProperties.rewardKey = config["keyReward"][0].AsInt;
		}
		else
		{
			GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
			return;
		}
        // Cars are read by position in "cars". Each car's upgrade lists fill columns from 0, and
        // columns past a list's length stay 0.
        int carCount = config["cars"].Count;
        gameProperties.carPrices = new int[carCount];
        gameProperties.enginePrices = new int[carCount, 10];
        gameProperties.transmissonPrices = new int[carCount, 10];
        gameProperties.wheelPrices = new int[carCount, 10];
        gameProperties.zombieKitPrices = new int[carCount, 10];
        gameProperties.weaponPrices = new int[carCount, 10];
        // The fuel column count comes from the "car1" entry alone, so every car's fuel list is
        // expected to be no longer than car1's.
        gameProperties.fuelPrices = new int[carCount, config["cars"]["car1"]["fuel"].Count];

        for (int i = 0; i < carCount; i++)
        {

            if (config["cars"][i]["price"].AsInt >= 0)
            {
            	// A saved price of 0 keeps the car at 0 regardless of the config. For example,
            	// saved [0,0,0,900] with config [0,300,600,900] gives [0,0,0,900].
            	if (gameStatus.savedProperties.carPrices[i] > 0)
            	{
                	gameProperties.carPrices[i] = config["cars"][i]["price"].AsInt;
                }
                else
                {
                	gameProperties.carPrices[i] = 0;
                }
            }
            else
            {
                GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                return;
            }


            for (int j = 0; j < config["cars"][i]["engine"].Count; j++)
            {
                if (config["cars"][i]["engine"][j].AsInt >= 0)
                {

                    gameProperties.enginePrices[i, j] = config["cars"][i]["engine"][j].AsInt;

                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }
            }
            for (int j = 0; j < config["cars"][i]["transmission"].Count; j++)
            {
                if (config["cars"][i]["transmission"][j].AsInt >= 0)
                {

                    gameProperties.transmissonPrices[i, j] = config["cars"][i]["transmission"][j].AsInt;

                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }
            }
            for (int j = 0; j < config["cars"][i]["wheels"].Count; j++)
            {
                if (config["cars"][i]["wheels"][j].AsInt >= 0)
                {

                    gameProperties.wheelPrices[i, j] = config["cars"][i]["wheels"][j].AsInt;

                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }
            }

            for (int j = 0; j < config["cars"][i]["zombie kit"].Count; j++)
            {
                if (config["cars"][i]["zombie kit"][j].AsInt >= 0)
                {

                    gameProperties.zombieKitPrices[i, j] = config["cars"][i]["zombie kit"][j].AsInt;

                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }

            }

            for (int j = 0; j < config["cars"][i]["weapon"].Count; j++)
            {


                if (config["cars"][i]["weapon"][j].AsInt >= 0)
                {
                    gameProperties.weaponPrices[i, j] = config["cars"][i]["weapon"][j].AsInt;

                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }


            }

            for (int j = 0; j < config["cars"][i]["fuel"].Count; j++)
            {


                if (config["cars"][i]["fuel"][j].AsInt >= 0)
                {
                    gameProperties.fuelPrices[i, j] = config["cars"][i]["fuel"][j].AsInt;

                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }


            }
        }





        // The combo percentages and combo times are written straight into gameStatus, not staged.
        // A later abort leaves them changed while the staged prices stay unapplied.
        if (config["comboMultiplier"]["percentFor3Zombies"].AsInt >= 0)
        {
            gameStatus.percentFor3Zombies = config["comboMultiplier"]["percentFor3Zombies"].AsInt;

        }
        else
        {
            GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
            return;
        }

        if (config["comboMultiplier"]["percentFor4Zombies"].AsInt >= 0)
        {
            gameStatus.percentFor4Zombies = config["comboMultiplier"]["percentFor4Zombies"].AsInt;

        }
        else
        {
            GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
            return;
        }

        if (config["comboMultiplier"]["percentFor5OrMoreZombies"].AsInt >= 0)
        {
            gameStatus.percentFor5OrMoreZombies = config["comboMultiplier"]["percentFor5OrMoreZombies"].AsInt;

        }
        else
        {
            GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
            return;
        }

        if (config["comboTime"]["delayBetweeCombos"].AsFloat >= 0)
        {
            gameStatus.delayBetweenCombos = config["comboTime"]["delayBetweeCombos"].AsFloat;
        }
        else
        {
            GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
            return;
        }

        if (config["comboTime"]["timeForCombos"].AsFloat >= 0)
        {
            gameStatus.timeForCombo = config["comboTime"]["timeForCombos"].AsFloat;

        }
        else
        {
            GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
            return;
        }


        // Box tables are sized as levels × the length of level1's list for each box kind. The
        // loops below fill each level's row from column 0.
        gameProperties.firstSetOfBoxes = new int[config["moneyInLevels"].Count, config["moneyInLevels"]["level1"]["boxes"]["firstSetOfBoxes"].Count];
        gameProperties.secondSetOfBoxes = new int[config["moneyInLevels"].Count, config["moneyInLevels"]["level1"]["boxes"]["secondSetOfBoxes"].Count];
        gameProperties.thirdSetOfBoxes = new int[config["moneyInLevels"].Count, config["moneyInLevels"]["level1"]["boxes"]["thirdSetOfBoxes"].Count];
        gameProperties.bigPrizeForFirstSetOfBoxes = new int[config["moneyInLevels"].Count, config["moneyInLevels"]["level1"]["boxes"]["bigPrizeForFirstSetOfBoxes"].Count];
        gameProperties.bigPrizeForSecondSetOfBoxes = new int[config["moneyInLevels"].Count, config["moneyInLevels"]["level1"]["boxes"]["bigPrizeForSecondSetOfBoxes"].Count];
        gameProperties.bigPrizeForThirdSetOfBoxes = new int[config["moneyInLevels"].Count, config["moneyInLevels"]["level1"]["boxes"]["bigPrizeForThirdSetOfBoxes"].Count];

        for (int i = 0; i < config["moneyInLevels"].Count; i++)
        {
            for (int j = 0; j < config["moneyInLevels"][i]["boxes"]["firstSetOfBoxes"].Count; j++)
            {
                if (config["moneyInLevels"][i]["boxes"]["firstSetOfBoxes"][j].AsInt >= 0)
                {

                    gameProperties.firstSetOfBoxes[i, j] = config["moneyInLevels"][i]["boxes"]["firstSetOfBoxes"][j].AsInt;

                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }
            }

            for (int j = 0; j < config["moneyInLevels"][i]["boxes"]["secondSetOfBoxes"].Count; j++)
            {
                if (config["moneyInLevels"][i]["boxes"]["secondSetOfBoxes"][j].AsInt >= 0)
                {
                    gameProperties.secondSetOfBoxes[i, j] = config["moneyInLevels"][i]["boxes"]["secondSetOfBoxes"][j].AsInt;

                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }
            }

            for (int j = 0; j < config["moneyInLevels"][i]["boxes"]["thirdSetOfBoxes"].Count; j++)
            {
                if (config["moneyInLevels"][i]["boxes"]["thirdSetOfBoxes"][j].AsInt >= 0)
                {

                    gameProperties.thirdSetOfBoxes[i, j] = config["moneyInLevels"][i]["boxes"]["thirdSetOfBoxes"][j].AsInt;
                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }

            }

            for (int j = 0; j < config["moneyInLevels"][i]["boxes"]["bigPrizeForFirstSetOfBoxes"].Count; j++)
            {
                if (config["moneyInLevels"][i]["boxes"]["bigPrizeForFirstSetOfBoxes"][j].AsInt >= 0)
                {

                    gameProperties.bigPrizeForFirstSetOfBoxes[i, j] = config["moneyInLevels"][i]["boxes"]["bigPrizeForFirstSetOfBoxes"][j].AsInt;


                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }

            }

            for (int j = 0; j < config["moneyInLevels"][i]["boxes"]["bigPrizeForSecondSetOfBoxes"].Count; j++)
            {

                if (config["moneyInLevels"][i]["boxes"]["bigPrizeForSecondSetOfBoxes"][j].AsInt >= 0)
                {
                    gameProperties.bigPrizeForSecondSetOfBoxes[i, j] = config["moneyInLevels"][i]["boxes"]["bigPrizeForSecondSetOfBoxes"][j].AsInt;

                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }
            }

            for (int j = 0; j < config["moneyInLevels"][i]["boxes"]["bigPrizeForThirdSetOfBoxes"].Count; j++)
            {

                if (config["moneyInLevels"][i]["boxes"]["bigPrizeForThirdSetOfBoxes"][j].AsInt >= 0)
                {
                    gameProperties.bigPrizeForThirdSetOfBoxes[i, j] = config["moneyInLevels"][i]["boxes"]["bigPrizeForThirdSetOfBoxes"][j].AsInt;
                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }
            }
        }

        // The ad frequency bounds and the coin penalty are read without a sign check. They take
        // whatever the first and second list elements hold.
        gameStatus.minRestartsToShowInterstitial = config["interstitialAdFrequency"][0].AsInt;

        gameStatus.maxRestartsToShowInterstitial = config["interstitialAdFrequency"][1].AsInt;

        gameStatus.moneyPenaltyPercent = config["coinsPenalty"][0].AsInt;

        if (config["bonusForHighScore"][0].AsInt >= 0)
        {
            gameStatus.bonusForHighScore = config["bonusForHighScore"][0].AsInt;

        }
        else
        {
            GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
            return;
        }


        // An empty list, or any percentage of 0 or less, aborts. Values are written by index into
        // gameStatus.videoRewardMoneyPercentage, which must be at least as long as the list.
        if (config["videoRewardPercentMoney"].Count > 0)
        {
            for (int i = 0; i < config["videoRewardPercentMoney"].Count; i++)
            {
                if (config["videoRewardPercentMoney"][i].AsInt > 0)
                {

                    gameStatus.videoRewardMoneyPercentage[i] = config["videoRewardPercentMoney"][i].AsInt;
                    print("PERCENT VALUES "+i+"   " + gameStatus.videoRewardMoneyPercentage[i]);

                }
                else
                {
                    GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
                    return;
                }
            }
        }
        else
        {
            GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
            return;
        }



        // Commit phase, reached only when every check has passed. The staged arrays are assigned
        // by reference, so gameStatus now holds the same array objects as gameProperties.
        gameStatus.regularZombieCoins = gameProperties.regularZombieCoins;
        gameStatus.fatZombieCoins = gameProperties.fatZombieCoins;
        gameStatus.footballZombieCoins = gameProperties.footballZombieCoins;
        gameStatus.bossZombieCoins = gameProperties.bossZombieCoins;
        gameStatus.bossRhinoZombieCoins = gameProperties.bossRhinoZombieCoins;
        gameStatus.distanceCoins = gameProperties.distanceCoins;
        gameStatus.specialComboShortCoins = gameProperties.specialComboShortCoins;
        gameStatus.specialComboLongCoins = gameProperties.specialComboLongCoins;
        
        //Save the boxes prize.
        gameStatus.firstSetOfBoxes = gameProperties.firstSetOfBoxes;
        gameStatus.secondSetOfBoxes = gameProperties.secondSetOfBoxes;
        gameStatus.thirdSetOfBoxes = gameProperties.thirdSetOfBoxes;
        gameStatus.bigPrizeForFirstSetOfBoxes = gameProperties.bigPrizeForFirstSetOfBoxes;
        gameStatus.bigPrizeForSecondSetOfBoxes = gameProperties.bigPrizeForSecondSetOfBoxes;
        gameStatus.bigPrizeForThirdSetOfBoxes = gameProperties.bigPrizeForThirdSetOfBoxes;
        // Replaces the resized saved prices with the config prices. Cars whose saved price was 0
        // stay at 0 through the earlier check.
        gameStatus.savedProperties.carPrices = gameProperties.carPrices;
        gameStatus.savedProperties.moneyPacksValues = gameProperties.packValues;

        gameStatus.savedProperties.enginePrices = gameProperties.enginePrices;
        gameStatus.savedProperties.transmissionPrices = gameProperties.transmissonPrices;
        gameStatus.savedProperties.wheelPrices = gameProperties.wheelPrices;
        gameStatus.savedProperties.zombieKitPrices = gameProperties.zombieKitPrices;
        gameStatus.savedProperties.weaponPrices = gameProperties.weaponPrices;
        gameStatus.savedProperties.fuelPrices = gameProperties.fuelPrices;
        gameStatus.savedPropertiesSecond.minutesForRechargeEnergy = gameProperties.rechargeEnergyMinutes;
        gameStatus.savedPropertiesSecond.energyRewardForWatchVideo = gameProperties.rewardEnergy;
   
        gameStatus.savedPropertiesSecond.keyRewardForWatchVideo = gameProperties.rewardKey;
        gameStatus.savedPropertiesSecond.minutesForRechargeVideoRewardForFreeEnergy = gameProperties.rechargeVideoRewardForFreeEnergy;
		gameStatus.savedPropertiesSecond.minutesForRechargeVideoRewardForDoubleCoinsAndKeyBonus = gameProperties.rechargeVideoRewardForDoubleCoinsAndKeyBonus;


		// A second save, this time persisting the config values on top of the layout saved
		// earlier.
		gameStatus.SaveGameStatus();

		// Runs on the success path just as on every abort, so the energy manager starts whether or
		// not the config was accepted.
		GameManager.Instance.GetEnergyManager().InitializeEnergyManager();
    }

    private void SaveToFile(string serializedData)
    {
        File.WriteAllText(Application.persistentDataPath + "/DriveDieRepeat" + ".json", serializedData);
    }

    private string LoadDataFromFile(string filename)
    {
        TextAsset textAsset = Resources.Load("TestFile/" + filename) as TextAsset;
        return Encoding.ASCII.GetString(textAsset.bytes);
    }

}
