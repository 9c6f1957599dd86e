// Stands in for the Chartboost SDK (ChartboostSDK): one cached in-play ad with a blank 256x256 icon; shows logged, clicks counted.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBImpressionError { }

    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;
        CBLocation(string name) => this.name = name;
        public override string ToString() => name;
    }

    public class CBInPlay
    {
        public Texture2D appIcon = new Texture2D(256, 256);
        public void show() => Debug.Log("[Chartboost] in-play shown");
        public int clicks;
        public void click() { clicks++; Debug.Log("[Chartboost] in-play clicked"); }
    }

    public static class Chartboost
    {
        public static event Action<CBLocation> didCacheInPlay;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;
        static CBInPlay inPlay;

        public static void cacheInPlay(CBLocation location)
        {
            // Caching succeeds at once here; the SDK loads over the network.
            inPlay ??= new CBInPlay();
            didCacheInPlay?.Invoke(location);
        }

        public static CBInPlay getInPlay(CBLocation location) => inPlay;
    }
}
