/*
 * Collects three quiz settings, namely question count, difficulty and familiarity, through three
 * pickers, then pushes a QuickQuizQuestions page with them and the subject IDs passed in. Each
 * setting row is tappable and focuses its picker. Focusing highlights the row, and unfocusing
 * turns it grey, with a check icon once a value is chosen or an arrow otherwise. Each picker
 * choice is mapped to a stored value, and focus then moves from count to difficulty to type.
 * Whichever selection handler finds all three values set enables the generate button, and
 * SetHeights applies safe-area padding at construction and whenever SafeAreaInsets changes.
 */
using System;
using System.Collections.Generic;
using GalviZa.Elements;
using GalviZa.Helpers;
using GalviZa.Objects;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Page = Xamarin.Forms.Page;

namespace GalviZa.Pages
{
    public partial class QuickQuizSelection : ContentPage
    {
        /// <summary>
        /// Latest width passed to OnSizeAllocated; starts at 0.
        /// </summary>
        double _width = 0;
        /// <summary>
        /// Subject IDs from the caller, forwarded unchanged to the quiz page.
        /// </summary>
        List<int> selectedSubjects;
        /// <summary>
        /// 0 means no count chosen yet, -1 stands for the "All" option, and any positive value is
        /// the number of questions.
        /// </summary>
        int questionCountToShow;
        /// <summary>
        /// Empty until a difficulty is picked, then one of "all", "easy", "average" or "hard";
        /// questionType likewise stays empty until it holds "all", "unanswered" or "incorrect".
        /// </summary>
        string questionDifficulty = "";
        string questionType = "";

        public QuickQuizSelection(List<int> selectedSubjectsReceived)
        {
            InitializeComponent();
            selectedSubjects = selectedSubjectsReceived;
            NavigationPage.SetHasNavigationBar(this, false);
            navBar.TitleText = "Question Selection";
            SetupInteractions();
            SetHeights();
        }

