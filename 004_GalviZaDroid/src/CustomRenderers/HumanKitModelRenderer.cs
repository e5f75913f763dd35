/*
 * Hosts an HKHuman model view inside a full-size RelativeLayout for the shared HumanKitModel
 * element. OnElementChanged creates the layout once, makes it the native control and loads
 * Element.Model if the string is not empty. OnElementPropertyChanged loads the new value each time
 * Model changes. Set builds a new HKHuman on the same layout for every load and gives it a new
 * HumanModel as its callback interface.
 */
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using Android.Content;
using GalviZa.CustomRenderers;
using Com.Rentania.Humansdk;
using System.ComponentModel;

[assembly: Xamarin.Forms.ExportRenderer(typeof(HumanKitModel), typeof(GalviZa.Droid.CustomRenderers.HumanKitModelRenderer))]
namespace GalviZa.Droid.CustomRenderers
{
    public class HumanKitModelRenderer : ViewRenderer<HumanKitModel, RelativeLayout>
    {
        RelativeLayout rlMainContainer;
        public HumanKitModelRenderer(Context context) : base(context)
        {
            
        }

        protected  override void OnElementChanged(ElementChangedEventArgs<HumanKitModel> e)
        {

            base.OnElementChanged(e);

            // Runs only for the first element. A replacement element keeps the existing layout.
            if (e.OldElement == null && this.Element != null)
            {
                rlMainContainer = new RelativeLayout(this.Context);
                rlMainContainer.SetMinimumHeight(50);
                rlMainContainer.SetMinimumWidth(100);
                rlMainContainer.LayoutParameters = new RelativeLayout.LayoutParams(
            Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent);

                if (this.Control == null)
                {
                    SetNativeControl(rlMainContainer);
                    // Model must not be null here, since Length is read. An empty string skips the
                    // initial load.
                    if(Element.Model.Length > 0)
                    {
                        Set(Element.Model);
                    }
                    
                }
            }

        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == "Model")
            {
                // This path loads whatever value Model now holds, with no length check.
                Set(((HumanKitModel)sender).Model);
            }
            
        }

        public void Set(string model)
        {
            // Uses rlMainContainer, so Set only works after OnElementChanged has created the
            // layout.
            HKHuman hk = new HKHuman(rlMainContainer);
            hk.SetInterface(new HumanModel());
            hk.Load(model);
        }

    }
}
