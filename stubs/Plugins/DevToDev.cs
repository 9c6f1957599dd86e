// Stands in for the devtodev analytics SDK (DevToDev): every call is logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DevToDev
{
    public enum SocialNetwork { Vk, Facebook }

    public class CustomEventParams
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void AddParam(string key, object value) => values[key] = value;
        public override string ToString() => string.Join(", ", values.Select(v => v.Key + "=" + v.Value));
    }

    /// <summary>
    /// Calls only log here; devtodev sends events to its servers.
    /// </summary>
    public static class Analytics
    {
        public static void Tutorial(int step) => Debug.Log("[DevToDev] Tutorial " + step);
        public static void CustomEvent(string eventName, CustomEventParams eventParams) => Debug.Log("[DevToDev] CustomEvent " + eventName + " " + eventParams);
        public static void SocialNetworkConnect(SocialNetwork network) => Debug.Log("[DevToDev] SocialNetworkConnect " + network);
        public static void SocialNetworkPost(SocialNetwork network, string reason) => Debug.Log("[DevToDev] SocialNetworkPost " + network + " " + reason);

        public static void InAppPurchase(string purchaseId, string purchaseType, int purchaseAmount, int purchasePrice, string purchaseCurrency) =>
            Debug.Log("[DevToDev] InAppPurchase " + purchaseId + " " + purchaseType + " " + purchaseAmount + " " + purchasePrice + " " + purchaseCurrency);

        public static void RealPayment(string paymentId, float inAppPrice, string inAppName, string inAppCurrencyISOCode) =>
            Debug.Log("[DevToDev] RealPayment " + paymentId + " " + inAppPrice + " " + inAppName + " " + inAppCurrencyISOCode);
    }
}
