// Stands in for Plugin.HybridWebView's renderer, which shows a control's page in the phone's web
// view. There is no web view here: a load drops the scripts of the page before and raises
// OnContentLoaded on the main thread, and no script runs.
using Plugin.HybridWebView.Shared;
using Xamarin.Forms;

namespace Plugin.HybridWebView
{
    public static class HybridWebViewRenderer
    {
        internal static void Load(HybridWebViewControl control)
        {
            control.ClearScripts();
            Device.BeginInvokeOnMainThread(control.ContentLoaded);
        }

        /// <summary>
        /// A tap on a link in the control's page: OnNavigationStarted is asked, and the answer is
        /// whether the navigation goes ahead (no handler cancelled it). No other page is shown here.
        /// </summary>
        public static bool Navigate(HybridWebViewControl control, string uri)
        {
            return !control.NavigationStarted(uri).Cancel;
        }
    }
}
