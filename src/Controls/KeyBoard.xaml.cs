/*
 * Once loaded, the keyboard binds to the shared SLKeyBoardModel instance, so its XAML bindings
 * read key states from that one object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AphroditePiano.Model;

namespace AphroditePiano.Controls
{
    public partial class KeyBoard : UserControl
    {
        public KeyBoard()
        {
            InitializeComponent();
			this.Loaded+=new RoutedEventHandler(KeyBoard_Loaded);
        }

		void KeyBoard_Loaded(object sender, RoutedEventArgs e)
		{
			this.DataContext = SLKeyBoardModel.Instance;
		}
    }
}
