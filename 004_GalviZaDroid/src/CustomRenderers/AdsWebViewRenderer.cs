/*
 * Renders AdsWebView as an Android WebView set up to show web ads. OnElementChanged enables
 * JavaScript, DOM storage, app cache, autoplay, mixed content and cookies, and it adds a tag to
 * the user agent. It also registers the view through MobileAdsHelper, attaches the two clients,
 * loads the element's URL and subscribes to its property changes. AdsWebViewClient removes body
 * margins and scrolls to the top after each page load. AdsWebChromeClient gives new-window
 * requests a temporary view whose navigations are sent to external apps. Changes to Source reload
 * the control, and Dispose removes the subscription.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.ComponentModel;
using Xamarin.Essentials;
using Android.Content;
using GalviZa;
using GalviZa.CustomRenderers;
using Android.Webkit;
using GalviZa.Droid.Interfaces;
using Android.OS;

[assembly: ExportRenderer(typeof(AdsWebView), typeof(GalviZa.Droid.CustomRenderers.AdsWebViewRenderer))]
namespace GalviZa.Droid.CustomRenderers
{
	public class AdsWebViewRenderer : WebViewRenderer
	{
        public AdsWebViewRenderer(Context context) : base(context) { }
        class AdsWebViewClient : WebViewClient
        {
            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // The native scroll is reset first. The script then clears body margin and padding
                // and scrolls the page as well, so the content starts flush at the top.
                view.ScrollTo(0, 0);

                var javascriptBlank = "document.body.style.margin='0';document.body.style.padding='0'; window.scrollTo(0, 0);";
                view.EvaluateJavascript(javascriptBlank, null);
            }
        }

        class AdsWebChromeClient : WebChromeClient
        {
            public override bool OnCreateWindow(Android.Webkit.WebView view, bool isDialog, bool isUserGesture, Message resultMsg)
            {
                // This view is never shown. It exists only so that the new window's first
                // navigation reaches ExternalLinkWebViewClient.
                var newWebView = new Android.Webkit.WebView(view.Context);
                newWebView.Settings.JavaScriptEnabled = true;
                newWebView.SetWebViewClient(new ExternalLinkWebViewClient(view.Context));

                // The message carries a WebViewTransport. Setting its WebView and sending the
                // message passes the new view back to the engine, which then loads the requested
                // URL into it.
                var transport = (Android.Webkit.WebView.WebViewTransport)resultMsg.Obj;
                transport.WebView = newWebView;
                resultMsg.SendToTarget();

                // Returning true reports that a window was provided through resultMsg.
                return true;
            }

            class ExternalLinkWebViewClient : WebViewClient
            {
                readonly Context _context;

                public ExternalLinkWebViewClient(Context context) => _context = context;

                /// <summary>
                /// Every URL is handed to ACTION_VIEW and true is returned, so nothing ever loads
                /// inside this view. A URL that no installed app handles is dropped.
                /// </summary>
                public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
                {
                    var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                    try
                    {
                        _context.StartActivity(intent);
                    }
                    catch (ActivityNotFoundException) { }
                    return true;
                }
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                WebSettings settings = Control.Settings;
                settings.JavaScriptEnabled = true;
                settings.DomStorageEnabled = true;

                settings.SetAppCacheEnabled(true);

                settings.MediaPlaybackRequiresUserGesture = false;
                // AlwaysAllow lets an https page load http resources.
                settings.MixedContentMode = MixedContentHandling.AlwaysAllow;
                
                settings.UserAgentString += " adpushup-webview";

                // Below API 22 only the global cookie switch is turned on, and no per-view
                // third-party setting is made.
                if ((int)Build.VERSION.SdkInt >= 22) {
                    CookieManager.Instance.SetAcceptThirdPartyCookies(Control, true);
                }
                else {
                    CookieManager.Instance.SetAcceptCookie(true);
                }

                MobileAdsHelper.RegisterWebView(Control);
                Control.SetWebViewClient(new AdsWebViewClient());
                Control.SetWebChromeClient(new AdsWebChromeClient());

                if (e.NewElement != null)
                {
                    // The cast requires the first Source to be a UrlWebViewSource; any other
                    // source type throws InvalidCastException here.
                    Control.LoadUrl(((UrlWebViewSource)e.NewElement.Source).Url);
                    // This subscription is paired with the removal for OldElement below and with
                    // the one in Dispose.
                    e.NewElement.PropertyChanged += OnAdElementPropertyChanged;
                }
                if (e.OldElement != null)
                {
                    e.OldElement.PropertyChanged -= OnAdElementPropertyChanged;
                }
            } 
        }

        void OnAdElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Source cause a reload. A source that is neither a URL nor HTML is
            // ignored.
            if (e.PropertyName == Xamarin.Forms.WebView.SourceProperty.PropertyName)
            {
                var urlWebViewSource = Element.Source as UrlWebViewSource;
                if (urlWebViewSource != null)
                {
                    Control.LoadUrl(urlWebViewSource.Url);
                    return;
                }

                var htmlWebViewSource = Element.Source as HtmlWebViewSource;
                if (htmlWebViewSource != null)
                {
                    // With a null base URL, the HTML loads without an origin of its own.
                    Control.LoadDataWithBaseURL(null, htmlWebViewSource.Html, "text/html", "UTF-8", null);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Element may already be null here, once it has been detached.
            if (disposing && Element != null)
            {
                Element.PropertyChanged -= OnAdElementPropertyChanged;
            }

            base.Dispose(disposing);
        }
    }
}
