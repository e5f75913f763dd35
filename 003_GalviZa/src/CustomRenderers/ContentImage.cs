using System.ComponentModel;

namespace GalviZa.CustomRenderers
{
    /// <summary>
    /// One item of ContentItem.Images. The images carousel binds image and Height, so a new
    /// Height resizes its slide.
    /// </summary>
    public class ContentImage : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string image { get; set; }

        double height;
        public double Height
        {
            get { return height; }
            set
            {
                height = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Height"));
            }
        }
    }
}
