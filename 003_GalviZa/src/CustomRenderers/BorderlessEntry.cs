/*
 * Adds nothing to Entry; only its own type tells it apart from a plain Entry.
 */
using Xamarin.Forms;

namespace GalviZa.CustomRenderers
{
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {
        }
    }
}
