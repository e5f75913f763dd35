/*
 * Draws a coloured bar under each line of a CustomLabel's text. OnElementChanged parses the
 * label's UnderlineColor, an "R,G,B" string of 0–255 values, into the color field. OnDraw then
 * paints a 10 px tall rectangle at the bottom of each laid-out line, from its first character to
 * its end. ColouredUnderlineSpan is a text span that turns off the paint's own underline and sets
 * an underline color.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using GalviZa.CustomRenderers;
using Android.Text.Style;
using Android.Text;
[assembly: ExportRenderer(typeof(CustomLabel), typeof(GalviZa.Droid.CustomRenderers.CustomLabelRenderer))]
namespace GalviZa.Droid.CustomRenderers
{
    public class CustomLabelRenderer : LabelRenderer
    {
        Xamarin.Forms.Color color;
        public CustomLabelRenderer(Context context) : base(context)
        {
            // Clearing the will-not-draw flag makes Android call the OnDraw override below.
            SetWillNotDraw(false);

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            // Exported for CustomLabel only, so the element is always one; a null element is
            // guarded against.
            var label = (CustomLabel)Element;
            if (label == null)
                return;
            // Needs at least three comma-separated numbers, e.g. "255,128,0" gives Color(1.0,
            // 0.502, 0.0). Fewer parts, or parts that are not numbers, throw.
            var strColor = label.UnderlineColor.Split(',');
            color = new Xamarin.Forms.Color(Double.Parse(strColor[0]) / 255,
                Double.Parse(strColor[1]) / 255, Double.Parse(strColor[2]) / 255);
        }

        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            base.OnDraw(canvas);
            var textView = Control;

            if (textView.LineCount > 0)
            {
              
                for (int i = 0; i < textView.LineCount; i++)
                {
                    Rect bounds = new Rect();

                    int lineStart = textView.Layout.GetLineStart(i);
                    int lineEnd = textView.Layout.GetLineEnd(i);
                    textView.GetLineBounds(i, bounds);


                    // Keeps only the bottom 10 px of the line box, so the bar sits at the foot of
                    // the line.
                    bounds.Top = bounds.Bottom - 10;

                    int left = bounds.Left;
                    bounds.Left = left + (int)textView.Layout.GetPrimaryHorizontal(lineStart);
                    // On a wrapped line, lineEnd is already the start of the next line, so lineEnd
                    // - 1 keeps the measurement on this line. On the last line, lineEnd itself
                    // marks the end of the text.
                    bounds.Right = left + (int)textView.Layout.GetPrimaryHorizontal((i == textView.LineCount - 1) ? lineEnd : lineEnd - 1);

                    canvas.DrawRect(bounds, new Paint { Color = color.ToAndroid() });
                }
            }
        }
    }

    public class ColouredUnderlineSpan : MetricAffectingSpan
    {
        private Xamarin.Forms.Color _color;

        public ColouredUnderlineSpan(Android.Widget.TextView textView, Xamarin.Forms.Color color)
        {
            _color = color;
        }

        public override void UpdateDrawState(TextPaint paint)
        {
            // Both overrides turn off the paint's standard underline and only set its color.
            paint.UnderlineText = false;
            paint.UnderlineColor = _color.ToAndroid();
        }

        public override void UpdateMeasureState(TextPaint paint)
        {
            paint.UnderlineText = false;
            paint.UnderlineColor = _color.ToAndroid();
        }
    }
}
