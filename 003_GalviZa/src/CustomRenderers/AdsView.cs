/*
 * A plain Xamarin.Forms view whose constructor sets a white background.
 */
using Xamarin.Forms;

namespace GalviZa.CustomRenderers
{
    public class AdsView : View
    {
        public AdsView()
        {
            BackgroundColor = Color.White;
        }
    }
}
