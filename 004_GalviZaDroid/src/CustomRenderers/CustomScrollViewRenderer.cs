/*
 * Replaces the renderer for every ScrollView. RequestChildFocus is overridden with an empty body
 * and never calls the base method, so a child gaining focus does not make the view scroll to it.
 */
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ScrollView), typeof(GalviZa.Droid.CustomRenderers.CustomScrollViewRenderer))]
namespace GalviZa.Droid.CustomRenderers
{
	public class CustomScrollViewRenderer : ScrollViewRenderer
	{
		public CustomScrollViewRenderer(Context context) : base(context)
		{
		}

        public override void RequestChildFocus(Android.Views.View child, Android.Views.View focused)
        {

        }
    }
}
