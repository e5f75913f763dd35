/*
 * Records the chosen answer for item ID and whether it was correct.
 */
namespace GalviZa.Objects
{
   public class UserAnswered
    {
        public int ID { get; set; }
        public int answer { get; set; }
        public bool correct { get; set; }
    }
}
