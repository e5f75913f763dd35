// Stands in for FFImageLoading.Svg.Forms: SvgCachedImage, an image view that draws SVG files, and
// SvgImageSource, which names such a file. Nothing is drawn here, so the image is an Image whose
// source keeps the file name.
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : Image
    {
    }

    public static class SvgImageSource
    {
        /// <summary>
        /// The SVG file by name. Width and height are the size to draw it at, which no drawing here
        /// needs.
        /// </summary>
        public static ImageSource FromFile(string file, int width = 0, int height = 0)
        {
            return ImageSource.FromFile(file);
        }
    }
}
