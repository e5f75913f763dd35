// Stands in for Rg.Plugins.Popup's PopupPage: a page shown over the current page through the
// popup stack (PopupNavigation), with the members the app's popups set and override.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// Whether a tap on the background around the popup closes it.
        /// </summary>
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        protected virtual void OnAppearingAnimationBegin()
        {
        }

        protected virtual void OnAppearingAnimationEnd()
        {
        }

        protected virtual void OnDisappearingAnimationBegin()
        {
        }

        protected virtual void OnDisappearingAnimationEnd()
        {
        }

        protected virtual Task OnAppearingAnimationBeginAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnAppearingAnimationEndAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnDisappearingAnimationBeginAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnDisappearingAnimationEndAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Answers whether a tap on the background closes the popup.
        /// </summary>
        protected virtual bool OnBackgroundClicked()
        {
            return CloseWhenBackgroundIsClicked;
        }

        /// <summary>
        /// A tap on the background: the popup is popped when OnBackgroundClicked says so. Returns
        /// whether it was.
        /// </summary>
        public async Task<bool> SendBackgroundClick()
        {
            bool close = OnBackgroundClicked();
            if (close)
            {
                await PopupNavigation.Stack.RemovePageAsync(this);
            }
            return close;
        }

        internal async Task Appear()
        {
            SendAppearing();
            OnAppearingAnimationBegin();
            await OnAppearingAnimationBeginAsync();
            OnAppearingAnimationEnd();
            await OnAppearingAnimationEndAsync();
        }

        internal async Task Disappear()
        {
            OnDisappearingAnimationBegin();
            await OnDisappearingAnimationBeginAsync();
            OnDisappearingAnimationEnd();
            await OnDisappearingAnimationEndAsync();
            SendDisappearing();
        }
    }
}
