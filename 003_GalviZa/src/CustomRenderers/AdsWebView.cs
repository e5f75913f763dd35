/*
 * A WebView subclass with an empty constructor and no added members.
 */
using Xamarin.Forms;

namespace GalviZa.CustomRenderers
{
    public class AdsWebView : WebView
    {
        public AdsWebView()
        {
        }
    }
}
