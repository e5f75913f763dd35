// Stands in for Rg.Plugins.Popup's popup navigation: one stack of popups for the whole app, shown
// over whatever page is current, the last pushed on top.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        /// <summary>
        /// The popups shown, the bottom one first and the top one last.
        /// </summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        internal static readonly PopupStackNavigation Stack = new PopupStackNavigation();

        public static IPopupNavigation Instance => Stack;
    }

    internal class PopupStackNavigation : IPopupNavigation
    {
        readonly List<PopupPage> pages = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => pages;

        static Task OnMainThread(Func<Task> action) => Device.IsInvokeRequired ? Device.InvokeOnMainThreadAsync(action) : action();

        /// <summary>
        /// The popup takes the main page as its parent, so it finds the app's resources and alerts.
        /// Like the other calls, it runs on the main thread whichever thread asks.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true) => OnMainThread(async () =>
        {
            page.Parent = Application.Current?.MainPage;
            pages.Add(page);
            await page.Appear();
        });

        public Task PopAsync(bool animate = true) => OnMainThread(() =>
        {
            if (pages.Count == 0)
            {
                throw new InvalidOperationException("There is no popup to pop.");
            }
            return RemovePageAsync(pages[pages.Count - 1]);
        });

        public Task PopAllAsync(bool animate = true) => OnMainThread(async () =>
        {
            foreach (PopupPage page in pages.AsEnumerable().Reverse().ToList())
            {
                await RemovePageAsync(page);
            }
        });

        internal async Task RemovePageAsync(PopupPage page)
        {
            if (pages.Remove(page))
            {
                await page.Disappear();
                page.Parent = null;
            }
        }
    }
}
