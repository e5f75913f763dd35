// Stands in for the phone's display and touch screen (the Android renderers): the top popup, else
// the current page, is shown as lines of text, the things a user can act on numbered, and typed
// commands are turned into the taps, typing, picks and toggles a user makes on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using GalviZa.CustomRenderers;
using HtmlAgilityPack;
using Plugin.HybridWebView;
using Plugin.HybridWebView.Shared;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace PhoneHost
{
    /// <summary>
    /// Show clears both lists and walks the page again, so each call renumbers from 1, and the
    /// numbers Act takes hold only for the screen shown last: line [n] runs actions[n-1]. Unlike a
    /// touch screen, every visible view is listed at once, even one that would have to be scrolled
    /// into view, and a command reaches its view without focus, scrolling or anything covering it.
    /// </summary>
    sealed class Screen
    {
        readonly List<string> lines = new List<string>();
        readonly List<(string command, Action<string> action)> actions = new List<(string, Action<string>)>();

        /// <summary>
        /// Shows the page as text. Numbered lines can then be acted on with Act.
        /// </summary>
        public string Show(Page page)
        {
            lines.Clear();
            actions.Clear();
            lines.Add("== " + (string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title) + " ==");
            Walk(page, false);
            if (page is PopupPage popup)
            {
                Add("(tap outside the popup)", "tap", _ => popup.SendBackgroundClick());
            }
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Acts on numbered line n with the command that fits it: tap (a switch too), type, pick
        /// or toggle.
        /// </summary>
        public void Act(string command, int n, string value)
        {
            if (n < 1 || n > actions.Count)
            {
                throw new ArgumentException("there is no [" + n + "] on the screen");
            }
            var target = actions[n - 1];
            if (target.command != command && !(command == "tap" && target.command == "toggle"))
            {
                throw new ArgumentException("[" + n + "] takes " + target.command + ", not " + command);
            }
            target.action(value);
        }

        void Text(string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                lines.Add("     " + text.Trim());
            }
        }

        void Add(string text, string command, Action<string> action)
        {
            actions.Add((command, action));
            lines.Add(("[" + actions.Count + "]").PadRight(5) + text);
        }

        /// <summary>
        /// Inside a tappable view the labels are part of its line, so only what can be acted on
        /// is shown on its own.
        /// </summary>
        void Walk(Element element, bool inTappable)
        {
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
                if (!visual.IsVisible || visual.Opacity <= 0)
                {
                    return;
                }
            }
            switch (element)
            {
                case Label label:
                    if (Taps(label).Any())
                    {
                        AddIfEnabled(label, "tap: " + Describe(label), "tap", _ => Tap(label.GestureRecognizers, label));
                    }
                    else if (!inTappable)
                    {
                        Text(LabelText(label));
                    }
                    foreach (Span span in label.FormattedText?.Spans.Where(s => Taps(s).Any()) ?? Enumerable.Empty<Span>())
                    {
                        Add("link: " + span.Text, "tap", _ => Tap(span.GestureRecognizers, label));
                    }
                    return;
                case Button button:
                    // A button with a border is shown with a double one (a selected choice, say).
                    string edge = button.BorderWidth > 0 ? "[" : "";
                    AddIfEnabled(button, edge + "[ " + button.Text + " ]" + edge.Replace("[", "]"), "tap", _ => button.SendClicked());
                    return;
                case Entry entry:
                    AddIfEnabled(entry, "Entry: " + Typed(entry.Text, entry.IsPassword) + Placeholder(entry.Placeholder), "type", value =>
                    {
                        // Typing sets the whole text at once and always raises Completed, whereas
                        // on the phone Text changes with each key and an Entry raises Completed
                        // only when the user presses the return key.
                        entry.Text = value;
                        entry.SendCompleted();
                    });
                    return;
                case Editor editor:
                    AddIfEnabled(editor, "Editor: " + Typed(editor.Text, false) + Placeholder(editor.Placeholder), "type", value =>
                    {
                        editor.Text = value;
                        // Completed is raised straight after the text is set, whereas on the phone
                        // an Editor raises it only when the user finishes editing.
                        editor.SendCompleted();
                    });
                    return;
                case Switch toggle:
                    AddIfEnabled(toggle, "Switch: " + (toggle.IsToggled ? "on" : "off"), "toggle", _ => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case Picker picker:
                    string items = string.Join(", ", picker.Items.Select((item, i) => i + "=" + item));
                    AddIfEnabled(picker, "Picker " + picker.Title + ": " + (picker.SelectedItem ?? "(none)") + " [" + items + "]", "pick", value =>
                    {
                        if (!int.TryParse(value, out int index) || index < 0 || index >= picker.Items.Count)
                        {
                            throw new ArgumentException("pick takes an item's index, 0 to " + (picker.Items.Count - 1));
                        }
                        picker.SelectedIndex = index;
                    });
                    return;
                case Image image when !Taps(image).Any():
                    if (!inTappable && image.Source is FileImageSource)
                    {
                        Text(Describe(image));
                    }
                    return;
                case ProgressBar progress:
                    Text("Progress: " + Math.Round(progress.Progress * 100) + "%");
                    return;
                case ListView list:
                    ShowList(list);
                    return;
                case HybridWebViewControl web:
                    ShowWeb(web);
                    return;
                case HumanKitModel body:
                    Text("(3D body: " + body.Model + ")");
                    return;
                case PanCardView.CarouselView carousel:
                    // Every card the carousel has built is walked, with the selected one marked,
                    // whereas on the phone only the card in view is shown.
                    for (int i = 0; i < carousel.ItemViews.Count; i++)
                    {
                        Text("-- card " + (i + 1) + " of " + carousel.ItemsCount + (i == carousel.SelectedIndex ? " (shown)" : "") + " --");
                        Walk(carousel.ItemViews[i], false);
                    }
                    return;
            }
            if (element is View view && Taps(view).Any())
            {
                AddIfEnabled(view, "tap: " + Describe(view), "tap", _ => Tap(view.GestureRecognizers, view));
                inTappable = true;
            }
            foreach (Element child in Children(element))
            {
                Walk(child, inTappable);
            }
        }

        void AddIfEnabled(VisualElement element, string text, string command, Action<string> action)
        {
            // A view set InputTransparent is listed as disabled and takes no command, whereas on
            // the phone its touches pass through to what lies beneath it.
            if (element.IsEnabled && !element.InputTransparent)
            {
                Add(text, command, action);
            }
            else
            {
                Text(text + " (disabled)");
            }
        }

        static IEnumerable<TapGestureRecognizer> Taps(GestureElement element) => element.GestureRecognizers.OfType<TapGestureRecognizer>();

        static IEnumerable<TapGestureRecognizer> Taps(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>();

        static void Tap(IEnumerable<IGestureRecognizer> recognizers, View sender)
        {
            // Every tap recognizer fires once, whatever its NumberOfTapsRequired, whereas on the
            // phone a recognizer that needs two taps fires only on a double tap.
            foreach (TapGestureRecognizer tap in recognizers.OfType<TapGestureRecognizer>().ToList())
            {
                tap.SendTapped(sender);
            }
        }

        /// <summary>
        /// The logical children in reading order: a grid's by row, then column.
        /// </summary>
        static IEnumerable<Element> Children(Element element)
        {
            IEnumerable<Element> children = ((IElementController)element).LogicalChildren;
            if (element is Grid)
            {
                children = children.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn);
            }
            return children.ToList();
        }

        /// <summary>
        /// What a tappable view shows: its labels' text, else its images' names.
        /// </summary>
        static string Describe(Element element)
        {
            var texts = new List<string>();
            var images = new List<string>();
            Collect(element, texts, images);
            return texts.Count > 0 ? string.Join(" | ", texts) : "<" + (images.Count > 0 ? string.Join(", ", images) : element.GetType().Name) + ">";
        }

        static void Collect(Element element, List<string> texts, List<string> images)
        {
            if (element is VisualElement visual && (!visual.IsVisible || visual.Opacity <= 0))
            {
                return;
            }
            if (element is Label label && !string.IsNullOrWhiteSpace(LabelText(label)))
            {
                texts.Add(LabelText(label).Trim());
            }
            if (element is Image image && image.Source is FileImageSource file)
            {
                images.Add(Path.GetFileNameWithoutExtension(file.File));
            }
            foreach (Element child in Children(element))
            {
                Collect(child, texts, images);
            }
        }

        static string LabelText(Label label)
        {
            string text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
            return label.TextType == TextType.Html ? HtmlText(text) : text;
        }

        static string Typed(string text, bool password) => "\"" + (password ? new string('*', (text ?? "").Length) : text) + "\"";

        static string Placeholder(string placeholder) => string.IsNullOrEmpty(placeholder) ? "" : " (" + placeholder + ")";

        void ShowList(ListView list)
        {
            var cells = list.TemplatedItems;
            for (int i = 0; i < cells.Count; i++)
            {
                Cell cell = cells[i];
                int index = i;
                string text = cell is TextCell textCell ? textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " - " + textCell.Detail) : cell is ViewCell viewCell ? Describe(viewCell.View) : cell.ToString();
                Add("item: " + text, "tap", _ => list.NotifyRowTapped(index, cell));
            }
        }

        /// <summary>
        /// A web view shows its page's text. No script runs here, so the HTML that scripts were
        /// given (setArticleContent) is shown as the page would show it, and a call that passes
        /// several values (a summary's figures) is shown as it was made. Links can be tapped.
        /// </summary>
        void ShowWeb(HybridWebViewControl web)
        {
            string root = web.BaseUrl ?? "";
            string file = Path.Combine(root.StartsWith("file://") ? root.Substring(7) : root, web.Source ?? "");
            var pages = new List<string>();
            if (web.Source != null && File.Exists(file))
            {
                pages.Add(File.ReadAllText(file));
            }
            foreach (Match call in web.InjectedScripts.SelectMany(script => Regex.Matches(script, @"\w+\((?:'(?:[^'\\]|\\.)*'|[^()'])*\)")))
            {
                List<string> arguments = Regex.Matches(call.Value, @"'(?:[^'\\]|\\.)*'|-?\d[\d.]*").Select(m => m.Value.Trim('\'')).ToList();
                string html = arguments.Select(WebUtility.HtmlDecode).FirstOrDefault(a => a.Contains("<"));
                if (html != null)
                {
                    pages.Add(html);
                }
                else if (arguments.Count > 1)
                {
                    Text("(page script: " + call.Value + ")");
                }
            }
            foreach (string page in pages)
            {
                var document = new HtmlDocument();
                document.LoadHtml(page);
                Text(HtmlText(document));
                foreach (HtmlNode link in document.DocumentNode.Descendants("a").Where(a => a.GetAttributeValue("href", "") != ""))
                {
                    string href = WebUtility.HtmlDecode(link.GetAttributeValue("href", ""));
                    string uri = href.Contains(":") ? href : root + href;
                    string text = Squash(WebUtility.HtmlDecode(link.InnerText));
                    if (text.Length == 0)
                    {
                        text = link.Descendants("img").Select(i => i.GetAttributeValue("alt", "image")).FirstOrDefault() ?? "";
                    }
                    Add("link: " + text + " (" + href + ")", "tap", _ =>
                    {
                        if (HybridWebViewRenderer.Navigate(web, uri))
                        {
                            Console.WriteLine("(the web view opens " + uri + ")");
                        }
                    });
                }
            }
        }

        static string HtmlText(string html)
        {
            var document = new HtmlDocument();
            document.LoadHtml(html ?? "");
            return HtmlText(document);
        }

        /// <summary>
        /// The text of a page, a line for each block (heading, paragraph, row), without its
        /// scripts and styles.
        /// </summary>
        static string HtmlText(HtmlDocument document)
        {
            foreach (HtmlNode node in document.DocumentNode.Descendants().Where(n => n.Name == "script" || n.Name == "style" || n.Name == "head").ToList())
            {
                node.Remove();
            }
            foreach (HtmlNode node in document.DocumentNode.Descendants().Where(n => Regex.IsMatch(n.Name, "^(p|div|h[1-6]|li|tr|br|table|ul|ol)$")).ToList())
            {
                node.ParentNode.InsertBefore(document.CreateTextNode("\n"), node);
            }
            string text = WebUtility.HtmlDecode(document.DocumentNode.InnerText);
            return string.Join("\n     ", text.Split('\n').Select(Squash).Where(l => l.Length > 0));
        }

        static string Squash(string text) => Regex.Replace(text, @"\s+", " ").Trim();
    }
}