        private void SetupInteractions()
        {
            var questionsTap = new TapGestureRecognizer();
            // Tapping the row opens its picker by focusing it; difficulty and familiarity use the
            // same pattern.
            questionsTap.Tapped += (s, e) => {
                questionCountPicker.Focus();
            };
            questions.GestureRecognizers.Add(questionsTap);
            questionCountPicker.SelectedIndexChanged += async (s, e) =>
            {
                // SelectedIndex is -1 when nothing is selected, so no item is read in that case.
                if (questionCountPicker.SelectedIndex != -1)
                {

                    // "Custom" asks for the number in a prompt instead of reading it from the item
                    // text.
                    if (questionCountPicker.Items[questionCountPicker.SelectedIndex] == "Custom") {
                        // Seeded with a non-number so the loop always prompts at least once.
                        var input = "no";
                        // Repeats until the reply parses as an integer above 0; "abc", "0" or "-5"
                        // prompt again, while "12" ends the loop with 12.
                        while (!int.TryParse(input, out int convertedInt) || int.Parse(input) <= 0) {
                            input = await DisplayPromptAsync("How many questions?", "Please enter your custom amount of questions to show:");
                        }
                        questionCountToShow = int.Parse(input);
                        // The custom number is shown on its own, e.g. "12", while preset items get
                        // a "Questions: " prefix below.
                        questionsLabel.Text = input;
                        questionsLabel.TextColor = Color.White;
                        questions.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                    } else {
                        if(questionCountPicker.Items[questionCountPicker.SelectedIndex] == "All") {
                            // -1 is how "All" reaches QuickQuizQuestions, which keeps 0 free to
                            // mean unset.
                            questionCountToShow = -1;
                        } else {
                            // Any other item text is read as the count itself, e.g. "20" gives 20.
                            questionCountToShow = int.Parse(questionCountPicker.Items[questionCountPicker.SelectedIndex]);
                        }
                        questionsLabel.Text = "Questions: " + questionCountPicker.Items[questionCountPicker.SelectedIndex];
                        questionsLabel.TextColor = Color.White;
                        questions.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                    }
                    // Closes this picker and opens difficulty next, chaining the three choices in
                    // order.
                    questionCountPicker.Unfocus();
                    questionDifficultyPicker.Focus();
                    // Generation is enabled only when all three settings are set; the same check
                    // follows the difficulty and familiarity choices, so whichever choice comes
                    // last turns the button on.
                    if (questionType != "" && questionDifficulty != "" && questionCountToShow != 0)
                    {
                        generateQuiz.IsEnabled = true;
                    }
                }
            };

            questionCountPicker.Focused += (s, e) =>
            {
                // Highlights the row while its picker is open.
                questionsLabel.TextColor = Color.White;
                questions.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                questionsImage.Source = "arrowDownCircle.svg";
            };


            questionCountPicker.Unfocused += (s, e) =>
            {
                // On close, the row goes back to grey, and the label colour and icon show whether
                // a count is stored.
                if (questionCountToShow == 0)
                {
                    questionsLabel.TextColor = (Color)Application.Current.Resources["LightFontColour"];
                    questions.BackgroundColor = Color.FromHex("#f2f2f2");
                    questionsImage.Source = "arrowRightCircle.svg";

                }
                else
                {
                    questionsLabel.TextColor = (Color)Application.Current.Resources["primaryColour"];
                    questions.BackgroundColor = Color.FromHex("#f2f2f2");
                    questionsImage.Source = "checkCircle.svg";
                }
            };

            var difficultyTap = new TapGestureRecognizer();
            difficultyTap.Tapped += (s, e) => {
                questionDifficultyPicker.Focus();
            };
            difficulty.GestureRecognizers.Add(difficultyTap);
            questionDifficultyPicker.SelectedIndexChanged += (s, e) =>
            {
                if (questionDifficultyPicker.SelectedIndex != -1)
                {
                    // Maps display text to the value sent on; an item that matches no case leaves
                    // questionDifficulty as it was, while the label still updates.
                    switch (questionDifficultyPicker.Items[questionDifficultyPicker.SelectedIndex])
                    {
                        case "Any":
                            questionDifficulty = "all";
                            break;
                        case "Easy":
                            questionDifficulty = "easy";
                            break;
                        case "Average":
                            questionDifficulty = "average";
                            break;
                        case "Hard":
                            questionDifficulty = "hard";
                            break;
                    }
                    difficultyLabel.Text = "Difficulty: " + questionDifficultyPicker.Items[questionDifficultyPicker.SelectedIndex];
                    questionDifficultyPicker.Unfocus();
                    // Moves on to the familiarity picker.
                    questionTypePicker.Focus();
                    if (questionType != "" && questionDifficulty != "" && questionCountToShow != 0)
                    {
                        generateQuiz.IsEnabled = true;
                    }
                }
            };

            questionDifficultyPicker.Focused += (s, e) =>
            {
                difficultyLabel.TextColor = Color.White;
                difficulty.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                difficultyImage.Source = "arrowDownCircle.svg";
            };

            questionDifficultyPicker.Unfocused += (s, e) =>
            {
                // Same closing style as the count row, keyed on whether a difficulty is stored.
                if (questionDifficulty == "")
                {
                    difficultyLabel.TextColor = (Color)Application.Current.Resources["LightFontColour"];
                    difficulty.BackgroundColor = Color.FromHex("#f2f2f2");
                    difficultyImage.Source = "arrowRightCircle.svg";

                }
                else
                {
                    difficultyLabel.TextColor = (Color)Application.Current.Resources["primaryColour"];
                    difficulty.BackgroundColor = Color.FromHex("#f2f2f2");
                    difficultyImage.Source = "checkCircle.svg";
                }
            };

            var showMeTap = new TapGestureRecognizer();
            showMeTap.Tapped += (s, e) => {
                questionTypePicker.Focus();
            };
            showMe.GestureRecognizers.Add(showMeTap);
            questionTypePicker.SelectedIndexChanged += (s, e) =>
            {
                if (questionTypePicker.SelectedIndex != -1)
                {
                    // "All questions" maps to "all", and the other two items map to "unanswered"
                    // and "incorrect".
                    switch (questionTypePicker.Items[questionTypePicker.SelectedIndex])
                    {
                        case "All questions":
                            questionType = "all";
                            break;
                        case "Unanswered questions":
                            questionType = "unanswered";
                            break;
                        case "Incorrectly answered questions":
                            questionType = "incorrect";
                            break;
                    }
                    showMeLabel.Text = "Familiarity: " + questionTypePicker.Items[questionTypePicker.SelectedIndex];
                    // Last picker in the chain, so focus is not passed on.
                    questionTypePicker.Unfocus();
                    if (questionType != "" && questionDifficulty != "" && questionCountToShow != 0)
                    {
                        generateQuiz.IsEnabled = true;
                    }
                }
            };

            questionTypePicker.Focused += (s, e) =>
            {
                showMeLabel.TextColor = Color.White;
                showMe.BackgroundColor = (Color)Application.Current.Resources["primaryColour"];
                showMeImage.Source = "arrowDownCircle.svg";
            };

            questionTypePicker.Unfocused += (s, e) =>
            {
                if (questionType == "")
                {
                    showMeLabel.TextColor = (Color)Application.Current.Resources["LightFontColour"];
                    showMe.BackgroundColor = Color.FromHex("#f2f2f2");
                    showMeImage.Source = "arrowRightCircle.svg";

                }
                else
                {
                    showMeLabel.TextColor = (Color)Application.Current.Resources["primaryColour"];
                    showMe.BackgroundColor = Color.FromHex("#f2f2f2");
                    showMeImage.Source = "checkCircle.svg";
                }
            };
            // Passes the current selections, including -1 for "All", to the quiz page.
            generateQuiz.Clicked += async (s, e) => await Navigation.PushAsync(new QuickQuizQuestions(selectedSubjects, questionCountToShow, questionDifficulty, questionType));
        }


        private void SetHeights()
        {
            var topOffset = 25;
            var extraOffset = 10;
            Thickness safeInsets = this.On<iOS>().SafeAreaInsets();
            // A side with a nonzero inset gets the inset plus 10; left and right are 0 without an
            // inset, and the top falls back to 25; a top inset of 44 gives 54, and bottom padding
            // is always 0.
            Padding = new Thickness(safeInsets.Left == 0 ? 0 : safeInsets.Left + extraOffset, safeInsets.Top == 0 ? topOffset : safeInsets.Top + extraOffset, safeInsets.Right == 0 ? 0 : safeInsets.Right + extraOffset, 0);
            // Broadcasts the raw insets under "UpdateMenuDimensions" for any subscriber.
            MessagingCenter.Send<Page, Thickness>(this, "UpdateMenuDimensions", safeInsets);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Recomputes padding when the page's safe-area insets change.
            if (propertyName == "SafeAreaInsets")
            {
                SetHeights();
            }
        }
        protected override void OnSizeAllocated(double width, double height)
        {
                // Records a new width only when it differs, then lets the base class do its
                // layout.
                if(_width != width)
            {
                _width = width;
            }
            base.OnSizeAllocated(width, height);
        }
    }
}
