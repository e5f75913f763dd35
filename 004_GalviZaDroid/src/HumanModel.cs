/*
 * Provides the callback object through which HKHuman reports events. It also declares the Activity
 * that receives web authentication redirects. HumanModel implements the IHKHumanInterface
 * callbacks; all of them are empty except OnModelLoaded and OnModelLoadError, which write the
 * model id to the console.
 */
using System;
using Com.Rentania.Humansdk;
using Android.Graphics;
using Android.App;
using Android.Content;
using System.Collections.Generic;

namespace GalviZa.Droid
{
	/// <summary>
	/// Derives from Java.Lang.Object so that an instance can be passed to the Java SDK as an
	/// implementation of the interface.
	/// </summary>
	public class HumanModel : Java.Lang.Object, IHKHumanInterface
	{
        public void OnAnimationComplete()
        {
        }

        public void OnAnnotationCreated(string annotationId)
        {
        }

        public void OnAnnotationDestroyed(string annotationId)
        {
        }

        /// <summary>
        /// The flag arrives as a Java.Lang.Boolean reference instead of a C# bool.
        /// </summary>
        public void OnAnnotationsShown(Java.Lang.Boolean isShown)
        {
        }

        public void OnAnnotationUpdated(HKAnnotation annotation)
        {
        }

        public void OnCameraUpdated(HKCamera camera)
        {
        }

        public void OnChapterTransition(string chapterId)
        {
        }

        public void OnModelLoaded(string modelId)
        {
            // Console.Write adds no newline, so messages that follow one another run together on
            // one line.
            Console.Write("loaded " + modelId);
		}

        public void OnModelLoadError(string modelId)
        {
            // Only the model id is reported; no error detail is passed to this callback.
            Console.Write("load error " + modelId);
        }

        public void OnObjectColor(string objectId, HKColor color)
        {
        }

        public void OnObjectDeselected(string objectId)
        {
        }

        public void OnObjectPicked(string objectId, double[] position)
        {
        }

        public void OnObjectSelected(string objectId)
        {
        }

        public void OnObjectsShown(IDictionary<string, Java.Lang.Object> objects)
        {
        }

        public void OnSceneCapture(string captureString)
        {
        }

        public void OnSceneInit(string title)
        {
        }

        public void OnSceneRestore()
        {
        }

        public void OnScreenshot(Bitmap image)
        {
        }

        public void OnTimelineUpdated(HKTimeline timeline)
        {
        }

        public void OnXrayEnabled(Java.Lang.Boolean isEnabled)
        {
        }
    }

    /// <summary>
    /// Receives the "galviza" scheme redirect that ends a web authentication flow. NoHistory keeps
    /// it off the back stack and SingleTop stops duplicate instances from stacking up.
    /// </summary>
    [Activity(NoHistory = true, LaunchMode = Android.Content.PM.LaunchMode.SingleTop, Exported = true)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
      Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
      DataScheme = "galviza")]
    public class WebAuthenticationCallbackActivity : Xamarin.Essentials.WebAuthenticatorCallbackActivity
    {
    }
}
