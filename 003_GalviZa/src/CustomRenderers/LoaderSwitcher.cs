namespace GalviZa.CustomRenderers
{
    /// <summary>
    /// Binding context for a loading placeholder; holds the value it was made with.
    /// </summary>
    public class LoaderSwitcher<T>
    {
        public T Value { get; set; }

        public LoaderSwitcher(T value)
        {
            Value = value;
        }
    }
}
