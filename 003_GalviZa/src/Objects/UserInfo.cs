/*
 * Holds a user's names, grade or job, and interests as strings.
 */
namespace GalviZa.Objects
{
    public class UserInfo
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string gradeJob { get; set; }
        public string interests { get; set; }
    }
}
