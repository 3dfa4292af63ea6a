/*
 * Shows a button labelled with KeyStr and switches the control between the "Normal" and "Down"
 * visual states as KeyStates changes. Each property's static change callback casts the sender to
 * PianoKey and forwards to an instance method, which updates the button content or the visual
 * state. In "Down", the overlay image's opacity goes to 1 at once; "Normal" has no storyboard, so
 * the overlay falls back to its XAML opacity of 0.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AphroditePiano
{
    public partial class PianoKey : UserControl
    {
        /// <summary>
        /// The metadata default matches the button's XAML content; the change callback does not run
        /// for the default value, so the XAML sets the initial label.
        /// </summary>
        public static readonly DependencyProperty KeyStrProperty =
                           System.Windows.DependencyProperty.Register(
                               "KeyStr", // name of the custom property
                               typeof(string), // type of the custom property
                               typeof(PianoKey), // type of the current class
                               new System.Windows.PropertyMetadata("  ", OnKeyStrChanged));

        public string KeyStr
        {
            set
            {
                this.SetValue(KeyStrProperty, value);
            }
            get
            {
                return (string)this.GetValue(KeyStrProperty);
            }
        }

        private static void OnKeyStrChanged(DependencyObject d,
                                           DependencyPropertyChangedEventArgs e)
        {
            // Call a non-static method:
            ((PianoKey)d).OnKeyStrChanged(e);
        }
        protected virtual void OnKeyStrChanged(DependencyPropertyChangedEventArgs e)
        {
            // The new value is passed to Content unchanged, so a null KeyStr leaves the button
            // blank.
            BtnK.Content = e.NewValue;
        }

        public static readonly DependencyProperty KeyStatesProperty =
                            System.Windows.DependencyProperty.Register(
                               "KeyStates", // name of the custom property
                               typeof(bool), // type of the custom property
                               typeof(PianoKey), // type of the current class
                               new System.Windows.PropertyMetadata(false, OnKeyStatesChanged));

        public bool KeyStates
        {
            set
            {
                this.SetValue(KeyStatesProperty, value);
            }
            get
            {
                return (bool)this.GetValue(KeyStatesProperty);
            }
        }

        private static void OnKeyStatesChanged(DependencyObject d,
                                           DependencyPropertyChangedEventArgs e)
        {
            // Call a non-static method:
            ((PianoKey)d).OnKeyStatesChanged(e);
        }
        protected virtual void OnKeyStatesChanged(DependencyPropertyChangedEventArgs e)
        {
            // true means the key is held, so the overlay is shown. The default is false and
            // callbacks run only on change, so a new key starts with the overlay hidden.
            if ((bool)e.NewValue)
            {
                VisualStateManager.GoToState(this, "Down", true);
            }
            else
            {
                VisualStateManager.GoToState(this, "Normal", true);
            }

        }


        public PianoKey()
        {
            InitializeComponent();
        }
    }
}
