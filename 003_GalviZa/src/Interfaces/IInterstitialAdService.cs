namespace GalviZa.Interfaces
{
    /// <summary>
    /// Loads and shows a full-screen ad; the platform sends "HideAdLoadingScreen" once it is done.
    /// </summary>
    public interface IInterstitialAdService
    {
        void LoadAd();
    }
}
