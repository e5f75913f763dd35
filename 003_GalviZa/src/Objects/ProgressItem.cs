/*
 * Pairs a progress value, held as a double, with a type label.
 */
namespace GalviZa.Objects
{
    public class ProgressItem
    {
        public double progress { get; set; }
        public string type { get; set; }
    }
}
