/*
 * Describes a popup's title, content, image and buttons. VerticalOption's backing field starts at
 * LayoutOptions.Center, so a popup that never sets it is centred.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace GalviZa.Objects
{
    public class PopupItem
    {
        public string title { get; set; }
        public string content { get; set; }
        public string image { get; set; }

        private LayoutOptions verticalOption = LayoutOptions.Center;
        public LayoutOptions VerticalOption
        {
            get { return verticalOption; }
            set { verticalOption = value; }
        }
        public List<Button> buttons { get; set; }
    }
}
