namespace GalviZa.Interfaces
{
    /// <summary>
    /// The folder local study pages are loaded from.
    /// </summary>
    public interface IBaseUrl
    {
        string Get();
    }
}
