// Stand-in for Silverlight's System.Windows core: dependency properties, the element tree with
// Loaded, DataContext and bindings, the application, visual states and the browser page.
// No rendering: it keeps the elements and their values.
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Windows.Threading;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public class RoutedEventArgs : EventArgs { }

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        internal RoutedPropertyChangedEventArgs(T newValue) { NewValue = newValue; }
        public T NewValue { get; }
    }

    public class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        internal ApplicationUnhandledExceptionEventArgs(Exception e) { ExceptionObject = e; }
        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class PropertyMetadata
    {
        internal object Default;
        internal PropertyChangedCallback Changed;

        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            Default = defaultValue;
            Changed = propertyChangedCallback;
        }
    }

    public class DependencyProperty
    {
        internal PropertyMetadata Metadata;

        /// <summary>
        /// The name, property type and owner type are ignored and only the metadata is kept, unlike
        /// Silverlight, which records them for the property.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty { Metadata = typeMetadata };
        }
    }

    public class DependencyPropertyChangedEventArgs
    {
        internal DependencyPropertyChangedEventArgs(object newValue) { NewValue = newValue; }
        public object NewValue { get; }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new();

        public object GetValue(DependencyProperty dp)
        {
            return values.TryGetValue(dp, out var value) ? value : dp.Metadata.Default;
        }

        /// <summary>
        /// Stores any value without checking it against the registered type, which Silverlight
        /// checks. The change callback receives only the new value, with no OldValue or Property.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            var old = GetValue(dp);
            values[dp] = value;
            if (!Equals(old, value)) dp.Metadata.Changed?.Invoke(this, new DependencyPropertyChangedEventArgs(value));
        }
    }

    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    public class UIElement : DependencyObject
    {
        public double Opacity { get; set; } = 1;
        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }
        public event KeyEventHandler KeyDown, KeyUp;
        public event MouseButtonEventHandler MouseLeftButtonUp;

        internal void RaiseKey(Key key, bool down) => (down ? KeyDown : KeyUp)?.Invoke(this, new KeyEventArgs { Key = key });
        internal void RaiseMouseUp() => MouseLeftButtonUp?.Invoke(this, new MouseButtonEventArgs());
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> names;
        internal readonly List<VisualStateGroup> StateGroups = new();
        private object dataContext;
        private List<(DependencyProperty, string)> bindings;
        private INotifyPropertyChanged source;
        private bool loaded;

        public string Name { get; set; }
        public DependencyObject Parent { get; internal set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public event RoutedEventHandler Loaded;

        public object DataContext
        {
            // A null local value falls back to the parent's. In Silverlight, explicitly setting
            // DataContext to null stops the inherited value.
            get => dataContext ?? (Parent as FrameworkElement)?.DataContext;
            set { dataContext = value; Rebind(); }
        }

        /// <summary>
        /// Only the component that Xaml.Load filled answers here; any other element returns null.
        /// Silverlight searches the namescope that the element belongs to.
        /// </summary>
        public object FindName(string name) => names != null && names.TryGetValue(name, out var found) ? found : null;

        public void SetBinding(DependencyProperty dp, Binding binding)
        {
            (bindings ??= new()).Add((dp, binding.Path));
            Rebind();
        }

        internal virtual IEnumerable<UIElement> Kids => [];

        private void Rebind()
        {
            if (bindings != null)
            {
                if (source != null) source.PropertyChanged -= Update;
                source = DataContext as INotifyPropertyChanged;
                if (source != null) source.PropertyChanged += Update;
                Update(DataContext, null);
            }
            foreach (var kid in Kids.OfType<FrameworkElement>()) kid.Rebind();
        }

        private void Update(object from, PropertyChangedEventArgs e)
        {
            foreach (var (dp, path) in bindings)
                if (from != null && (e == null || e.PropertyName == path)) SetValue(dp, from.GetType().GetProperty(path).GetValue(from));
        }

        internal void Adopt(object kid)
        {
            if (kid is not FrameworkElement element) return;
            element.Parent = this;
            if (loaded) element.Load();
        }

        internal void Load()
        {
            if (loaded) return;
            loaded = true;
            Loaded?.Invoke(this, new RoutedEventArgs());
            foreach (var kid in Kids.OfType<FrameworkElement>().ToList()) kid.Load();
        }
    }

    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public event EventHandler<StartupEventArgs> Startup;
        /// <summary>
        /// Never raised in this stub. Silverlight raises Exit when the application shuts down.
        /// </summary>
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var path = resourceLocator.OriginalString;
            using var xaml = component.GetType().Assembly.GetManifestResourceStream(path[(path.IndexOf(";component/") + 11)..]);
            Xaml.Load(component, xaml);
        }

        internal void RaiseStartup() => Startup?.Invoke(this, new StartupEventArgs());

        internal bool Report(Exception e)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(e);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new();
        public Dispatcher Dispatcher { get; } = new();
    }

    [ContentProperty("States")]
    public class VisualStateGroup : DependencyObject
    {
        internal Action Undo;
        public string Name { get; set; }
        public List<VisualState> States { get; } = new();
        public VisualState CurrentState { get; internal set; }
    }

    [ContentProperty("Storyboard")]
    public class VisualState : DependencyObject
    {
        public string Name { get; set; }
        public Storyboard Storyboard { get; set; }
    }

    public static class VisualStateManager
    {
        public static IList GetVisualStateGroups(FrameworkElement obj) => obj.StateGroups;

        // Sets the final values of the state's storyboard, after undoing what the group's previous
        // state had set.
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            // useTransitions is ignored and nothing is animated. Each TargetProperty is read as a
            // plain property name, not as a property path.
            foreach (var group in ((control as ContentControl)?.Content as FrameworkElement)?.StateGroups ?? [])
            {
                var state = group.States.FirstOrDefault(s => s.Name == stateName);
                if (state == null) continue;
                group.Undo?.Invoke();
                group.Undo = null;
                foreach (var animation in state.Storyboard?.Children ?? [])
                {
                    var target = control.FindName(animation.TargetName);
                    var property = target.GetType().GetProperty(animation.TargetProperty);
                    var old = property.GetValue(target);
                    group.Undo += () => property.SetValue(target, old);
                    property.SetValue(target, animation.Final);
                }
                group.CurrentState = state;
                return true;
            }
            return false;
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlDocument Document { get; } = new();
        public static HtmlWindow Window { get; } = new();
    }

    public class HtmlDocument
    {
        public Uri DocumentUri { get; internal set; }
    }

    public class HtmlWindow
    {
        // The browser's script engine is not here: the script goes to the console (stderr).
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}

namespace System.Windows.Data
{
    public class Binding
    {
        public Binding(string path) { Path = path; }
        public string Path { get; set; }
    }
}

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

namespace System.Windows.Input
{
    /// <summary>
    /// Holds only the letters, starting with A = 0, where Silverlight's Key has many more members
    /// and A is 30. The example's cast of a letter's offset from 'A' to Key relies on this stub's
    /// numbering.
    /// </summary>
    public enum Key { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; internal set; }
    }

    public class MouseButtonEventArgs : RoutedEventArgs { }
}

namespace System.Windows.Ink
{
    public class Stroke { }
}

namespace System.Windows.Printing
{
    public class PrintDocument { }
}
