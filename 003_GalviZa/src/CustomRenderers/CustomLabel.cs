using Xamarin.Forms;

namespace GalviZa.CustomRenderers
{
    /// <summary>
    /// A label that the platform renderer underlines in UnderlineColor.
    /// </summary>
    public class CustomLabel : Label
    {
        /// <summary>
        /// Red, green and blue from 0 to 255, separated by commas, e.g. "231,56,53", as the
        /// renderer splits it.
        /// </summary>
        public string UnderlineColor { get; set; }
    }
}
