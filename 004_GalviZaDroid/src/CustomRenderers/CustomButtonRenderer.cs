/*
 * Replaces the renderer for every Xamarin.Forms Button so that button text appears as written
 * instead of in Android's default all-caps style.
 */
using Android.Content;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Button), typeof(GalviZa.Droid.CustomRenderers.CustomButtonRenderer) )]
namespace GalviZa.Droid.CustomRenderers
{
    public class CustomButtonRenderer : Xamarin.Forms.Platform.Android.ButtonRenderer
    {
        public CustomButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);
            Control.SetAllCaps(false);
        }
    }
}
