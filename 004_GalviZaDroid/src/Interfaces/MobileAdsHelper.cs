/*
 * Looks up the Mobile Ads class and its registerWebView method by name at run time and calls it on
 * the given WebView. If anything fails, such as the class or method not being found, the exception
 * is caught and ignored, and the WebView stays unregistered.
 */
using Android.Webkit;
using Java.Lang;
using Java.Lang.Reflect;

namespace GalviZa.Droid.Interfaces
{
	public static class MobileAdsHelper
	{
        // AdMob SDK reflection on WebView
        public static void RegisterWebView(WebView webView)
        {
            try
            {
                Class cls = Class.ForName("com.google.android.gms.ads.MobileAds");
                Method method = cls.GetDeclaredMethod("registerWebView", Class.FromType(typeof(WebView)));
                method.Accessible = true;
                // The target is null because registerWebView is static.
                method.Invoke(null, webView);
            }
            catch (Exception e)
            {
            }
        }
    }
}
