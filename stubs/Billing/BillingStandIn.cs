// Stand-in for the Java side of the billing plugin (its IabHelper, Purchase and BillingActivity
// classes, by the names the scripts pass) and the Android classes the scripts reach it through
// (com.unity3d.player.UnityPlayer.currentActivity, android.content.Intent). Like the plugin, it
// answers by sending a message with a JSON string to the GameObject "EventManager" (the one
// GameOpsExtras.EventManager.getInstance() creates), one frame after the call:
//   IabHelper.startSetup                -> OnIAPInitSucceeded
//   IabHelper.queryInventoryAsync       -> OnIAPProductsInfoReceived
//       {"details":{"<id>":{"productId":..,"priceNumber":..,"currencyCode":..}, ...},
//        "purchases":[<purchase>, ...]}      (details of the asked ids found in catalogue.json, none
//                                             when getDetails is false; "purchases" only when
//                                             something is owned)
//   activity.startActivity(intent with type MAKE_PURCHASE, purchaseId)
//                                       -> OnIAPMakePurchaseFailure {"productId":..,"message":..}
//                                          (unpaid), or, when a test paid for it,
//                                          OnIAPMakePurchaseSucceeded <purchase>
//   IabHelper.consumeAsync(Purchase)    -> OnIAPConsumePurchaseSucceeded {"productId":..}
// where <purchase> is {"productId":..,"receiptType":"GooglePlay",
//                      "receipt":{"signedData":"<purchase data JSON text>","signature":..}}.
//
// Test hooks (only a test's own call makes it pay; no start, setting or host option does):
//   BillingStandIn.PayNextPurchase = true;  the next purchase is paid (then the flag clears).
//   BillingStandIn.AddOwned("id");          the store holds "id" as owned: product queries list it
//                                           in "purchases" until it is consumed (a paid purchase
//                                           is owned the same way).
//   BillingStandIn.IsOwned("id")            whether "id" is owned (not yet consumed).
//   BillingStandIn.Reset();                 nothing paid, nothing owned (Engine.Reset drops the
//                                           answers still pending, but not this).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class BillingStandIn
    {
        /// <summary>The GameObject the plugin sends its answers to.</summary>
        const string ReceiverName = "EventManager";
        const string UnityPlayer = "com.unity3d.player.UnityPlayer";
        const string Activity = "com.unity3d.player.UnityPlayerActivity";
        const string Context = "android.content.Context";
        const string Intent = "android.content.Intent";
        const string IabHelper = "com.telnotix.GameOpsNE.inapppurchase.utils.IabHelper";
        const string Purchase = "com.telnotix.GameOpsNE.inapppurchase.utils.Purchase";
        const string BillingActivity = "com.telnotix.GameOpsNE.inapppurchase.activities.BillingActivity";
        const string MakePurchase = "MAKE_PURCHASE";

        static readonly List<string> owned = new List<string>();

        /// <summary>Set by a test: the next purchase is paid. Cleared by that purchase.</summary>
        public static bool PayNextPurchase { get; set; }

        /// <summary>Set by a test: the store holds the product as owned until it is consumed.</summary>
        public static void AddOwned(string productId)
        {
            if (!owned.Contains(productId)) owned.Add(productId);
        }

        public static bool IsOwned(string productId) { return owned.Contains(productId); }

        public static void Reset()
        {
            PayNextPurchase = false;
            owned.Clear();
        }

        internal static object GetStatic(string className, string field)
        {
            switch (className + "." + field)
            {
                case UnityPlayer + ".currentActivity": return new AndroidJavaObject(Activity);
                case BillingActivity + "." + MakePurchase: return MakePurchase;
                case IabHelper + ".ITEM_TYPE_INAPP": return "inapp";
            }
            throw new NotSupportedException("Billing stand-in: no static " + className + "." + field);
        }

        internal static object Call(AndroidJavaObject self, string method, object[] args)
        {
            switch (self.className + "." + method)
            {
                case Activity + ".getApplicationContext":
                    return new AndroidJavaObject(Context);
                case Intent + ".putExtra":
                    self.extras[(string)args[0]] = args[1];
                    return self;
                case Activity + ".startActivity":
                    AndroidJavaObject intent = (AndroidJavaObject)args[0];
                    if ((intent.args[1] as AndroidJavaObject)?.className == BillingActivity
                        && intent.extras.TryGetValue("type", out object type) && (string)type == MakePurchase)
                    {
                        StartPurchase((string)intent.extras["purchaseId"]);
                        return null;
                    }
                    break;
                case IabHelper + ".enableDebugLogging":
                    return null;
                case IabHelper + ".startSetup":
                    Send("OnIAPInitSucceeded", "Setup successful.");
                    return null;
                case IabHelper + ".queryInventoryAsync":
                    QueryInventory((bool)args[0], (string[])args[1]);
                    return null;
                case IabHelper + ".consumeAsync":
                    // Purchase(itemType, purchase data JSON text, signature)
                    AndroidJavaObject purchase = (AndroidJavaObject)args[0];
                    string productId = (string)JsonNode.Parse((string)purchase.args[1])["productId"];
                    owned.Remove(productId);
                    Send("OnIAPConsumePurchaseSucceeded", Text(new JsonObject { ["productId"] = productId }));
                    return null;
            }
            throw new NotSupportedException("Billing stand-in: no method " + self.className + "." + method);
        }

        static void QueryInventory(bool getDetails, string[] itemIds)
        {
            var details = new JsonObject();
            if (getDetails && itemIds != null)
            {
                JsonArray catalogue = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalogue.json"))).AsArray();
                foreach (string id in itemIds)
                {
                    JsonNode product = catalogue.FirstOrDefault(p => (string)p["productId"] == id);
                    if (product != null) details[id] = product.DeepClone();
                }
            }
            var answer = new JsonObject { ["details"] = details };
            if (owned.Count > 0) answer["purchases"] = new JsonArray(owned.Select(id => (JsonNode)PurchaseJson(id)).ToArray());
            Send("OnIAPProductsInfoReceived", Text(answer));
        }

        static void StartPurchase(string productId)
        {
            if (!PayNextPurchase)
            {
                Send("OnIAPMakePurchaseFailure", Text(new JsonObject { ["productId"] = productId, ["message"] = "Purchase not paid" }));
                return;
            }
            PayNextPurchase = false;
            AddOwned(productId);
            Send("OnIAPMakePurchaseSucceeded", Text(PurchaseJson(productId)));
        }

        /// <summary>A Google Play purchase: the purchase data as JSON text, and a signature.</summary>
        static JsonObject PurchaseJson(string productId)
        {
            var data = new JsonObject
            {
                ["orderId"] = "GPA.STANDIN." + productId,
                ["productId"] = productId,
                ["purchaseState"] = 0,
                ["purchaseToken"] = "standin-token." + productId
            };
            return new JsonObject
            {
                ["productId"] = productId,
                ["receiptType"] = "GooglePlay",
                ["receipt"] = new JsonObject { ["signedData"] = Text(data), ["signature"] = "standin-signature" }
            };
        }

        static string Text(JsonNode node)
        {
            return node.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }

        /// <summary>Answers arrive a frame later, on the player loop, as the plugin's messages do.</summary>
        static void Send(string method, string message)
        {
            Engine.Later(() =>
            {
                Debug.Log("Billing plugin -> " + ReceiverName + "." + method + " " + message);
                GameObject receiver = GameObject.Find(ReceiverName);
                if (receiver == null) Debug.LogError("SendMessage: object " + ReceiverName + " not found!");
                else receiver.SendMessage(method, message);
            });
        }
    }
}
