/*
 * Counts total and correct answers for the item with this ID.
 */
namespace GalviZa.Objects
{
   public class QuizAverage
    {
        public int ID { get; set; }
        public int total { get; set; }
        public int correct { get; set; }
    }
}
