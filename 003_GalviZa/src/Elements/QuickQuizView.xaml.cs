/*
 * Runs a multiple-choice quiz one question at a time and then shows a results summary.
 * SetQuestions must be called first: it resets the counters, stores the list and calls
 * SetupNextQuestion, which moves currentQuestion forward and lays out the text, optional image and
 * two to six choices. Once the index passes the last question, it computes the scores and loads
 * summary.html into a HybridWebView, whose load handler injects those scores. Taps on choice rows
 * set currentAnswer and run AnswerSubmitted, which reveals the statistics, plays a sound, stores
 * the answer and raises a popup through MessagingCenter. The Skip button and the tap handlers
 * share currentQuestionAnswered, so only the first tap on each question counts.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Svg.Forms;
using Plugin.HybridWebView.Shared;
using Plugin.SimpleAudioPlayer;
using GalviZa.CustomRenderers;
using GalviZa.Helpers;
using GalviZa.Objects;
using GalviZa.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalviZa.Elements
{
    public partial class QuickQuizView : ContentView
    {
        private string subjectTitle;
        /// <summary>
        /// 1-based number of the tapped choice, compared against QuizItem.Answer; -1 means nothing
        /// has been chosen for the current question.
        /// </summary>
        private int currentAnswer = -1;
        /// <summary>
        /// 0-based index into quizQuestions. It starts at -1 so the first increment in
        /// SetupNextQuestion lands on 0, and it reaches Count when the results screen is shown.
        /// </summary>
        private int currentQuestion = -1;
        /// <summary>
        /// Correct answers in this run only; it is the numerator of correctPercent.
        /// </summary>
        private int correctAnswers = 0;
        /// <summary>
        /// Counts Skip presses made before the current question was answered; it is reset to 0 by
        /// ResetQuiz.
        /// </summary>
        private int skippedQuestions = 0;
        /// <summary>
        /// Chooses how much width the progress bar gives up: 50 units for a quick quiz and 100
        /// otherwise.
        /// </summary>
        private bool isQuickQuiz = false;
        /// <summary>
        /// True once a choice has been submitted for the current question; it blocks further choice
        /// taps and stops Skip from counting a skip.
        /// </summary>
        private bool currentQuestionAnswered = false;
        /// <summary>
        /// Created lazily on the first results screen and reused afterwards, so its load handler is
        /// attached only once.
        /// </summary>
        private HybridWebViewControl summaryView;
        /// <summary>
        /// Shared player from CrossSimpleAudioPlayer.Current; AnswerSubmitted loads a fresh file
        /// into it before each play.
        /// </summary>
        private ISimpleAudioPlayer answerSound;
        private List<QuizItem> quizQuestions;
        /// <summary>
        /// Set when SetQuestions finishes; endTime is set on reaching results, and their difference
        /// is the total time shown in the summary.
        /// </summary>
        private DateTime startTime;
        private DateTime endTime;
        /// <summary>
        /// This run's score on a 0 to 100 scale; it is computed before summary.html loads because
        /// the load handler reads it.
        /// </summary>
        private int correctPercent;
        private int averagePercent;
        private int averageTotal;

        /// <summary>
        /// Does one-time setup only: the sound player and every gesture handler. Per-quiz state
        /// waits for SetQuestions.
        /// </summary>
        public QuickQuizView()
        {
            // Must run first, since LoadSounds and SetupInteractions use the named elements that
            // the XAML creates.
            InitializeComponent();

            LoadSounds();
            SetupInteractions();
        }

        private void LoadSounds()
        {
            this.answerSound = Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.Current;
        }

        /// <summary>
        /// Rebuilds questionGrid from nothing for each question. Rows, columns and children are
        /// cleared first, so no layout from the previous question remains. Without an image, the
        /// text fills one star cell on white. With an image, the layout depends on width in
        /// device-independent units: 1440 px at density 2 gives 720, which is over 600, so the
        /// image and text sit side by side in 2:3 columns on a transparent background. A narrower
        /// screen stacks two equal rows, with the text on top.
        /// </summary>
        public void SetupLayout(bool hasImage = false)
        {
            this.questionGrid.RowDefinitions.Clear();
            this.questionGrid.ColumnDefinitions.Clear();
            this.questionGrid.Children.Clear();
            this.questionGrid.BackgroundColor = Color.White;

            if (!hasImage)
            {
                this.questionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                this.questionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                this.questionGrid.Children.Add(this.questionTextContainer, 0, 0);
            }
            else
            {
                DisplayInfo displayInfo = DeviceDisplay.MainDisplayInfo;

                // Dividing pixels by density gives layout units, so the 600 threshold does not
                // depend on screen density.
                if (displayInfo.Width / displayInfo.Density > 600)
                {
                    this.questionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    this.questionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                    this.questionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

                    this.questionGrid.Children.Add(this.questionImgContainer, 0, 0);
                    this.questionGrid.Children.Add(this.questionTextContainer, 1, 0);

                    this.questionGrid.BackgroundColor = Color.Transparent;
                }
                else
                {
                    this.questionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    this.questionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    this.questionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                    // Children.Add takes column then row, so the image goes to row 1, below the
                    // text in row 0.
                    this.questionGrid.Children.Add(this.questionImgContainer, 0, 1);
                    this.questionGrid.Children.Add(this.questionTextContainer, 0, 0);
                }
            }
        }

        /// <summary>
        /// Order matters: ResetQuiz puts currentQuestion back to -1 before the list is assigned,
        /// and SetupNextQuestion then lands on index 0. The question branch of SetupNextQuestion
        /// contains no await, so the first question is already on screen when startTime is taken.
        /// </summary>
        public void SetQuestions(string title, List<QuizItem> questions, bool quickQuiz = false)
        {
            this.subjectTitle = title;
            this.isQuickQuiz = quickQuiz;

            this.ResetQuiz();

            this.quizQuestions = questions;

            this.SetupNextQuestion();

            this.startTime = DateTime.Now;
        }

        /// <summary>
        /// Hides choice rows 3 to 6 between quizzes; nothing in this file hides rows 1 and 2.
        /// SetupNextQuestion shows rows 3 to 6 again whenever they have text.
        /// </summary>
        private void ResetQuiz()
        {
            this.currentAnswer = -1;

            this.correctAnswers = 0;
            this.skippedQuestions = 0;

            this.currentQuestion = -1;

            this.option3.IsVisible = false;
            this.option4.IsVisible = false;
            this.option5.IsVisible = false;
            this.option6.IsVisible = false;
        }

        /// <summary>
        /// Returns the choice rows to their unanswered look: check marks shown; result bars, icons
        /// and labels hidden; and every font back to 16.
        /// </summary>
        private void ResetQuestion()
        {
            this.currentAnswer = -1;

            // Starting each question at 16 makes the minimum search below begin from the same
            // size, rather than from the previous question's smaller size.
            this.choice1.FontSize = this.choice2.FontSize = this.choice3.FontSize = this.choice4.FontSize = this.choice5.FontSize = this.choice6.FontSize = 16;

            this.resultBar1Grid.IsVisible = this.resultBar2Grid.IsVisible = this.resultBar3Grid.IsVisible = this.resultBar4Grid.IsVisible = this.resultBar5Grid.IsVisible = this.resultBar6Grid.IsVisible = false;
            this.check1.IsVisible = this.check2.IsVisible = this.check3.IsVisible = this.check4.IsVisible = this.check5.IsVisible = this.check6.IsVisible = true;
            this.resultCheck1.IsVisible = this.resultCheck2.IsVisible = this.resultCheck3.IsVisible = this.resultCheck4.IsVisible = this.resultCheck5.IsVisible = this.resultCheck6.IsVisible = false;
            this.resultLabel1.IsVisible = this.resultLabel2.IsVisible = this.resultLabel3.IsVisible = this.resultLabel4.IsVisible = this.resultLabel5.IsVisible = this.resultLabel6.IsVisible = false;
        }

        /// <summary>
        /// Called by SetQuestions and by the Skip/Continue/Finish button. It either shows the next
        /// question or, past the end, switches to the results screen.
        /// </summary>
        private async void SetupNextQuestion()
        {
            currentQuestionAnswered = false;

            currentQuestion++;

            if (currentQuestion < quizQuestions.Count)
            {
                this.questionArea.IsVisible = true;
                this.resultsArea.IsVisible = false;

                // For the third of ten questions this shows "3 / 10".
                this.questionCount.Text = (this.currentQuestion + 1).ToString() + " / " + this.quizQuestions.Count;

                // On the last question the button reads Finish; pressing it calls this method
                // again, which then takes the results branch.
                if (this.currentQuestion + 1 == this.quizQuestions.Count)
                {
                    this.skipButton.Text = "Finish";
                }
                else
                {
                    this.skipButton.Text = "Skip";
                }

                DisplayInfo displayInfo = DeviceDisplay.MainDisplayInfo;
                double displayWidth = displayInfo.Width / displayInfo.Density;

                int menuSize;
                if (isQuickQuiz)
                {
                    menuSize = 50;
                }
                else
                {
                    menuSize = 100;
                }
                // The filled column grows with progress. For example, a 400-unit-wide display in a
                // quick quiz with 10 questions, on question 3: (400 - 50) / 10 * 3 = 105 units.
                // The double converts to an absolute GridLength.
                this.progressBar.ColumnDefinitions[0].Width = (displayWidth - menuSize) / this.quizQuestions.Count * (this.currentQuestion + 1);

                // Must come before the choices are filled, so the font-size search starts from 16.
                this.ResetQuestion();

                var question = this.quizQuestions[this.currentQuestion];

                // Question images are read from the documents folder under wp-content/uploads,
                // using the file name stored in QuizItem.Image.
                var docsDir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

                // With an image, the text is capped at 75 units of height; without one it may use
                // 175.
                if (question.Image.Length > 0)
                {
                    this.questionImgContainer.IsVisible = true;
                    this.questionImg.Margin = new Thickness(10);
                    this.questionImg.Source = docsDir + "/wp-content/uploads/" + question.Image;

                    questionText.MaxHeight = 75;

                    this.SetupLayout(true);
                }
                else
                {
                    this.questionImg.Margin = 0;
                    this.questionImgContainer.IsVisible = false;

                    questionText.MaxHeight = 175;

                    this.SetupLayout();
                }

                // BR markup becomes newlines, and any leading or trailing CR/LF characters are
                // trimmed so no blank lines sit around the text.
                this.questionText.Text = Utilities.ReplaceBRwithNewline(question.Question).Trim(Environment.NewLine.ToCharArray());

                // AutoSize is turned on while the texts are set. The FontSize each choice reports
                // afterwards is then read back below.
                this.choice1.AutoSize = this.choice2.AutoSize = this.choice3.AutoSize = this.choice4.AutoSize = this.choice5.AutoSize = this.choice6.AutoSize = true;
                this.choice1.Text = question.Choice1;
                this.choice2.Text = question.Choice2;
                // Choices 3 to 6 are optional: an empty string hides the row. Choices 1 and 2 are
                // always filled in.
                if (question.Choice3.Length > 0)
                {
                    this.option3.IsVisible = true;
                    this.choice3.Text = question.Choice3;
                }
                else
                {
                    this.option3.IsVisible = false;
                }
                if (question.Choice4.Length > 0)
                {
                    this.option4.IsVisible = true;
                    this.choice4.Text = question.Choice4;
                }
                else
                {
                    this.option4.IsVisible = false;
                }
                if (question.Choice5.Length > 0)
                {
                    this.option5.IsVisible = true;
                    this.choice5.Text = question.Choice5;
                }
                else
                {
                    this.option5.IsVisible = false;
                }
                if (question.Choice6.Length > 0)
                {
                    this.option6.IsVisible = true;
                    this.choice6.Text = question.Choice6;
                }
                else
                {
                    this.option6.IsVisible = false;
                }

                // Takes the smallest reported size across all six choices. Sizes 16, 14, 16 and 12
                // give 12.
                double choiceFontSize = choice1.FontSize;
                if (this.choice2.FontSize < choiceFontSize)
                {
                    choiceFontSize = this.choice2.FontSize;
                }
                if (this.choice3.FontSize < choiceFontSize)
                {
                    choiceFontSize = this.choice3.FontSize;
                }
                if (this.choice4.FontSize < choiceFontSize)
                {
                    choiceFontSize = this.choice4.FontSize;
                }
                if (this.choice5.FontSize < choiceFontSize)
                {
                    choiceFontSize = this.choice5.FontSize;
                }
                if (this.choice6.FontSize < choiceFontSize)
                {
                    choiceFontSize = this.choice6.FontSize;
                }

                // Auto-sizing is switched off before the common size is applied, so all choices
                // keep one uniform size.
                this.choice1.AutoSize = this.choice2.AutoSize = this.choice3.AutoSize = this.choice4.AutoSize = this.choice5.AutoSize = this.choice6.AutoSize = false;
                this.choice1.FontSize = this.choice2.FontSize = this.choice3.FontSize = this.choice4.FontSize = this.choice5.FontSize = this.choice6.FontSize = choiceFontSize;
            }
            else
            {
                // Score for this run. For example, 7 of 10 gives 100.0 / 10 * 7 = 70, and 2 of 3
                // gives 66.67, which rounds to 67. Math.Round rounds halves to even, so 1 of 8
                // (12.5) gives 12.
                correctPercent = (int)Math.Round((100.0 / quizQuestions.Count) * correctAnswers, 0);

                int userCorrect = 0;
                int userAnswered = 0;

                // This branch is the only place the method awaits. The stored answers come back as
                // entries that carry a correct flag.
                var userAnswers = await Utilities.GetUserAnswered();
                foreach (var userAnswer in userAnswers)
                {
                    if (userAnswer.correct)
                    {
                        userCorrect += 1;
                    }

                    userAnswered += 1;
                }

                // The average comes from every answer the user has stored, not just this quiz.
                // With 40 answered and 30 correct, 100.0 / 40 * 30 = 75; with none stored it is 0.
                averagePercent = userAnswered == 0 ? 0 : (int)Math.Round(100.0 / userAnswered * userCorrect);

                this.questionArea.IsVisible = false;
                this.resultsArea.IsVisible = true;

                // Taken after the stored answers are read, so the total time includes that wait.
                endTime = DateTime.Now;

                if (summaryView == null)
                {
                    summaryView = new HybridWebViewControl
                    {
                        ContentType = Plugin.HybridWebView.Shared.Enumerations.WebViewContentType.LocalFile,
                        BaseUrl = (Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.Android ? "file://" : "") + Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/",
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    summaryView.OnContentLoaded += SummaryView_OnContentLoaded;

                    this.summaryContainer.Children.Add(summaryView);
                }

                // Setting Source loads the page again on each results screen; the scores are
                // pushed in from the content-loaded handler, so they must already be computed
                // here.
                summaryView.Source = "summary.html";


                // Asks any subscriber to change the page title to Results; a new throwaway Page
                // serves as the sender.
                MessagingCenter.Send<Page, string>(new Page(), "UpdateTitle", "Results");
            }
        }

        /// <summary>
        /// Runs once summary.html has loaded. It splits the total time evenly across the questions
        /// and calls the page's setSummary function. For example, 10 questions in 5 minutes gives
        /// setSummary(70, 75, '00:00:30', '00:05:00'). The string returned by the script is read as
        /// the content height. Any exception, including one from parsing, is swallowed and leaves
        /// the default sizes in place.
        /// </summary>
        private async void SummaryView_OnContentLoaded(object sender, EventArgs e)
        {
            try
            {
                var totalTime = endTime - startTime;
                var averageTime = new TimeSpan(totalTime.Ticks / quizQuestions.Count);

                string height = await summaryView.InjectJavascriptAsync("setSummary(" + correctPercent.ToString() + ", " + averagePercent.ToString() + ", '" + averageTime.ToString(@"hh\:mm\:ss") + "', '" + totalTime.ToString(@"hh\:mm\:ss") + "')");
                if (height.Length > 0)
                {
                    // int.Parse throws on a non-numeric string, which the empty catch absorbs.
                    int requiredHeight = int.Parse(height);

                    DisplayInfo displayInfo = DeviceDisplay.MainDisplayInfo;
                    // The scroll area is the screen height in layout units minus 200: 1600 px at
                    // density 2 gives 600. The web view and its container both take the returned
                    // height minus 200.
                    this.summaryScroll.HeightRequest = (displayInfo.Height / displayInfo.Density) - 200;
                    this.summaryView.HeightRequest = requiredHeight - 200;
                    this.summaryContainer.HeightRequest = requiredHeight - 200;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The first recognizer does nothing, as the comment inside notes. It only absorbs taps
        /// on the option rows. Each option then gets its own recognizer that submits its 1-based
        /// choice number.
        /// </summary>
        private void SetupInteractions()
        {
            //prevent taps going through questions
            TapGestureRecognizer mainGRec = new TapGestureRecognizer();
            mainGRec.Tapped += (s, e) =>
            {

            };
            // The same do-nothing recognizer is added to all six rows before each row gets its own
            // choice recognizer.
            this.option1.GestureRecognizers.Add(mainGRec);
            this.option2.GestureRecognizers.Add(mainGRec);
            this.option3.GestureRecognizers.Add(mainGRec);
            this.option4.GestureRecognizers.Add(mainGRec);
            this.option5.GestureRecognizers.Add(mainGRec);
            this.option6.GestureRecognizers.Add(mainGRec);

            TapGestureRecognizer choice1GRec = new TapGestureRecognizer();
            // The guard means only the first tap on a question is submitted; later taps on any row
            // do nothing until SetupNextQuestion clears the flag.
            choice1GRec.Tapped += (s, e) =>
            {
                if (!currentQuestionAnswered)
                {
                    currentAnswer = 1;
                    AnswerSubmitted();
                }
            };
            this.option1.GestureRecognizers.Add(choice1GRec);

            TapGestureRecognizer choice2GRec = new TapGestureRecognizer();
            choice2GRec.Tapped += (s, e) =>
            {
                if (!currentQuestionAnswered)
                {
                    currentAnswer = 2;
                    AnswerSubmitted();
                }
            };
            this.option2.GestureRecognizers.Add(choice2GRec);

            TapGestureRecognizer choice3GRec = new TapGestureRecognizer();
            choice3GRec.Tapped += (s, e) =>
            {
                if (!currentQuestionAnswered)
                {
                    currentAnswer = 3;
                    AnswerSubmitted();
                }
            };
            this.option3.GestureRecognizers.Add(choice3GRec);

            TapGestureRecognizer choice4GRec = new TapGestureRecognizer();
            choice4GRec.Tapped += (s, e) =>
            {
                if (!currentQuestionAnswered)
                {
                    currentAnswer = 4;
                    AnswerSubmitted();
                }
            };
            this.option4.GestureRecognizers.Add(choice4GRec);

            TapGestureRecognizer choice5GRec = new TapGestureRecognizer();
            choice5GRec.Tapped += (s, e) =>
            {
                if (!currentQuestionAnswered)
                {
                    currentAnswer = 5;
                    AnswerSubmitted();
                }
            };
            this.option5.GestureRecognizers.Add(choice5GRec);

            TapGestureRecognizer choice6GRec = new TapGestureRecognizer();
            choice6GRec.Tapped += (s, e) =>
            {
                if (!currentQuestionAnswered)
                {
                    currentAnswer = 6;
                    AnswerSubmitted();
                }
            };
            this.option6.GestureRecognizers.Add(choice6GRec);

            TapGestureRecognizer imageGRec = new TapGestureRecognizer();
            imageGRec.Tapped += (s, e) =>
            {
                // Sends the image file path to whichever subscriber shows the popup; the cast
                // expects the file-path source that SetupNextQuestion assigns.
                MessagingCenter.Send<Page, string>(new Page(), "LaunchImagePopup", ((FileImageSource)this.questionImg.Source).File);
            };
            this.questionImg.GestureRecognizers.Add(imageGRec);

            // Serves as Skip, Continue and Finish. A press counts as a skip only while the
            // question is unanswered, and every press advances.
            skipButton.Clicked += (s, e) =>
            {
                if (!currentQuestionAnswered)
                {
                    skippedQuestions++;
                }

                SetupNextQuestion();
            };

            // Leaves the results screen: it logs finished_quiz, then goes to the Home page through
            // MessagingCenter when App.simpleApp is set, and otherwise pushes MyAccountPage.
            finishButton.Clicked += (s, e) =>
            {
                Utilities.LogEvent("finished_quiz");

                if (App.simpleApp)
                {
                    MessagingCenter.Send(new MenuPage(true), "GotoPage", new Objects.AppPage { Title = "Home", PageType = typeof(HomePage) });
                }
                else
                {
                    Navigation.PushAsync(new MyAccountPage());
                }
            };
        }

        /// <summary>
        /// Reveals the outcome of the tapped choice and records it. The popup is sent only after
        /// the mute setting has been read from SecureStorage.
        /// </summary>
        private async void AnswerSubmitted()
        {
            // Used as the MessagingCenter sender for both the popup launch and the Close button's
            // ClosePopups message.
            var tempPage = new Page();
            // Kept for after the await below: Skip may move on to the next question meanwhile,
            // and the popup and the stored answer are for this one.
            QuizItem question = this.quizQuestions[this.currentQuestion];

            // Answer is 1-based, matching the choice numbers 1 to 6 that the tap handlers assign.
            bool correct = currentAnswer == this.quizQuestions[this.currentQuestion].Answer;

            // Every row is first painted as incorrect: X icon and dangerColour. The switch below
            // repaints only the row matching Answer in primaryColour, so exactly one row can show
            // as correct.
            this.check1.IsVisible = this.check2.IsVisible = this.check3.IsVisible = this.check4.IsVisible = this.check5.IsVisible = this.check6.IsVisible = false;
            this.resultCheck1.IsVisible = this.resultCheck2.IsVisible = this.resultCheck3.IsVisible = this.resultCheck4.IsVisible = this.resultCheck5.IsVisible = this.resultCheck6.IsVisible = true;
            this.resultLabel1.IsVisible = this.resultLabel2.IsVisible = this.resultLabel3.IsVisible = this.resultLabel4.IsVisible = this.resultLabel5.IsVisible = this.resultLabel6.IsVisible = true;
            this.resultBar1Grid.IsVisible = this.resultBar2Grid.IsVisible = this.resultBar3Grid.IsVisible = this.resultBar4Grid.IsVisible = this.resultBar5Grid.IsVisible = this.resultBar6Grid.IsVisible = true;
            this.resultLabel1.TextColor = this.resultLabel2.TextColor = this.resultLabel3.TextColor = this.resultLabel4.TextColor = this.resultLabel5.TextColor = this.resultLabel6.TextColor = (Color)Application.Current.Resources["dangerColour"];
            this.resultBar1Frame.BackgroundColor = this.resultBar2Frame.BackgroundColor = this.resultBar3Frame.BackgroundColor = this.resultBar4Frame.BackgroundColor = this.resultBar5Frame.BackgroundColor = this.resultBar6Frame.BackgroundColor = (Color)Application.Current.Resources["dangerColour"];
            this.resultCheck1.Source = this.resultCheck2.Source = this.resultCheck3.Source = this.resultCheck4.Source = this.resultCheck5.Source = this.resultCheck6.Source = "xCircleWhite.svg";
            this.resultCheck1.BackgroundColor = this.resultCheck2.BackgroundColor = this.resultCheck3.BackgroundColor = this.resultCheck4.BackgroundColor = this.resultCheck5.BackgroundColor = this.resultCheck6.BackgroundColor = (Color)Application.Current.Resources["dangerColour"];

            this.resultLabel1.Text = this.quizQuestions[this.currentQuestion].Choice1Percent.ToString() + "% Answered Incorrectly";
            // The bar is two star columns. A Choice1Percent of 30 gives widths 30* and 70*, so the
            // filled part covers 30% of the row, and the label reads "30% Answered Incorrectly"
            // unless choice 1 is the answer.
            this.resultBar1Grid.ColumnDefinitions[0].Width = new GridLength(this.quizQuestions[this.currentQuestion].Choice1Percent, GridUnitType.Star);
            this.resultBar1Grid.ColumnDefinitions[1].Width = new GridLength(100 - this.quizQuestions[this.currentQuestion].Choice1Percent, GridUnitType.Star);
            this.resultLabel2.Text = this.quizQuestions[this.currentQuestion].Choice2Percent.ToString() + "% Answered Incorrectly";
            this.resultBar2Grid.ColumnDefinitions[0].Width = new GridLength(this.quizQuestions[this.currentQuestion].Choice2Percent, GridUnitType.Star);
            this.resultBar2Grid.ColumnDefinitions[1].Width = new GridLength(100 - this.quizQuestions[this.currentQuestion].Choice2Percent, GridUnitType.Star);
            this.resultLabel3.Text = this.quizQuestions[this.currentQuestion].Choice3Percent.ToString() + "% Answered Incorrectly";
            this.resultBar3Grid.ColumnDefinitions[0].Width = new GridLength(this.quizQuestions[this.currentQuestion].Choice3Percent, GridUnitType.Star);
            this.resultBar3Grid.ColumnDefinitions[1].Width = new GridLength(100 - this.quizQuestions[this.currentQuestion].Choice3Percent, GridUnitType.Star);
            this.resultLabel4.Text = this.quizQuestions[this.currentQuestion].Choice4Percent.ToString() + "% Answered Incorrectly";
            this.resultBar4Grid.ColumnDefinitions[0].Width = new GridLength(this.quizQuestions[this.currentQuestion].Choice4Percent, GridUnitType.Star);
            this.resultBar4Grid.ColumnDefinitions[1].Width = new GridLength(100 - this.quizQuestions[this.currentQuestion].Choice4Percent, GridUnitType.Star);
            this.resultLabel5.Text = this.quizQuestions[this.currentQuestion].Choice5Percent.ToString() + "% Answered Incorrectly";
            this.resultBar5Grid.ColumnDefinitions[0].Width = new GridLength(this.quizQuestions[this.currentQuestion].Choice5Percent, GridUnitType.Star);
            this.resultBar5Grid.ColumnDefinitions[1].Width = new GridLength(100 - this.quizQuestions[this.currentQuestion].Choice5Percent, GridUnitType.Star);
            this.resultLabel6.Text = this.quizQuestions[this.currentQuestion].Choice6Percent.ToString() + "% Answered Incorrectly";
            this.resultBar6Grid.ColumnDefinitions[0].Width = new GridLength(this.quizQuestions[this.currentQuestion].Choice6Percent, GridUnitType.Star);
            this.resultBar6Grid.ColumnDefinitions[1].Width = new GridLength(100 - this.quizQuestions[this.currentQuestion].Choice6Percent, GridUnitType.Star);

            switch (this.quizQuestions[this.currentQuestion].Answer)
            {
                case 1:
                    this.resultLabel1.Text = this.quizQuestions[this.currentQuestion].Choice1Percent.ToString() + "% Answered Correctly";
                    this.resultCheck1.Source = "checkCircleWhite.svg";
                    this.resultLabel1.TextColor = this.resultBar1Frame.BackgroundColor = this.resultCheck1.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                    break;
                case 2:
                    this.resultLabel2.Text = this.quizQuestions[this.currentQuestion].Choice2Percent.ToString() + "% Answered Correctly";
                    this.resultCheck2.Source = "checkCircleWhite.svg";
                    this.resultLabel2.TextColor = this.resultBar2Frame.BackgroundColor = this.resultCheck2.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                    break;
                case 3:
                    this.resultLabel3.Text = this.quizQuestions[this.currentQuestion].Choice3Percent.ToString() + "% Answered Correctly";
                    this.resultCheck3.Source = "checkCircleWhite.svg";
                    this.resultLabel3.TextColor = this.resultBar3Frame.BackgroundColor = this.resultCheck3.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                    break;
                case 4:
                    this.resultLabel4.Text = this.quizQuestions[this.currentQuestion].Choice4Percent.ToString() + "% Answered Correctly";
                    this.resultCheck4.Source = "checkCircleWhite.svg";
                    this.resultLabel4.TextColor = this.resultBar4Frame.BackgroundColor = this.resultCheck4.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                    break;
                case 5:
                    this.resultLabel5.Text = this.quizQuestions[this.currentQuestion].Choice5Percent.ToString() + "% Answered Correctly";
                    this.resultCheck5.Source = "checkCircleWhite.svg";
                    this.resultLabel5.TextColor = this.resultBar5Frame.BackgroundColor = this.resultCheck5.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                    break;
                case 6:
                    this.resultLabel6.Text = this.quizQuestions[this.currentQuestion].Choice6Percent.ToString() + "% Answered Correctly";
                    this.resultCheck6.Source = "checkCircleWhite.svg";
                    this.resultLabel6.TextColor = this.resultBar6Frame.BackgroundColor = this.resultCheck6.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                    break;
            }

            // When quiz statistics are hidden, only the bars and percentage labels disappear; the
            // check and X icons stay visible.
            if (App.hideQuizData)
            {
                this.resultBar1Grid.IsVisible = false;
                this.resultLabel1.IsVisible = false;
                this.resultBar2Grid.IsVisible = false;
                this.resultLabel2.IsVisible = false;
                this.resultBar3Grid.IsVisible = false;
                this.resultLabel3.IsVisible = false;
                this.resultBar4Grid.IsVisible = false;
                this.resultLabel4.IsVisible = false;
                this.resultBar5Grid.IsVisible = false;
                this.resultLabel5.IsVisible = false;
                this.resultBar6Grid.IsVisible = false;
                this.resultLabel6.IsVisible = false;
            }

            // Continue replaces Skip only. On the last question the text stays Finish. Marked
            // answered before the sound setting is awaited, so a second tap meanwhile is ignored.
            if (!currentQuestionAnswered)
            {
                if (this.skipButton.Text == "Skip")
                {
                    this.skipButton.Text = "Continue";
                }
                currentQuestionAnswered = true;
            }

            // sound setup
            if (correct)
            {
                // The sound is loaded before the await on SecureStorage, so it is ready to play as
                // soon as the mute setting is known.
                this.answerSound.Load("correct_sound.mp3");
            }
            else
            {
                this.answerSound.Load("alert_tone.mp3");
            }

            string muteQuiz = await SecureStorage.GetAsync("muteQuiz");
            // A missing value or "0" lets the sound play; any other stored value mutes it.
            if (muteQuiz == null || muteQuiz == "0")
            {
                answerSound.Play();
            }

            // Title and content start empty and are filled in by the branch below; the explanation
            // image is attached only when the question has one.
            var popupItem = new PopupItem { title = "", content = "", image = "", buttons = new List<Button>() };
            if (question.ExplanationImg.Length > 0)
            {
                popupItem.image = question.ExplanationImg;
            }

            // The Close button closes the popup by messaging ClosePopups. For a correct answer its
            // background is replaced with primaryButtonColour.
            var popupButton = new Button { FontFamily = "Roboto-Medium", FontSize = 18, BackgroundColor = Color.FromHex("#E73835"), TextColor = Color.White, Text = "Close", CornerRadius = 0 };
            popupButton.Clicked += (s2, e2) =>
            {
                MessagingCenter.Send(tempPage, "ClosePopups");
            };

            var answerExplanation = question.Explanation;
            if (correct)
            {
                // Incremented here rather than at tap time; it is the count that correctPercent
                // uses at the end.
                correctAnswers++;

                popupItem.title = "Correct!";
                popupItem.content = answerExplanation.Length > 0 ? Utilities.ReplaceBRwithNewline(answerExplanation).Trim(Environment.NewLine.ToCharArray()) : "You answered correctly.";
                popupButton.BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"];
                popupItem.buttons.Add(popupButton);
            }
            else
            {
                // Looks up the text of the correct choice for the popup; it stays an empty string
                // if Answer is outside 1 to 6.
                string correctAnswer = "";
                switch (question.Answer)
                {
                    case 1:
                        correctAnswer = question.Choice1;
                        break;
                    case 2:
                        correctAnswer = question.Choice2;
                        break;
                    case 3:
                        correctAnswer = question.Choice3;
                        break;
                    case 4:
                        correctAnswer = question.Choice4;
                        break;
                    case 5:
                        correctAnswer = question.Choice5;
                        break;
                    case 6:
                        correctAnswer = question.Choice6;
                        break;
                }

                popupItem.title = "Incorrect";
                // Produces the line "The correct answer is.", then the choice text, then a blank
                // line and the cleaned explanation when one exists.
                popupItem.content = "The correct answer is.\r\n" + correctAnswer + (answerExplanation.Length > 0 ? "\r\n\r\n" + Utilities.ReplaceBRwithNewline(answerExplanation).Trim(Environment.NewLine.ToCharArray()) : "");
                popupItem.buttons.Add(popupButton);
            }

            // Stores the question ID, the chosen number and the outcome; these stored answers are
            // what the average on the results screen counts.
            Utilities.QuizAnswered(question.ID, currentAnswer, correct);

            // Hands the finished popup to the LaunchPopup subscriber for display.
            MessagingCenter.Send(tempPage, "LaunchPopup", popupItem);
        }
    }
}
