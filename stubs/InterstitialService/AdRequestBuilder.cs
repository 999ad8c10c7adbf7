// Stand-in for the base of the interstitial-service library's request builders (src/InterstitialService holds one builder): the members a builder supplies.
using GoogleMobileAds.Api;
using UnityEngine;

namespace pelmedor.services
{
	public abstract class AdRequestBuilder : MonoBehaviour
	{
		public abstract AdRequest CreateRequest();
		public abstract string AdUnit { get; }
	}
}
