/*
 * Builds a Google Mobile Ads request from fields set in the inspector. CreateRequest copies test
 * devices, keywords and gender into an AdRequest.Builder, and AdUnit supplies the unit id.
 */
using GoogleMobileAds.Api;
using pelmedor.services;
using UnityEngine;

namespace InterstitialService
{
    public class SimpleAdRequestBuilder : AdRequestBuilder
    {
        [Header("AdUnits")]
        public string adUnitAndroid;
        public string adUnitIOS;

        [Header("Request config")]
        [SerializeField]
        protected bool _useTestDevice = true;
        public string[] testDevices;
        public string[] keywords;
        public Gender gender;
        public bool SimultorIsTestDevices = true;

        public bool UseTestDevice
        {
            get { return _useTestDevice; }
            set { _useTestDevice = value; }
        }

        /// <summary>
        /// Adds the "SIMULATOR" entry when SimultorIsTestDevices is set, and the testDevices
        /// entries only while _useTestDevice is true. It then adds every keyword, and sets gender
        /// unless it is Unknown. Empty arrays add nothing.
        /// </summary>
        override public AdRequest CreateRequest()
        {
            var request = new AdRequest.Builder();
            if (SimultorIsTestDevices)
                request.AddTestDevice("SIMULATOR");
            if (_useTestDevice)
            {
                foreach (var spec in testDevices)
                {
                    request.AddTestDevice(spec);
                }
            }
            foreach (var keyword in keywords)
            {
                request.AddKeyword(keyword);
            }
            if (gender != Gender.Unknown)
            {
                request.SetGender(gender);
            }
            return request.Build();
        }

        /// <summary>
        /// Returns adUnitAndroid on every platform.
        /// </summary>
        override public string AdUnit
        {
            get { return this.adUnitAndroid; }
        }
    }
}
