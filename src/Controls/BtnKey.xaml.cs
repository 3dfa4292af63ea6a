/*
 * A user control that shows a text label on its inner BtnK button and switches between the "Down"
 * and "Normal" visual states according to a boolean property. Each dependency property registers a
 * static change callback that forwards to a protected virtual instance method, so a subclass can
 * override how the control reacts.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AphroditePiano.Controls
{
    public partial class BtnKey : UserControl
    {

		#region StrDependencyProperty
		public string KeyStr
		{
			get { return (string)GetValue(KeyStrProperty); }
			set { SetValue(KeyStrProperty, value); }
		}

		/// <summary>
		/// The default is two spaces; the change callback only runs when the value changes, so BtnK
		/// keeps whatever content the XAML gives it until KeyStr is first set to something else.
		/// </summary>
		public static readonly DependencyProperty KeyStrProperty =
			DependencyProperty.Register("KeyStr", typeof(string), typeof(BtnKey), new PropertyMetadata("  ", OnKeyStrChanged));

		private static void OnKeyStrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as BtnKey).OnKeyStrChanged(e);
		}
		protected virtual void OnKeyStrChanged(DependencyPropertyChangedEventArgs e)
		{
			BtnK.Content = e.NewValue;
		}
		#endregion

		#region StateDependencyProperty
		public bool KeyStates
		{
			get { return (bool)GetValue(KeyStatesProperty); }
			set { SetValue(KeyStatesProperty, value); }
		}

		public static readonly DependencyProperty KeyStatesProperty =
			DependencyProperty.Register("KeyStates", typeof(bool), typeof(BtnKey), new PropertyMetadata(false,  OnKeyStatesChanged));

		/// <summary>
		/// The property is registered on BtnKey, so d is the control whose value changed.
		/// </summary>
		private static void OnKeyStatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as BtnKey).OnKeyStatesChanged(e);
		}

		protected virtual void OnKeyStatesChanged(DependencyPropertyChangedEventArgs e)
		{
			// True plays the "Down" state and false returns to "Normal", both with animated
			// transitions.
			if ((bool)e.NewValue)
			{
				VisualStateManager.GoToState(this, "Down", true);
			}
			else
			{
				VisualStateManager.GoToState(this, "Normal", true);
			}
		}
		#endregion

		public BtnKey()
        {
            InitializeComponent();
        }
    }
}
