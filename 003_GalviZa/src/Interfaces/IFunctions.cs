namespace GalviZa.Interfaces
{
    /// <summary>
    /// Platform side of the 3D body models and of the device facts the shared code asks for.
    /// </summary>
    public interface IFunctions
    {
        void DownloadModels(string[] models);
        string[] GetModels();
        bool IsModelDownloaded(string model);
        string GetDeviceBrand();
        int GetAPILevel();
    }
}
