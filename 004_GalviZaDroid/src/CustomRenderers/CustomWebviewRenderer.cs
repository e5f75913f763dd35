using System;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Essentials;
[assembly: ExportRenderer(typeof(WebView), typeof(GalviZa.Droid.CustomRenderers.CustomWebviewRenderer))]
namespace GalviZa.Droid.CustomRenderers
{
    public class CustomWebviewRenderer : WebViewRenderer
    {
        public CustomWebviewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Every plain WebView loads script.js from the app data directory, as a file:// address,
        /// ignoring the element's own Source.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if(e.NewElement != null)
            {
                var uri = Android.Net.Uri.Parse(FileSystem.AppDataDirectory);
                string path = uri.ToString();
                this.Control.LoadUrl("file://" + path + "/script.js");
                  
            }
        }
    }
}
