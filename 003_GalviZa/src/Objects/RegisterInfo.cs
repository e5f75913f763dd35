/*
 * Flat registration payload holding action, credentials, names, interests, grade or job, receipt,
 * app version and platform, all as strings.
 */
namespace GalviZa.Objects
{
    public class RegisterInfo
    {
        public string action { get; set; }
        public string userEmail { get; set; }
        public string userPass { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string interests { get; set; }
        public string receipt { get; set; }
        public string gradeJob { get; set; }
        public string version { get; set; }
        public string platform { get; set; }
    }
}
