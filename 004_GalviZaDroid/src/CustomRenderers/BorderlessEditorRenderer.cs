/*
 * Replaces the renderer for every Xamarin.Forms Editor. When the first element is attached, it
 * removes the native background and adds padding of 10 raw pixels on all four sides.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using GalviZa.Droid.CustomRenderers;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Editor),
    typeof(BorderlessEditorRenderer))]
namespace GalviZa.Droid.CustomRenderers
{
    public class BorderlessEditorRenderer : EditorRenderer
    {
        public BorderlessEditorRenderer(Context context) : base(context)
        {

        }
        public BorderlessEditorRenderer()
         : base(null)
        {
            // This constructor always throws, so instances can only come from the Context
            // overload.
            throw new Exception("This constructor should not actually ever be used");
        }
        protected override void OnElementChanged(
 ElementChangedEventArgs<Xamarin.Forms.Editor>
 e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null)
            {
                this.Control.Background = null;
                this.Control.SetPadding(10, 10, 10, 10);
            }
        }
    }
}
