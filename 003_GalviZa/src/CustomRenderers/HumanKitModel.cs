using Xamarin.Forms;

namespace GalviZa.CustomRenderers
{
    /// <summary>
    /// The 3D body view. The platform renderer loads Model when the view is created and again
    /// each time Model changes.
    /// </summary>
    public class HumanKitModel : View
    {
        /// <summary>
        /// Empty by default, because the renderer reads its length before anything is set.
        /// </summary>
        public static readonly BindableProperty ModelProperty = BindableProperty.Create("Model", typeof(string), typeof(HumanKitModel), "");

        public string Model
        {
            get { return (string)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }
    }
}
