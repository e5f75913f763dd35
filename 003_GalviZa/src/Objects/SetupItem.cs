/*
 * Describes one setup screen: title, formatted description, image and a premium-feature flag.
 */
using Xamarin.Forms;

namespace GalviZa.Objects
{
    public class SetupItem
    {
        public string title { get; set; }
        public FormattedString description { get; set; }
        public string image { get; set; }
        public bool premiumFeature { get; set; }
    }
}
