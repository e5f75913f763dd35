namespace GalviZa.Interfaces
{
    /// <summary>
    /// Favourites kept by an older version of the app, as article IDs in text.
    /// </summary>
    public interface IGetData
    {
        string[] GetFavs();
    }
}
