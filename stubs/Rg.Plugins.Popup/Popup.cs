// Replacement of the Rg.Plugins.Popup library (not served by NuGet): a popup page shown above the
// current page, with only the members the app calls.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation
    {
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public Animations.ScaleAnimation Animation { get; set; }
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
        public bool BackgroundInputTransparent { get; set; }

        protected virtual Task OnAppearingAnimationEndAsync() => Task.CompletedTask;
        protected virtual Task OnDisappearingAnimationBeginAsync() => Task.CompletedTask;

        internal Task AppearingAnimationEnd() => OnAppearingAnimationEndAsync();
        internal Task DisappearingAnimationBegin() => OnDisappearingAnimationBeginAsync();
    }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Pages;

    public class PopupNavigation
    {
        readonly List<PopupPage> _popupStack = new List<PopupPage>();

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        public IReadOnlyList<PopupPage> PopupStack => _popupStack;

        /// <summary>
        /// The animate argument is ignored here and nothing is animated, unlike Rg.Plugins.Popup,
        /// which plays the page's Animation when animate is true.
        /// </summary>
        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            // Shown above the current page, with that page's bindings and resources.
            page.Parent = Application.Current;
            _popupStack.Add(page);
            ((IPageController)page).SendAppearing();
            await page.AppearingAnimationEnd();
        }

        public async Task PopAsync(bool animate = true)
        {
            if (_popupStack.Count == 0)
                return;
            var page = _popupStack[_popupStack.Count - 1];
            await page.DisappearingAnimationBegin();
            _popupStack.Remove(page);
            ((IPageController)page).SendDisappearing();
            page.Parent = null;
        }
    }
}
