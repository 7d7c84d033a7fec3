using System;
using UnityEngine;

namespace GameOpsExtras
{
    /// <summary>
    /// Receiver of the Java billing plugin's answers. The plugin sends each answer by name to the
    /// GameObject "EventManager" (created by getInstance, kept across scene loads), and every answer
    /// is raised again as a static event for GameManager and the shop popups.
    /// </summary>
    public class EventManager : MonoBehaviour
    {
        /// <summary>
        /// The name the Java plugin sends its messages to.
        /// </summary>
        private const string ReceiverName = "EventManager";
        private static EventManager _instance;

        public static event Action<string> IAPInitSucceededEvent;
        public static event Action<string> IAPInitFailureEvent;
        public static event Action<string> IAPProductsInfoReceivedEvent;
        public static event Action<string> IAPProductsInfoErrorEvent;
        public static event Action<string> IAPMakePurchaseSucceededEvent;
        public static event Action<string> IAPMakePurchaseFailureEvent;
        public static event Action<string> IAPConsumePurchaseSucceededEvent;
        public static event Action<string> IAPConsumePurchaseFailureEvent;

        /// <summary>
        /// Creates the receiver on first use, and again after it was destroyed.
        /// </summary>
        public static EventManager getInstance()
        {
            if (_instance == null)
            {
                GameObject receiver = new GameObject(ReceiverName);
                DontDestroyOnLoad(receiver);
                _instance = receiver.AddComponent<EventManager>();
            }
            return _instance;
        }

        public void OnIAPInitSucceeded(string message)
        {
            if (IAPInitSucceededEvent != null)
            {
                IAPInitSucceededEvent(message);
            }
        }

        public void OnIAPInitFailure(string message)
        {
            if (IAPInitFailureEvent != null)
            {
                IAPInitFailureEvent(message);
            }
        }

        /// <summary>
        /// The caches are updated first, so MakePurchase finds the product info and
        /// ConsumePurchase finds the receipts of owned purchases.
        /// </summary>
        public void OnIAPProductsInfoReceived(string productsInfo)
        {
            InAppPurchase.UpdateIAPCaches(productsInfo);
            if (IAPProductsInfoReceivedEvent != null)
            {
                IAPProductsInfoReceivedEvent(productsInfo);
            }
        }

        public void OnIAPProductsInfoError(string message)
        {
            if (IAPProductsInfoErrorEvent != null)
            {
                IAPProductsInfoErrorEvent(message);
            }
        }

        /// <summary>
        /// The receipt is kept first, so a consumable can be consumed from the event's handler.
        /// </summary>
        public void OnIAPMakePurchaseSucceeded(string purchase)
        {
            InAppPurchase.ReportPurchase(purchase);
            if (IAPMakePurchaseSucceededEvent != null)
            {
                IAPMakePurchaseSucceededEvent(purchase);
            }
        }

        public void OnIAPMakePurchaseFailure(string message)
        {
            if (IAPMakePurchaseFailureEvent != null)
            {
                IAPMakePurchaseFailureEvent(message);
            }
        }

        public void OnIAPConsumePurchaseSucceeded(string message)
        {
            if (IAPConsumePurchaseSucceededEvent != null)
            {
                IAPConsumePurchaseSucceededEvent(message);
            }
        }

        public void OnIAPConsumePurchaseFailure(string message)
        {
            if (IAPConsumePurchaseFailureEvent != null)
            {
                IAPConsumePurchaseFailureEvent(message);
            }
        }
    }
}
