// Stands in for Xamarin.Essentials' Browser, Launcher, Share and WebAuthenticator, which hand over
// to other apps on the phone. There are none here: each writes to the console what it would have
// opened or shared, no app is installed to open a custom address, and the sign-in service answers
// as a user who closed it without signing in.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("[browser opens " + uri + "]");
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        /// <summary>
        /// Whether an installed app handles the address; none is installed here.
        /// </summary>
        public static Task<bool> CanOpenAsync(string uri)
        {
            return Task.FromResult(false);
        }

        public static Task OpenAsync(string uri)
        {
            Console.WriteLine("[launcher opens " + uri + "]");
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }

        public string Text { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine("[share: " + request.Title + " " + request.Text + "]");
            return Task.CompletedTask;
        }
    }

    public class WebAuthenticatorOptions
    {
        public Uri Url { get; set; }

        public Uri CallbackUrl { get; set; }

        public bool PrefersEphemeralWebBrowserSession { get; set; }
    }

    public class WebAuthenticatorResult
    {
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public static class WebAuthenticator
    {
        /// <summary>
        /// Opens the sign-in page and waits for the callback address. Here the user closes the page
        /// without signing in, which cancels the task.
        /// </summary>
        public static Task<WebAuthenticatorResult> AuthenticateAsync(WebAuthenticatorOptions options)
        {
            Console.WriteLine("[sign-in page " + options.Url + " closed by the user]");
            return Task.FromException<WebAuthenticatorResult>(new TaskCanceledException("The user closed the sign-in page."));
        }
    }
}
