// Stands in for the Tune attribution SDK (TuneSDK): every call is logged.
using UnityEngine;

namespace TuneSDK
{
    public static class Tune
    {
        public static void Init(string advertiserId, string conversionKey) => Debug.Log("[Tune] Init " + advertiserId);
        public static void MeasureSession() => Debug.Log("[Tune] MeasureSession");
    }
}
