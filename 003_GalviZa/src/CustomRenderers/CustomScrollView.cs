/*
 * Adds nothing to ScrollView; only its own type tells it apart from a plain ScrollView.
 */
using Xamarin.Forms;

namespace GalviZa.CustomRenderers
{
    public class CustomScrollView : ScrollView
    {
        public CustomScrollView()
        {
        }
    }
}
