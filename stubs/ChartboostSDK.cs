// Stand-in for the Chartboost ad SDK (namespace ChartboostSDK), used by FlyingTreasureManager,
// FlyingTreasureBox, RankupTreasure and CommonViewManager. No network: caching makes an ad available
// at once; showing one asks shouldDisplayInterstitial, then raises didCloseInterstitial and uses the ad
// up (auto-caching loads the next one); showing without a cached ad raises didFailToLoadInterstitial
// (NoAdFound). The cache lives on a "Chartboost" GameObject (kept across scenes) that caching creates.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBImpressionError { NoAdFound }

	public sealed class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string _name;
		CBLocation(string name) { _name = name; }
		public override string ToString() { return _name; }
	}

	public class Chartboost : MonoBehaviour
	{
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

		static Chartboost _instance;
		readonly HashSet<CBLocation> _cached = new HashSet<CBLocation>();
		bool _autoCache;

		static Chartboost Instance {
			get {
				if (_instance == null) {
					var go = new GameObject("Chartboost");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<Chartboost>();
				}
				return _instance;
			}
		}

		public static void cacheInterstitial(CBLocation location) { Instance._cached.Add(location); }
		public static void setAutoCacheAds(bool autoCache) { Instance._autoCache = autoCache; }
		public static bool hasInterstitial(CBLocation location) { return _instance != null && _instance._cached.Contains(location); }

		public static void showInterstitial(CBLocation location)
		{
			if (!hasInterstitial(location)) {
				didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
				return;
			}
			if (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location)) return;
			if (!_instance._autoCache) _instance._cached.Remove(location);
			didCloseInterstitial?.Invoke(location);
		}
	}
}
