/*
 * Runs a multiple-choice quiz inside a Xamarin.Forms view: SetQuestions takes the list and starts
 * the run, SetupNextQuestion shows each question or the final results, and the tap handlers wired
 * once in the constructor record an answer and call AnswerSubmitted. AnswerSubmitted scores the
 * answer, plays a sound unless muted, logs it and sends a popup message whose Continue button
 * calls SetupNextQuestion again. The fields currentQuestion, currentAnswer, correctAnswers and
 * skippedQuestions are shared by all these steps, and other pages are reached only through
 * MessagingCenter messages.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.HybridWebView;
using GalviZa.Objects;
using GalviZa.Helpers;
using Plugin.SimpleAudioPlayer;

namespace GalviZa.Elements
{
    public partial class QuizView : ContentView
    {
        /// <summary>
        /// Used only in the text of the shared result, where it names the category quiz.
        /// </summary>
        private string subjectTitle;
        /// <summary>
        /// Running tallies for the results screen; both go back to zero in ResetQuiz.
        /// </summary>
        private int correctAnswers, skippedQuestions;
        /// <summary>
        /// Both start at -1, meaning nothing chosen and no question shown yet; SetupNextQuestion
        /// increments currentQuestion before use, so the first question is index 0, while
        /// currentAnswer holds the 1-based option number that is compared with QuizItem.Answer.
        /// </summary>
        private int currentAnswer = -1, currentQuestion = -1;
        /// <summary>
        /// Quick quizzes show the regenerate button, use a wider progress-bar margin and change the
        /// share text.
        /// </summary>
        private bool isQuickQuiz;
        /// <summary>
        /// One shared player; AnswerSubmitted loads a different file into it before each play.
        /// </summary>
        ISimpleAudioPlayer answerSound;

        private List<QuizItem> quizQuestions;

        public QuizView()
        {
            InitializeComponent();

            LoadSounds();

            SetupInteractions();
        }

        void LoadSounds()
        {
            answerSound = CrossSimpleAudioPlayer.Current;
        }

        /// <summary>
        /// Must be called before any question can show: quizQuestions is null until then and
        /// SetupNextQuestion indexes into it.
        /// </summary>
        public void SetQuestions(string title, List<QuizItem> questions, bool quickQuiz = false)
        {
            subjectTitle = title;
            isQuickQuiz = quickQuiz;

            // The button is only made visible here; a call with quickQuiz false leaves its
            // visibility as it was.
            if (quickQuiz) regenButton.IsVisible = true;

            ResetQuiz();

            quizQuestions = questions;
            SetupNextQuestion();
        }

        void ResetQuiz()
        {
            currentAnswer = -1;
            correctAnswers = 0;
            skippedQuestions = 0;
            currentQuestion = -1;
            // Options 3 to 6 are hidden here and by ResetQuestion, and are only shown again by
            // SetupNextQuestion when a question has text for them.
            option3.IsVisible = false;
            option4.IsVisible = false;
            option5.IsVisible = false;
            option6.IsVisible = false;
        }

        void ResetQuestion()
        {
            currentAnswer = -1;
            // Every choice returns to 16 so the font fitting in SetupNextQuestion starts from the
            // same size for each question.
            choice1.FontSize = choice2.FontSize = choice3.FontSize = choice4.FontSize = choice5.FontSize = choice6.FontSize = 16;
            option1.HasShadow = option2.HasShadow = option3.HasShadow = option4.HasShadow = option5.HasShadow = option6.HasShadow = false;
            check1.BackgroundColor = check2.BackgroundColor = check3.BackgroundColor = check4.BackgroundColor = check5.BackgroundColor = check6.BackgroundColor = Color.Transparent;
            option3.IsVisible = option4.IsVisible = option5.IsVisible = option6.IsVisible = false;
        }

        async void SetupNextQuestion()
        {
            currentQuestion++;
            if (currentQuestion >= quizQuestions.Count)
            {

                // Example: 7 correct out of 9 gives 100 / 9 * 7 = 77.78, shown as "78%";
                // Math.Round uses banker's rounding by default, so an exact 12.5 would show as
                // "12%".
                percentageScore.Text = Math.Round((100.0 / quizQuestions.Count) * correctAnswers, 0) + "%";
                skippedScore.Text = "Skipped " + skippedQuestions + "/" + quizQuestions.Count;
                // Try Again is hidden only after a perfect score.
                if (correctAnswers == quizQuestions.Count) tryAgain.IsVisible = false;
                else tryAgain.IsVisible = true;
                questionArea.IsVisible = false;
                resultsArea.IsVisible = true;
            }
            else
            {
                questionArea.IsVisible = true;
                resultsArea.IsVisible = false;
                // currentQuestion is zero-based, so 1 is added for display.
                questionCount.Text = "Question " + (currentQuestion + 1) + " of " + quizQuestions.Count;

                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                // Converts the width from pixels to device-independent units; for example 1080
                // pixels at density 3 is 360.
                double screenWidth = mainDisplayInfo.Width / mainDisplayInfo.Density;

                int marginSize = 100;
                if (isQuickQuiz) marginSize = 150;

                // The filled column grows by one equal step per question: with 360 wide, margin
                // 100 and 10 questions, each step is (360 - 100) / 10 = 26, so question 3 fills
                // 78.
                progressBar.ColumnDefinitions[0].Width = ((screenWidth - marginSize) / quizQuestions.Count) * (currentQuestion + 1);
                // Must run before the choices are filled, because it hides options 3 to 6 and only
                // the choices that have text are shown again below.
                ResetQuestion();
                QuizItem q = quizQuestions[currentQuestion];
                string docsDir = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                // The image file is read from the Documents folder under "wp-content/uploads";
                // when an image is shown the question text is held to 75 high, otherwise it gets
                // 175.
                if (q.Image.Length > 0)
                {
                    questionImgContainer.IsVisible = true;
                    questionImg.Margin = 10;
                    questionImg.Source = docsDir + "/wp-content/uploads/" + q.Image;
                    questionText.MaxHeight = 75;
                }
                else
                {
                    questionImg.Margin = 0;
                    questionImgContainer.IsVisible = false;
                    questionText.MaxHeight = 175;
                }
                // Line-break tags become newlines and any trailing newline characters are trimmed
                // so the label does not end in blank lines.
                questionText.Text = Utilities.ReplaceBRwithNewline(q.Question).TrimEnd(Environment.NewLine.ToCharArray());

                // Each choice's text is set while AutoSize is on; the FontSize each one ends up
                // with is then read back below.
                choice1.AutoSize = choice2.AutoSize = choice3.AutoSize = choice4.AutoSize = choice5.AutoSize = choice6.AutoSize = true;
                choice1.Text = q.Choice1;
                choice2.Text = q.Choice2;
                if (q.Choice3.Length > 0)
                {
                    option3.IsVisible = true;
                    choice3.Text = q.Choice3;
                }
                if (q.Choice4.Length > 0)
                {
                    option4.IsVisible = true;
                    choice4.Text = q.Choice4;
                }
                if (q.Choice5.Length > 0)
                {
                    option5.IsVisible = true;
                    choice5.Text = q.Choice5;
                }
                if (q.Choice6.Length > 0)
                {
                    option6.IsVisible = true;
                    choice6.Text = q.Choice6;
                }

                // Picks the smallest size among all six choices and applies it to every one with
                // AutoSize off, so the options share one font size.
                double fontSize = choice1.FontSize;
                if (choice2.FontSize < fontSize) fontSize = choice2.FontSize;
                if (choice3.FontSize < fontSize) fontSize = choice3.FontSize;
                if (choice4.FontSize < fontSize) fontSize = choice4.FontSize;
                if (choice5.FontSize < fontSize) fontSize = choice5.FontSize;
                if (choice6.FontSize < fontSize) fontSize = choice6.FontSize;

                choice1.AutoSize = choice2.AutoSize = choice3.AutoSize = choice4.AutoSize = choice5.AutoSize = choice6.AutoSize = false;

                choice1.FontSize = choice2.FontSize = choice3.FontSize = choice4.FontSize = choice5.FontSize = choice6.FontSize = fontSize;
            }
        }

        void SetupInteractions()
        {
            // A single recognizer shared by all six options clears every highlight; each option
            // also gets its own recognizer below that highlights it and submits.
            TapGestureRecognizer noAnswer = new TapGestureRecognizer();
            noAnswer.Tapped += (s, e) => {
                option1.HasShadow = option2.HasShadow = option3.HasShadow = option4.HasShadow = option5.HasShadow = option6.HasShadow = false;
                check1.BackgroundColor = check2.BackgroundColor = check3.BackgroundColor = check4.BackgroundColor = check5.BackgroundColor = check6.BackgroundColor = Color.Transparent;
            };
            option1.GestureRecognizers.Add(noAnswer);
            option2.GestureRecognizers.Add(noAnswer);
            option3.GestureRecognizers.Add(noAnswer);
            option4.GestureRecognizers.Add(noAnswer);
            option5.GestureRecognizers.Add(noAnswer);
            option6.GestureRecognizers.Add(noAnswer);

            TapGestureRecognizer answer1Tapped = new TapGestureRecognizer();
            answer1Tapped.Tapped += (s, e) => {
                currentAnswer = 1;
                option1.HasShadow = true;
                // The highlight colour comes from the application resource "primaryColour", which
                // must exist or the cast and lookup fail.
                check1.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                AnswerSubmitted();
            };
            option1.GestureRecognizers.Add(answer1Tapped);
            TapGestureRecognizer answer2Tapped = new TapGestureRecognizer();
            answer2Tapped.Tapped += (s, e) => {
                currentAnswer = 2;
                option2.HasShadow = true;
                check2.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                AnswerSubmitted();
            };
            option2.GestureRecognizers.Add(answer2Tapped);
            TapGestureRecognizer answer3Tapped = new TapGestureRecognizer();
            answer3Tapped.Tapped += (s, e) => {
                currentAnswer = 3;
                option3.HasShadow = true;
                check3.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                AnswerSubmitted();
            };
            option3.GestureRecognizers.Add(answer3Tapped);
            TapGestureRecognizer answer4Tapped = new TapGestureRecognizer();
            answer4Tapped.Tapped += (s, e) => {
                currentAnswer = 4;
                option4.HasShadow = true;
                check4.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                AnswerSubmitted();
            };
            option4.GestureRecognizers.Add(answer4Tapped);
            TapGestureRecognizer answer5Tapped = new TapGestureRecognizer();
            answer5Tapped.Tapped += (s, e) => {
                currentAnswer = 5;
                option5.HasShadow = true;
                check5.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                AnswerSubmitted();
            };
            option5.GestureRecognizers.Add(answer5Tapped);
            TapGestureRecognizer answer6Tapped = new TapGestureRecognizer();
            answer6Tapped.Tapped += (s, e) => {
                currentAnswer = 6;
                option6.HasShadow = true;
                check6.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                AnswerSubmitted();
            };
            option6.GestureRecognizers.Add(answer6Tapped);

            TapGestureRecognizer questionImagePressed = new TapGestureRecognizer();
            questionImagePressed.Tapped += (s, e) =>
            {
                // Passes the image's file path to whatever page handles "LaunchImagePopup"; the
                // cast holds because Source is set from a path string in SetupNextQuestion.
                MessagingCenter.Send(new Page(), "LaunchImagePopup", ((FileImageSource)questionImg.Source).File);
            };
            questionImg.GestureRecognizers.Add(questionImagePressed);

            skipButton.Clicked += (s, e) =>
            {
                // A skip counts only as skipped; it does not add to correctAnswers and records no
                // answer.
                skippedQuestions++;
                SetupNextQuestion();
            };

            retakeButton.Clicked += (s, e) =>
            {
                // ResetQuiz sets currentQuestion back to -1 so the next call starts again at the
                // first question of the same list.
                ResetQuiz();
                SetupNextQuestion();

                Utilities.LogEvent("retake_quiz");
            };

            shareButton.Clicked += (s, e) =>
            {
                ShareTextRequest request = new ShareTextRequest();
                request.Title = "";
                // Uses the same score formula as the results screen, so the shared percentage
                // matches the displayed one.
                request.Text = "I just scored " + Math.Round(100.0 / quizQuestions.Count * correctAnswers, 0) + "% in " + (isQuickQuiz ? "a custom quiz " : "the " + subjectTitle + " category quiz ")+" on the IxraNexAnatomy app, why dont you come join me?";
                Share.RequestAsync(request);

                Utilities.LogEvent("share_quiz_results");
            };

            regenButton.Clicked += (s, e) =>
            {
                // The quiz itself is not rebuilt here; a new list is expected to come back through
                // SetQuestions.
                MessagingCenter.Send(new Page(), "RegenerateQuiz");
                Utilities.LogEvent("regenerate_quiz");
            };
        }

        /// <summary>
        /// Runs on each option tap: decides correctness, gives audio feedback, builds the result
        /// popup and hands control back to SetupNextQuestion through its Continue button.
        /// </summary>
        async void AnswerSubmitted()
        {
            // One page object is used as the sender for both "LaunchPopup" and the later
            // "ClosePopups".
            Page tempPage = new Page();
            // Kept for after the await below: Skip may move on to the next question meanwhile,
            // and the popup and the stored answer are for this one.
            QuizItem question = quizQuestions[currentQuestion];
            // Compares the 1-based tapped option with the stored answer number.
            bool correct = (currentAnswer == quizQuestions[currentQuestion].Answer) ? true : false;
            if (correct)
            {
                answerSound.Load("correct_sound.mp3");
            }
            else
            {
                answerSound.Load("alert_tone.mp3");
            }

            // The sound plays when no "muteQuiz" value is stored or it is "0"; any other stored
            // value keeps the quiz silent.
            var muteQuiz = await SecureStorage.GetAsync("muteQuiz");
            if (muteQuiz == null || muteQuiz == "0")
            {
                answerSound.Play();
            }
            PopupItem popup = new PopupItem
            {
                title = "",
                content = "",
                buttons = new List<Button>()
            };

            Button continueButton = new Button
            {
                FontFamily = "Roboto-Medium",
                FontSize = 18,
                BackgroundColor = Color.FromHex("#E73835"),
                TextColor = Color.White,
                Text = "Continue",
                CornerRadius = 0                
            };
            // Closing the popup and advancing happen together, so the next question appears only
            // after the user continues.
            continueButton.Clicked += (s2, e2) =>
            {
                MessagingCenter.Send(tempPage, "ClosePopups");
                SetupNextQuestion();
            };
            string explanation = question.Explanation;
            if (correct)
            {
                // The correct tally grows when the answer is scored, before the popup is shown.
                correctAnswers++;
                popup.title = "Correct!";
                popup.content = (explanation.Length > 0) ? explanation : "You answered correctly.";
                continueButton.BackgroundColor = (Color)Application.Current.Resources["primaryButtonColour"];
                popup.buttons.Add(continueButton);
            }
            else
            {
                string correctAnswerText = "";
                // Turns the answer number into its choice text; a number outside 1 to 6 falls to
                // default and leaves the text empty.
                switch (question.Answer)
                {
                    case 1:
                        correctAnswerText = question.Choice1;
                        break;
                    case 2:
                        correctAnswerText = question.Choice2;
                        break;
                    case 3:
                        correctAnswerText = question.Choice3;
                        break;
                    case 4:
                        correctAnswerText = question.Choice4;
                        break;
                    case 5:
                        correctAnswerText = question.Choice5;
                        break;
                    case 6:
                        correctAnswerText = question.Choice6;
                        break;
                    default:
                        break;
                }
                popup.title = "Incorrect";
                // The explanation, when present, is appended after a blank line below the correct
                // choice.
                popup.content = "The correct answer is.\r\n" + correctAnswerText + ((explanation.Length > 0) ? "\r\n\r\n" + explanation : "");

                popup.buttons.Add(continueButton);
            }
            // Records the question ID, the chosen option and the result before the popup is sent.
            Utilities.QuizAnswered(question.ID, currentAnswer, correct);
            MessagingCenter.Send(tempPage, "LaunchPopup", popup);
        }
    }
}
