/*
 * Wraps an Android Java billing helper through Unity's JNI bridge to query products, start
 * purchases, restore them and consume them, keeping product details and receipts in static JSON
 * caches. Init must run first, because the public calls that need the helper return silently until
 * it exists. GetProductsInfo answers from the cache when every requested id is cached; otherwise
 * it queues the missing ids in _productIds and queries the helper. UpdateIAPCaches then stores
 * details for the queued ids and receipts for any returned purchases. ReportPurchase records one
 * receipt, saves all receipts to PlayerPrefs, and reports the sale to GameOps only when
 * MakePurchase started it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Boomlagoon.JSON;

namespace GameOpsExtras
{
    public class InAppPurchase
    {
        /// <summary>
        /// Null until Init runs; every guard in this class tests this field.
        /// </summary>
        private static AndroidJavaObject _IabHelperInstance;
        /// <summary>
        /// Maps product id to its details object; MakePurchase and ReportPurchase need an entry
        /// here.
        /// </summary>
        private static JSONObject _productsInfoCache = new JSONObject();
        /// <summary>
        /// Maps product id to its receipt string; ConsumePurchase reads it, and it is reloaded from
        /// PlayerPrefs at Init.
        /// </summary>
        private static JSONObject _productsReciptsCache = new JSONObject();
        /// <summary>
        /// Ids requested but not yet cached; UpdateIAPCaches copies only these ids out of a details
        /// response.
        /// </summary>
        private static List<string> _productIds = new List<string>();
        /// <summary>
        /// Set by MakePurchase and cleared by ReportPurchase, so only purchases started through
        /// MakePurchase reach GameOps.ItemPurchased.
        /// </summary>
        private static bool _userCallMakePurchase = false;

        public static void Init(string googlePlayKey, bool debug = false)
        {
            // A second Init is ignored, so a new key or debug setting has no effect.
            if (_IabHelperInstance != null)
            {
                return;
            }

            // Receipts are restored before setup so that purchases from earlier sessions can be
            // consumed.
            LoadReceiptsFromLocalCache();

            AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jclass.GetStatic<AndroidJavaObject>("currentActivity");
            _IabHelperInstance = new AndroidJavaObject("com.telnotix.GameOpsNE.inapppurchase.utils.IabHelper", currentActivity, googlePlayKey);
            _IabHelperInstance.Call("enableDebugLogging", debug);
            _IabHelperInstance.Call("startSetup");
        }
        
        public static void GetProductsInfo(string[] itemIds, bool getDetails = true)
        {
            if (_IabHelperInstance == null)
            {
                return;
            }

            // A null result means at least one id is uncached, or the ids are null, so the helper
            // must be asked.
            string cacheInfo = GetInfoFromCache(itemIds);
            if (cacheInfo == null)
            {
                _IabHelperInstance.Call("queryInventoryAsync", getDetails, itemIds);
            }
            else
            {
                EventManager.getInstance().OnIAPProductsInfoReceived(cacheInfo);
            }
        }

        public static void MakePurchase(string itemId)
        {
            if (_IabHelperInstance == null)
            {
                return;
            }

            // ReportPurchase later reads price and currency from this cache, so the item's details
            // must already be present.
            if (!_productsInfoCache.ContainsKey(itemId))
            {
                Debug.LogError("Can't make purchase for item " + itemId + " before calling GetProductsInfo for this item");
                return;
            }

            _userCallMakePurchase = true;

            AndroidJavaClass sendObjClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = sendObjClass.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass activityClass = new AndroidJavaClass("com.telnotix.GameOpsNE.inapppurchase.activities.BillingActivity");
            // The purchase runs in a separate Java activity that is told which action and item to
            // handle through intent extras.
            AndroidJavaObject myIntent = new AndroidJavaObject("android.content.Intent", currentActivity.Call<AndroidJavaObject>("getApplicationContext"), activityClass);
            myIntent.Call<AndroidJavaObject>("putExtra", "type", activityClass.GetStatic<string>("MAKE_PURCHASE"));
            myIntent.Call<AndroidJavaObject>("putExtra", "purchaseId", itemId);

            currentActivity.Call("startActivity", myIntent);
        }

        public static void RestorePurchasesTransactions()
        {
            if (_IabHelperInstance == null)
            {
                return;
            }

            // Null ids make GetInfoFromCache return null, so the helper is always queried, with
            // details off.
            GetProductsInfo(null, false);
        }

        public static void ConsumePurchase(string itemId)
        {
            if (_IabHelperInstance == null)
            {
                return;
            }
            if (_productsReciptsCache[itemId] == null)
            {
                Debug.LogError("No receipt for item "+itemId);
                return;
            }
            // Turns escaped quotes back into plain quotes so the receipt is raw JSON again before
            // it is handed to the Java Purchase constructor.
            string idReceipt = _productsReciptsCache[itemId].Str.Replace("\\\"", "\"");
            try
            {
                AndroidJavaObject myPurchase = new AndroidJavaObject("com.telnotix.GameOpsNE.inapppurchase.utils.Purchase", _IabHelperInstance.GetStatic<string>("ITEM_TYPE_INAPP"), idReceipt, null);

                _IabHelperInstance.Call("consumeAsync", myPurchase);

            }
            catch (Exception)
            {
                // Any exception from building or consuming the purchase is reported with this one
                // fixed message.
                EventManager.getInstance().OnIAPConsumePurchaseFailure("Can't run multiple consumeAsync at the same time");
            }
        }

        private static void LoadReceiptsFromLocalCache()
        {
            if (PlayerPrefs.HasKey("GameOps-IAPReceipts"))
            {
                _productsReciptsCache = JSONObject.Parse(PlayerPrefs.GetString("GameOps-IAPReceipts"));
            }
        }

        private static string GetInfoFromCache(string[] productIds)
        {
            if (productIds == null)
            {
                return null;
            }
            // For example, with ids "a" and "b" where only "a" is cached, "b" is queued and null
            // is returned. With both cached, the result is {"details":{"a":{…},"b":{…}}}.
            bool allInCache = true;
            JSONObject retJSON = new JSONObject();
            for (int i = 0; i < productIds.Length; i++)
            {
                if (_productsInfoCache.ContainsKey(productIds[i]))
                {
                    retJSON.Add(productIds[i], _productsInfoCache[productIds[i]].Obj);
                    continue;
                }
                allInCache = false;
                _productIds.Add(productIds[i]);
            }
            if (allInCache)
            {
                JSONObject retJSONFinal = new JSONObject() { { "details", retJSON } };
                return retJSONFinal.ToString();
            }
            return null;
        }

        public static void UpdateIAPCaches(string infoJSON)
        {
            JSONObject infoJSONObj = JSONObject.Parse(infoJSON);
            // Requires a "details" object in the response; only ids queued in _productIds are
            // copied from it.
            JSONObject detailsObj = infoJSONObj["details"].Obj;
            for (int i = 0; i < _productIds.Count; i++)
            {
                if (detailsObj.ContainsKey(_productIds[i]))
                {
                    _productsInfoCache.Add(_productIds[i], detailsObj[_productIds[i]].Obj);
                }
            }
            if (infoJSONObj.ContainsKey("purchases"))
            {
                JSONArray purchases = infoJSONObj["purchases"].Array;
                int ct = purchases.Count();
                JSONObject purchaseObj;
                string productId;
                string receipt = string.Empty;
                for (int i = 0; i < ct; i++)
                {
                    purchaseObj = purchases[i].Obj;
                    productId = purchaseObj["productId"].Str;
                    // Only GooglePlay receipts take their signedData here; for other types,
                    // receipt keeps its value from an earlier pass.
                    if (purchaseObj["receiptType"].Str == "GooglePlay")
                    {
                        JSONObject receiptObj = purchaseObj["receipt"].Obj;
                        receipt = receiptObj["signedData"].Str;
                    }
                    _productsReciptsCache.Add(productId, receipt);
                    Debug.Log("Set IAP Receipt to " + productId);
                }
            }
        }

        public static void ReportPurchase(string purchaseJSON)
        {
            JSONObject purchaseObj = JSONObject.Parse(purchaseJSON);
            string productId = purchaseObj["productId"].Str;
            string receipt;
            string signature = null;
            // GooglePlay receipts are objects that hold the signed data and a signature; other
            // receipt types are plain strings with no signature.
            if (purchaseObj["receiptType"].Str == "GooglePlay")
            {
                JSONObject receiptObj = purchaseObj["receipt"].Obj;
                receipt = receiptObj["signedData"].Str;
                signature = receiptObj["signature"].Str;
            }
            else
            {
                receipt = purchaseObj["receipt"].Str;
            }

            _productsReciptsCache.Add(productId, receipt);
            Debug.Log("Set IAP Receipt to " + productId);
            // Receipts are written to PlayerPrefs only here; receipts added by UpdateIAPCaches
            // stay in memory until the next report.
            PlayerPrefs.SetString("GameOps-IAPReceipts", _productsReciptsCache.ToString());

            if (_userCallMakePurchase)
            {
                JSONObject info = _productsInfoCache[productId].Obj;
                // A quantity of 1 is reported, with the price and currency taken from the cached
                // product details.
                GameOps.ItemPurchased(productId, 1,
                    info["priceNumber"].Number, info["currencyCode"].Str,
                    receipt, signature);
                _userCallMakePurchase = false;
            }
        }
    }
}
