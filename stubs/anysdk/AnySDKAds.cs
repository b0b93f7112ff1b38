// Stand-in for the AnySDK ads plug-in (not the ads service): a shown ad is printed as "ad: TYPE";
// an interstitial or an offerwall is closed at once, and the listener hears code 8; a banner stays.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace anysdk
{
    public enum AdsType
    {
        AD_TYPE_BANNER,
        AD_TYPE_INTERSTITIAL,
        AD_TYPE_OFFERWALL
    }

    public class AnySDKAds
    {
        static readonly AnySDKAds instance = new AnySDKAds();
        MonoBehaviour listener;
        string listenerMethod;

        public static AnySDKAds getInstance()
        {
            return instance;
        }

        public void setListener(MonoBehaviour behaviour, string method)
        {
            listener = behaviour;
            listenerMethod = method;
        }

        public void preloadAds(AdsType type, int index)
        {
        }

        public void showAds(AdsType type, int index)
        {
            Debug.Log("ad: " + type);
            if (type != AdsType.AD_TYPE_BANNER && listener != null)
            {
                listener.GetType().GetMethod(listenerMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(listener, new object[] { "code=8&msg=closed" });
            }
        }
    }

    public static class AnySDKUtil
    {
        /// <summary>
        /// "code=8&amp;msg=closed" gives code: 8 and msg: closed.
        /// </summary>
        public static Dictionary<string, string> stringToDictionary(string text)
        {
            return text.Split('&').Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
        }
    }
}
