/*
 * Extends QuizItem; its string Category hides the inherited integer Category.
 */
namespace GalviZa.Objects
{
    public class QuizBuilderItem : QuizItem
    {
        public string Category { get; set; }
    }
}
