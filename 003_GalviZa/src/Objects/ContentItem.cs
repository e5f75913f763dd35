/*
 * SQLite row for one content entry keyed by ID. Parent, Children, Order and LastUpdated are
 * integers, while Images, Quizzes and Body3d are stored as plain strings.
 */
namespace GalviZa.Objects
{
   public class ContentItem
    {
        [SQLite.PrimaryKey]
        public int ID { get; set; }
        public string Slug { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string Thumbnail { get; set; }
        public int Parent { get; set; }
        public string Images { get; set; }
        public string Quizzes { get; set; }
        public int Children { get; set; }
        public int Order { get; set; }
        public int LastUpdated { get; set; }
        public string Body3d { get; set; }
    }
}
