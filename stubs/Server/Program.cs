// Stand-in for the app's web service, https://<App.appDomain>/app-endpoint.php, which the app
// reaches through Utilities.DoServerAction (GALVIZA_ENDPOINT points it here). POST
// /app-endpoint.php takes a JSON body whose action is named by "action", "actionType" or
// "serverAction", and answers in the shape of the app's ServerResponse. Accounts (passwords as
// salted PBKDF2 hashes), their progress and favourites, and contact messages are kept in a JSON
// file (SERVER_DATA, default server-data.json). It is also the licence check, and no store receipt
// can be checked here: updateSubscription always refuses and every account stays basic.
// Run: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
using System.Security.Cryptography;
using System.Text.Json;

namespace GalviZa.Server
{
    public class Program
    {
        public static void Main(string[] args)
        {
            Build(args, Environment.GetEnvironmentVariable("SERVER_DATA") ?? "server-data.json").Run();
        }

        /// <summary>
        /// Starts the server on url (e.g. http://127.0.0.1:5080) with its data in dataFile and
        /// returns once it listens; StopAsync ends it.
        /// </summary>
        public static WebApplication Start(string url, string dataFile)
        {
            WebApplication app = Build(new[] { "--urls", url }, dataFile);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        static WebApplication Build(string[] args, string dataFile)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            WebApplication app = builder.Build();
            Store store = new Store(dataFile);
            app.MapPost("/app-endpoint.php", async (HttpContext context) =>
            {
                using JsonDocument body = await JsonDocument.ParseAsync(context.Request.Body);
                return Results.Json(store.Handle(body.RootElement));
            });
            return app;
        }
    }

    public class Answer
    {
        public int ID { get; set; }
        public int answer { get; set; }
        public bool correct { get; set; }
    }

    public class Account
    {
        public int ID { get; set; }
        public string Email { get; set; }
        public string Salt { get; set; }
        public string Hash { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string GradeJob { get; set; }
        /// <summary>
        /// A JSON array of text, or "" for none, as the app reads it.
        /// </summary>
        public string Interests { get; set; }
        public string Type { get; set; } = "basic";
        public List<int> Read { get; set; } = new List<int>();
        public List<Answer> Answered { get; set; } = new List<Answer>();
        public List<int> Favourites { get; set; } = new List<int>();
    }

    public class Message
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string Version { get; set; }
        public string Platform { get; set; }
        public DateTime Sent { get; set; }
    }

    public class Data
    {
        public int NextID { get; set; } = 1;
        public List<Account> Accounts { get; set; } = new List<Account>();
        public List<Message> Messages { get; set; } = new List<Message>();
    }

    public class Store
    {
        readonly string file;
        readonly Data data;
        readonly object gate = new object();

        public Store(string file)
        {
            this.file = file;
            data = File.Exists(file) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(file)) : new Data();
        }

        public Dictionary<string, object> Handle(JsonElement request)
        {
            string action = Text(request, "action") ?? Text(request, "actionType") ?? Text(request, "serverAction");
            lock (gate)
            {
                switch (action)
                {
                    case "checkEmailIsAvailable":
                        return FindByEmail(Text(request, "userEmail")) == null ? Reply(true, "") : Reply(false, "The email you entered is already in use.");
                    case "registerAccount":
                        return Register(request);
                    case "login":
                        return Login(request);
                    case "getUserDetails":
                        return WithUser(request, Details);
                    case "updateAccount":
                        return WithUser(request, account => Update(account, request));
                    case "deleteAccount":
                        return WithUser(request, account =>
                        {
                            data.Accounts.Remove(account);
                            Save();
                            return Reply(true, "Your account has been deleted.");
                        });
                    case "contactUs":
                        return Contact(request);
                    case "updateSubscription":
                        return Reply(false, "Your purchase could not be verified, so your membership has not changed.");
                    case "syncUserData":
                        return WithUser(request, account => Sync(account, request));
                    default:
                        return Reply(false, "Unknown action.");
                }
            }
        }

        Dictionary<string, object> Register(JsonElement request)
        {
            string email = (Text(request, "userEmail") ?? "").Trim();
            string password = Text(request, "userPass") ?? "";
            if (email.Length == 0 || password.Length == 0)
            {
                return Reply(false, "Please fill in your email address and password.");
            }
            if (FindByEmail(email) != null)
            {
                return Reply(false, "The email you entered is already in use.");
            }

            // The receipt sent along is not checked, so the account starts basic.
            Account account = new Account
            {
                ID = data.NextID++,
                Email = email,
                FirstName = Text(request, "firstName") ?? "",
                LastName = Text(request, "lastName") ?? "",
                GradeJob = Text(request, "gradeJob") ?? "",
                Interests = InterestsJson(Text(request, "interests"))
            };
            SetPassword(account, password);
            data.Accounts.Add(account);
            Save();
            return Details(account);
        }

        Dictionary<string, object> Login(JsonElement request)
        {
            Account account = FindByEmail(Text(request, "email"));
            if (account == null || !PasswordMatches(account, Text(request, "password") ?? ""))
            {
                return Reply(false, "The email or password you entered is incorrect.");
            }
            return Details(account);
        }

        /// <summary>
        /// Every check comes before any change, so a refused update changes nothing.
        /// </summary>
        Dictionary<string, object> Update(Account account, JsonElement request)
        {
            string newEmail = (Text(request, "newEmail") ?? "").Trim();
            string newPassword = Text(request, "newPassword") ?? "";
            if (newEmail.Length > 0)
            {
                Account holder = FindByEmail(newEmail);
                if (holder != null && holder != account)
                {
                    return Reply(false, "The email you entered is already in use.");
                }
            }
            if (newPassword.Length > 0 && !PasswordMatches(account, Text(request, "currentPassword") ?? ""))
            {
                return Reply(false, "Your current password is incorrect.");
            }

            if (newEmail.Length > 0)
            {
                account.Email = newEmail;
            }
            if (newPassword.Length > 0)
            {
                SetPassword(account, newPassword);
            }
            account.FirstName = Text(request, "firstName") ?? "";
            account.LastName = Text(request, "lastName") ?? "";
            account.GradeJob = Text(request, "gradeJob") ?? "";
            account.Interests = InterestsJson(Text(request, "interests"));
            Save();
            return Details(account);
        }

