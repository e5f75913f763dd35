/*
 * Generic reply object. PaymentHandling fills only success and message, while the other fields
 * carry account data, with lists such as articles and favourites held as strings.
 */
namespace GalviZa.Objects
{
    public class ServerResponse
    {
        public bool success { get; set; }
        public string message { get; set; }
        public int userID { get; set; }
        public string userEmail { get; set; }
        public string userType { get; set; }
        public string readArticles { get; set; }
        public string questionsAnswered { get; set; }
        public string userRank { get; set; }
        public string userFavourites { get; set; }
        public string userInfo { get; set; }
        public string institution { get; set; }
        public string averagePerformances { get; set; }
    }
}
