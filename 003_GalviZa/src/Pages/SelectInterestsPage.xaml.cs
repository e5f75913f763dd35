using System.Collections.Generic;
using System.Linq;
using GalviZa.Objects;
using Xamarin.Forms;

namespace GalviZa.Pages
{
    /// <summary>
    /// Modal list of the subjects to pick interests from. Done sends the picked ones on
    /// "interestsSelected" and closes.
    /// </summary>
    public partial class SelectInterestsPage : ContentPage
    {
        List<string> selected = new List<string>();

        public SelectInterestsPage()
        {
            InitializeComponent();

            SetupInterests();

            doneButton.Clicked += async (s, e) =>
            {
                MessagingCenter.Send<Page, List<string>>(this, "interestsSelected", selected);
                await Navigation.PopModalAsync();
            };
        }

        /// <summary>
        /// The caller splits its ", "-joined text, so each item is trimmed and blanks are dropped.
        /// It may run before or after the subjects have loaded.
        /// </summary>
        public void SetInterests(List<string> interests)
        {
            selected = interests.Select(i => i.Trim()).Where(i => i.Length > 0).ToList();
            foreach (StackLayout row in interestsList.Children)
            {
                Switch toggle = (Switch)row.Children[1];
                toggle.IsToggled = selected.Contains(toggle.ClassId);
            }
        }

        private async void SetupInterests()
        {
            foreach (ContentItem subject in await App.Database.GetContentItemsByParent(0))
            {
                if (!App.ignorePosts.Contains(subject.ID))
                {
                    Switch toggle = new Switch { ClassId = subject.Title, IsToggled = selected.Contains(subject.Title) };
                    toggle.Toggled += (s, e) =>
                    {
                        selected.Remove(toggle.ClassId);
                        if (e.Value)
                        {
                            selected.Add(toggle.ClassId);
                        }
                    };

                    StackLayout row = new StackLayout { Orientation = StackOrientation.Horizontal };
                    row.Children.Add(new Label { Text = subject.Title, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center });
                    row.Children.Add(toggle);
                    interestsList.Children.Add(row);
                }
            }
        }
    }
}
