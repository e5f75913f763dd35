namespace GalviZa.Interfaces
{
    /// <summary>
    /// The store receipt of this app, as text.
    /// </summary>
    public interface IReceipt
    {
        string Get();
    }
}
