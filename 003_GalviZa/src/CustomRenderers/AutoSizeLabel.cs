/*
 * A Label that shrinks its font to fit within MaxHeight. A fit search runs whenever Text is set.
 * It also runs when MaxHeight or the allocated size changes, but only while AutoSize is on. The
 * search measures the text at falling font sizes.
 */
using Xamarin.Forms;

namespace GalviZa.CustomRenderers
{
    public class AutoSizeLabel : Label
    {
        //The text property used to assign some content to the label
        public new string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                SetValue(TextProperty, value);
                // Runs whether or not AutoSize is on.
                AutoFontSize();
            }
        }

        double maxHeight;
        //The max Height the label can have
        public double MaxHeight
        {
            get { return maxHeight; }
            set
            {
                maxHeight = value;
                if (autoSize)
                    AutoFontSize();
            }
        }

        bool autoSize;
        public bool AutoSize
        {
            get { return autoSize; }
            set
            {
                autoSize = value;
            }
        }

        /// <summary>
        /// Starts at 18 and steps down by 2, stopping at 10. Example: if 18, 16 and 14 are all too
        /// tall, 12 is measured, and the result is 12 if it fits, else 10.
        /// </summary>
        void AutoFontSize()
        {
            double fontSize = 18;
            bool found = TextHeightForFontSize(fontSize) <= MaxHeight;
            while (!found)
            {
                double tempFontSize = fontSize - 2;
                double tempHeight = TextHeightForFontSize(fontSize);

                if (tempHeight > MaxHeight)
                    fontSize = tempFontSize;
                else
                    found = true;

                if (tempFontSize <= 10)
                    found = true;
            }
            FontSize = fontSize;
        }

        /// <summary>
        /// Sets FontSize as a side effect of measuring, which is why AutoFontSize assigns the
        /// chosen size last.
        /// </summary>
        double TextHeightForFontSize(double fontSize)
        {
            FontSize = fontSize;
            return this.OnMeasure(this.Width, double.PositiveInfinity).Request.Height;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (autoSize)
                AutoFontSize();
        }
    }
}