        /// <summary>
        /// The lists sent replace the account's own; a list left out stays as it is.
        /// </summary>
        Dictionary<string, object> Sync(Account account, JsonElement request)
        {
            string read = Text(request, "readArticles");
            string answered = Text(request, "questionsAnswered");
            string favourites = Text(request, "userFavourites");
            if (read != null)
            {
                account.Read = JsonSerializer.Deserialize<List<int>>(read);
            }
            if (answered != null)
            {
                account.Answered = JsonSerializer.Deserialize<List<Answer>>(answered);
            }
            if (favourites != null)
            {
                account.Favourites = JsonSerializer.Deserialize<List<int>>(favourites);
            }
            Save();
            return Details(account);
        }

        Dictionary<string, object> Contact(JsonElement request)
        {
            Message message = new Message
            {
                Name = (Text(request, "name") ?? "").Trim(),
                Email = (Text(request, "email") ?? "").Trim(),
                Subject = (Text(request, "subject") ?? "").Trim(),
                Text = (Text(request, "message") ?? "").Trim(),
                Version = Text(request, "version"),
                Platform = Text(request, "platform"),
                Sent = DateTime.UtcNow
            };
            if (message.Name.Length == 0 || message.Email.Length == 0 || message.Text.Length == 0)
            {
                return Reply(false, "Please fill in your name, email address and message.");
            }
            data.Messages.Add(message);
            Save();
            return Reply(true, "Thank you, your message has been sent.");
        }

        /// <summary>
        /// The account named by both userID and userEmail, or a refusal when there is none.
        /// </summary>
        Dictionary<string, object> WithUser(JsonElement request, Func<Account, Dictionary<string, object>> action)
        {
            int.TryParse(Text(request, "userID"), out int id);
            Account account = data.Accounts.FirstOrDefault(a => a.ID == id && string.Equals(a.Email, Text(request, "userEmail"), StringComparison.OrdinalIgnoreCase));
            if (account == null)
            {
                return Reply(false, "We couldn't find your account, please log in again.");
            }
            return action(account);
        }

        /// <summary>
        /// Everything the app keeps of the user. The rank counts the accounts with more correct
        /// answers; averagePerformances holds the other users' totals per question.
        /// </summary>
        Dictionary<string, object> Details(Account account)
        {
            int correct = account.Answered.Count(a => a.correct);
            int rank = 1 + data.Accounts.Count(a => a != account && a.Answered.Count(x => x.correct) > correct);
            var averages = data.Accounts.Where(a => a != account)
                .SelectMany(a => a.Answered)
                .GroupBy(a => a.ID)
                .Select(g => new { ID = g.Key, total = g.Count(), correct = g.Count(a => a.correct) });

            Dictionary<string, object> reply = Reply(true, "");
            reply["userID"] = account.ID;
            reply["userEmail"] = account.Email;
            reply["userType"] = account.Type;
            reply["readArticles"] = JsonSerializer.Serialize(account.Read);
            reply["questionsAnswered"] = JsonSerializer.Serialize(account.Answered);
            reply["userRank"] = rank.ToString();
            reply["userFavourites"] = JsonSerializer.Serialize(account.Favourites);
            reply["userInfo"] = JsonSerializer.Serialize(new { firstName = account.FirstName, lastName = account.LastName, gradeJob = account.GradeJob, interests = account.Interests });
            reply["institution"] = "";
            reply["averagePerformances"] = JsonSerializer.Serialize(averages);
            return reply;
        }

        static Dictionary<string, object> Reply(bool success, string message)
        {
            return new Dictionary<string, object> { ["success"] = success, ["message"] = message };
        }

        Account FindByEmail(string email)
        {
            return data.Accounts.FirstOrDefault(a => string.Equals(a.Email, (email ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The app sends interests as "a, b" text; it reads them back as a JSON array.
        /// </summary>
        static string InterestsJson(string text)
        {
            List<string> interests = (text ?? "").Split(',').Select(i => i.Trim()).Where(i => i.Length > 0).ToList();
            return interests.Count > 0 ? JsonSerializer.Serialize(interests) : "";
        }

        static void SetPassword(Account account, string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(16);
            account.Salt = Convert.ToBase64String(salt);
            account.Hash = Convert.ToBase64String(Hash(password, salt));
        }

        static bool PasswordMatches(Account account, string password)
        {
            return CryptographicOperations.FixedTimeEquals(Hash(password, Convert.FromBase64String(account.Salt)), Convert.FromBase64String(account.Hash));
        }

        static byte[] Hash(string password, byte[] salt)
        {
            return Rfc2898DeriveBytes.Pbkdf2(password, salt, 100000, HashAlgorithmName.SHA256, 32);
        }

        /// <summary>
        /// A string value as it is, a number as its text, anything else as null.
        /// </summary>
        static string Text(JsonElement request, string key)
        {
            if (request.ValueKind != JsonValueKind.Object || !request.TryGetProperty(key, out JsonElement value))
            {
                return null;
            }
            if (value.ValueKind == JsonValueKind.String)
            {
                return value.GetString();
            }
            return value.ValueKind == JsonValueKind.Number ? value.GetRawText() : null;
        }

        void Save()
        {
            File.WriteAllText(file, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
