/*
 * Replaces the renderer for every Picker. When the first element is attached, it clears the native
 * background and sets a GradientDrawable with a zero-width light gray stroke, both on the native
 * control and on the renderer view itself.
 */
using System;
using Xamarin.Forms.Platform.Android;
using Android.Graphics.Drawables;
using Android.Content;
using Xamarin.Forms;
using Android.Widget;
using Android.Runtime;

[assembly: ExportRenderer(typeof(Picker), typeof(GalviZa.Droid.CustomRenderers.BorderlessPickerRenderer))]

namespace GalviZa.Droid.CustomRenderers
{
    public class BorderlessPickerRenderer : PickerRenderer
    {
        /// <summary>
        /// Init has an empty body and changes no state.
        /// </summary>
        public static void Init()
        {

        }

        public BorderlessPickerRenderer(Context context) : base(context)
        {

        }
        public BorderlessPickerRenderer()
         : base(null)
        {
            // This constructor always throws, so instances can only come from the Context
            // overload.
            throw new Exception("This constructor should not actually ever be used");
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null)
            {
                this.Control.Background = null;
                GradientDrawable gd = new GradientDrawable();
                gd.SetStroke(0, Android.Graphics.Color.LightGray);
                this.Control.SetBackgroundDrawable(gd);
                this.SetBackgroundDrawable(gd);
            }
        }
    }
}
