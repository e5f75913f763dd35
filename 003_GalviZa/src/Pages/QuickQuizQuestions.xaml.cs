using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalviZa.Helpers;
using GalviZa.Objects;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace GalviZa.Pages
{
    /// <summary>
    /// Runs the question bank quiz that QuickQuizSelection set up: the questions of the chosen
    /// subjects, filtered by type, then limited and picked at random by the database.
    /// </summary>
    public partial class QuickQuizQuestions : ContentPage
    {
        /// <summary>
        /// count -1 means all; difficulty is "all", "easy", "average" or "hard"; type is "all",
        /// "unanswered" or "incorrect".
        /// </summary>
        public QuickQuizQuestions(List<int> subjects, int count, string difficulty, string type)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            LoadQuestions(subjects, count, difficulty, type);
        }

        private async void LoadQuestions(List<int> subjects, int count, string difficulty, string type)
        {
            // The subjects are question bank categories, or top-level articles when quizzes are
            // not kept separate, as QuickQuizPage lists them.
            List<int> ids = new List<int>();
            if (App.separateQuizzes)
            {
                foreach (QuizItem item in await App.Database.GetQuizByCat(subjects))
                {
                    ids.Add(item.ID);
                }
            }
            else
            {
                foreach (ContentItem subject in await App.Database.GetContentItems(subjects))
                {
                    ids.AddRange(await GetQuizIDs(subject));
                }
            }

            List<UserAnswered> answered = await Utilities.GetUserAnswered();
            if (type == "unanswered")
            {
                ids = ids.Where(id => !answered.Any(a => a.ID == id)).ToList();
            }
            else if (type == "incorrect")
            {
                ids = ids.Where(id => answered.Any(a => a.ID == id && !a.correct)).ToList();
            }

            List<QuizItem> questions = await App.Database.GetQuizItems(ids, count, true, difficulty);
            if (questions.Count == 0)
            {
                await DisplayAlert("No questions", "There are no questions that match your choices.", "OK");
                await Navigation.PopAsync();
                return;
            }

            quiz.SetQuestions("Question Bank", questions, true);
        }

        /// <summary>
        /// The quiz ids of an article and of all its children, found recursively.
        /// </summary>
        private async Task<List<int>> GetQuizIDs(ContentItem article)
        {
            List<int> ids = new List<int>();
            if (article.Quizzes.Length > 0)
            {
                ids.AddRange(JsonConvert.DeserializeObject<List<int>>(article.Quizzes));
            }

            if (article.Children > 0)
            {
                foreach (ContentItem child in await App.Database.GetContentItemsByParent(article.ID))
                {
                    ids.AddRange(await GetQuizIDs(child));
                }
            }
            return ids;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // QuickQuizView asks for the "Results" title when the last question is done.
            MessagingCenter.Subscribe<Page, string>(this, "UpdateTitle", (sender, title) =>
            {
                navBar.TitleText = title;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<Page, string>(this, "UpdateTitle");
        }
    }
}
