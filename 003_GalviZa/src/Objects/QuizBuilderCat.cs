/*
 * SQLite row for a quiz-builder category, keyed by ID, with a title and an image.
 */
using SQLite;

namespace GalviZa.Objects
{
   public class QuizBuilderCat
    {
        [SQLite.PrimaryKey]
        public int ID { get; set; }
        public string Title { get; set; }    
        public string Image { get; set; }
    }
}
