// Stands in for Plugin.HybridWebView's HybridWebViewControl: a web view given a page (Source, read
// as ContentType says, against BaseUrl). It tells when the page has loaded, asks before it
// navigates, and takes script to run in the page. HybridWebViewRenderer does its loading.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.HybridWebView.Shared.Delegates;
using Plugin.HybridWebView.Shared.Enumerations;
using Xamarin.Forms;

namespace Plugin.HybridWebView.Shared
{
    public class HybridWebViewControl : View
    {
        readonly List<string> injectedScripts = new List<string>();
        string source;

        public WebViewContentType ContentType { get; set; }

        public string BaseUrl { get; set; }

        public bool ScrollEnabled { get; set; }

        /// <summary>
        /// Setting it loads the page, even when it names the page already shown.
        /// </summary>
        public string Source
        {
            get { return source; }
            set
            {
                source = value;
                HybridWebViewRenderer.Load(this);
            }
        }

        /// <summary>
        /// The scripts given to the page since it was last loaded, in order.
        /// </summary>
        public IReadOnlyList<string> InjectedScripts => injectedScripts;

        public event EventHandler OnContentLoaded;

        public event EventHandler<DecisionHandlerDelegate> OnNavigationStarted;

        /// <summary>
        /// Runs the script in the page and answers what it returns, as text. No script runs here:
        /// the script is kept and the answer is empty.
        /// </summary>
        public Task<string> InjectJavascriptAsync(string js)
        {
            injectedScripts.Add(js);
            return Task.FromResult("");
        }

        internal void ContentLoaded()
        {
            OnContentLoaded?.Invoke(this, EventArgs.Empty);
        }

        internal void ClearScripts()
        {
            injectedScripts.Clear();
        }

        internal DecisionHandlerDelegate NavigationStarted(string uri)
        {
            var decision = new DecisionHandlerDelegate { Uri = uri };
            OnNavigationStarted?.Invoke(this, decision);
            return decision;
        }
    }
}

namespace Plugin.HybridWebView.Shared.Enumerations
{
    public enum WebViewContentType
    {
        LocalFile,
        StringData
    }
}

namespace Plugin.HybridWebView.Shared.Delegates
{
    /// <summary>
    /// A navigation about to start: where to, and whether a handler cancelled it.
    /// </summary>
    public class DecisionHandlerDelegate : EventArgs
    {
        public string Uri { get; set; }

        public bool Cancel { get; set; }
    }
}
