// Stands in for PanCardView's CarouselView and CoverFlowView: views that show their items one at a
// time, the selected one in the middle (a cover flow also shows the edges of the items beside it).
// Each makes a view for each item from ItemTemplate and keeps which item is selected.
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace PanCardView
{
    public class CarouselView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselView), null, propertyChanged: (b, o, n) => ((CarouselView)b).MakeItemViews());

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselView), null, propertyChanged: (b, o, n) => ((CarouselView)b).MakeItemViews());

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay);

        readonly List<object> items = new List<object>();
        readonly List<View> itemViews = new List<View>();

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public int ItemsCount => items.Count;

        /// <summary>
        /// The views made from ItemTemplate, one for each item, in the items' order.
        /// </summary>
        public IReadOnlyList<View> ItemViews => itemViews;

        void MakeItemViews()
        {
            foreach (View view in itemViews)
            {
                view.Parent = null;
            }
            items.Clear();
            itemViews.Clear();
            if (ItemsSource == null)
            {
                return;
            }
            foreach (object item in ItemsSource)
            {
                items.Add(item);
                if (ItemTemplate != null)
                {
                    View view = (View)ItemTemplate.CreateContent();
                    view.BindingContext = item;
                    view.Parent = this;
                    itemViews.Add(view);
                }
            }
        }
    }

    public class CoverFlowView : CarouselView
    {
        /// <summary>
        /// How far the items beside the selected one are shifted towards it.
        /// </summary>
        public double PositionShiftValue { get; set; }
    }
}
