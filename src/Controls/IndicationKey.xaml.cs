/*
 * A text label that slides left and then removes itself. run starts a two-second linear tween of X
 * to -450; when that ends, hide starts a 0.2-second fade to zero opacity, and when the fade ends,
 * remove detaches the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using agTweener;

namespace AphroditePiano.Controls
{
	public partial class IndicationKey : UserControl
	{
		private TweenParameter runTP = new TweenParameter();
		private TweenParameter hideTp = new TweenParameter();
		public IndicationKey()
		{
			// Required to initialize variables
			InitializeComponent();
			runTP.time = 2;
			runTP.X = -450;
			runTP.transition = TransitionType.linear;

			hideTp.time = .2;
			hideTp.Opacity = 0;
			hideTp.transition = TransitionType.linear;
		}
		public void setTxt(string txt)
		{
			xTxt.Text = txt;
		}
		public void run()
		{
			Tweener.addTween(this, runTP, this.hide);
			
		}
		private void hide(params object[] args)
		{
			Tweener.addTween(this, hideTp, this.remove);
		}
		/// <summary>
		/// Runs at the end of the fade, so the control must still be a child of a Grid at that
		/// point.
		/// </summary>
		private void remove(params object[] args)
		{
			(Parent as Grid).Children.Remove(this);
		}
	}
}
