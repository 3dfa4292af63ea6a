// Stand-in for Silverlight's System.Windows.Controls (with the DataGrid of System.Windows.Controls.Data):
// the controls the app and its XAML use, keeping their values; no rendering, no audio.
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs { }

    public class Control : FrameworkElement { }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get => content;
            set { content = value; Adopt(value); }
        }

        internal override IEnumerable<UIElement> Kids => content is UIElement kid ? [kid] : [];
    }

    public class UserControl : ContentControl { }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class ScrollViewer : ContentControl
    {
        public double VerticalOffset { get; private set; }

        /// <summary>
        /// The offset is stored as given, without being limited to the scrollable range as
        /// Silverlight's ScrollViewer limits it.
        /// </summary>
        public void ScrollToVerticalOffset(double offset) => VerticalOffset = offset;
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner) { this.owner = owner; }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            owner.Adopt(item);
        }

        protected override void RemoveItem(int index)
        {
            if (this[index] is FrameworkElement element) element.Parent = null;
            base.RemoveItem(index);
        }
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }

        public UIElementCollection Children { get; }

        internal override IEnumerable<UIElement> Kids => Children;
    }

    public class Grid : Panel { }

    public enum Orientation { Vertical, Horizontal }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public Media.Stretch Stretch { get; set; }
    }

    public class Slider : Control
    {
        private double value;

        public double Minimum { get; set; }
        public double Maximum { get; set; } = 1;
        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        public double Value
        {
            get => value;
            set
            {
                // Any value is stored as given, unlike Silverlight's RangeBase, which keeps Value
                // between Minimum and Maximum. The event carries only the new value, without
                // OldValue.
                if (this.value == value) return;
                this.value = value;
                ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<double>(value));
            }
        }
    }

    public class DataGrid : Control
    {
        private object selectedItem;

        public IEnumerable ItemsSource { get; set; }
        public event SelectionChangedEventHandler SelectionChanged;

        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                if (selectedItem == value) return;
                selectedItem = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }
    }

    public class MediaElement : FrameworkElement
    {
        public Uri Source { get; set; }
        public double Volume { get; set; } = 0.5;

        // No audio device here: the clip played is written to stdout.
        public void Play() => Console.WriteLine("play " + Source + " volume " + Volume.ToString(CultureInfo.InvariantCulture));
    }
}
