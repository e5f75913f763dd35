/*
 * Replaces the renderer for every Xamarin.Forms Entry. When the first element is attached, it
 * removes the native background and pads the left, top and right by 10 raw pixels, leaving no
 * bottom padding.
 */
using System;
using Android.Content.Res;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using GalviZa.Droid.CustomRenderers;
using Android.Graphics.Drawables;
using Android.Content;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Entry),
    typeof(BorderlessEntryRenderer))]
namespace GalviZa.Droid.CustomRenderers
{
    public class BorderlessEntryRenderer : EntryRenderer
    {
        public BorderlessEntryRenderer(Context context) : base(context)
        {

        }
        public BorderlessEntryRenderer()
         : base(null)
        {
            // This constructor always throws, so instances can only come from the Context
            // overload.
            throw new Exception("This constructor should not actually ever be used");
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null)
            {
                     this.Control.Background = null; 
                    this.Control.SetPadding(10,10,10,0);
            }
        }
    }
}
