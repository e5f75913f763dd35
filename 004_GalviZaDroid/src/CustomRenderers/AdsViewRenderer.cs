/*
 * Shows the shared AdsView element as a Mobile Ads AdManagerAdView banner on Android.
 * OnElementChanged builds the banner only once, while no native control exists yet. It measures
 * the screen width in dp to get an anchored adaptive size, picks an ad unit id, registers the
 * accepted sizes and a listener, and then starts the request. CustomAdListener sends the loaded
 * banner's height in dp through MessagingCenter as "AdLoaded", and it collapses the view when
 * loading fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Android.Content;
using Android.Gms.Ads;
using Android.Runtime;

using GalviZa;
using GalviZa.CustomRenderers;
using Api = Android.Gms.Ads.AdManager;
using View = Android.Views.View;
[assembly: ExportRenderer(typeof(AdsView), typeof(GalviZa.Droid.CustomRenderers.AdsViewRenderer))]
namespace GalviZa.Droid.CustomRenderers
{
    public class AdsViewRenderer : ViewRenderer<AdsView, Api.AdManagerAdView>
    {
        Context context;

        public AdsViewRenderer(Context _context) : base(_context)
        {
            context = _context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<AdsView> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null)
            {
                Android.Views.IWindowManager windowManager = context.GetSystemService(Context.WindowService).JavaCast<Android.Views.IWindowManager>();
                var displayMetrics = new Android.Util.DisplayMetrics();
                windowManager.DefaultDisplay.GetMetrics(displayMetrics);
                // Example: 1080 px / 2.625 = 411 dp.
                float density = context.Resources.DisplayMetrics.Density;
                int adWidth = (int)(displayMetrics.WidthPixels / density);
                // The adaptive size is worked out for the orientation at creation time and is not
                // computed again later.
                AdSize adaptiveAdSize = AdSize.GetCurrentOrientationAnchoredAdaptiveBannerAdSize(context, adWidth);

                var ad = new Api.AdManagerAdView(context);

                List<string> adUnitIds = new List<string>();
                adUnitIds.Add("/0000000000/banner-ad-unit-placeholder");
                Random rnd = new Random();
                // Next(Count) returns an index from 0 to Count - 1, so with one entry it is always
                // 0.
                int index = rnd.Next(adUnitIds.Count);
                ad.AdUnitId = adUnitIds[index];

                // Any of these sizes, including the adaptive one from above, may be served.
                ad.SetAdSizes(AdSize.Banner, new AdSize(320, 50), new AdSize(320, 100)
                    , AdSize.Fluid, adaptiveAdSize);

                ad.AdListener = new CustomAdListener(ad);
                // The view becomes the native control before loading starts, so Control is no
                // longer null and later element changes skip this block.
                SetNativeControl(ad);

                AdRequest adRequest = new AdRequest.Builder().Build();
                ad.LoadAd(adRequest);

            }
        }

        private class CustomAdListener : Android.Gms.Ads.AdListener
        {
            private Api.AdManagerAdView adView;

            public CustomAdListener(Api.AdManagerAdView adView)
            {
                this.adView = adView;
            }

            public override void OnAdLoaded()
            {
                base.OnAdLoaded();
                try
                {
                    float scale = adView.Context.Resources.DisplayMetrics.Density;
                    // Turns the served height back into dp and truncates it, e.g. 131 px at
                    // density 2.625 is 49.9, which gives 49.
                    int adHeight = (int)(adView.AdSize.GetHeightInPixels(adView.Context) / scale);
                    // The sender is cast to object, so a subscriber must use object as its sender
                    // type and int as its argument type to receive this message.
                    MessagingCenter.Send((object)this, "AdLoaded",adHeight);
                }

                catch (System.Exception ex){}
            }

            public override void OnAdFailedToLoad(Android.Gms.Ads.LoadAdError p0)
            {
                base.OnAdFailedToLoad(p0);
                // Gone, unlike Invisible, also gives back the banner's space in the layout.
                adView.Visibility = Android.Views.ViewStates.Gone;
            }
        }
    }
}
