// Replacement for the agTweener tween library: only what the app calls. Tweens linearly, in real
// time, on a DispatcherTimer; only the values set in the TweenParameter are tweened.
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace agTweener
{
    public delegate void TweenCallback(params object[] args);

    public enum TransitionType { linear }

    public class TweenParameter
    {
        public double time { get; set; }
        public double? X { get; set; }
        public double? Opacity { get; set; }
        public TransitionType transition { get; set; }
    }

    public static class Tweener
    {
        public static void addTween(UIElement target, TweenParameter parameter, TweenCallback callback)
        {
            var transform = target.RenderTransform as TranslateTransform ?? new TranslateTransform();
            target.RenderTransform = transform;
            double x = transform.X, opacity = target.Opacity;
            var start = DateTime.UtcNow;
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(20) };
            timer.Tick += (s, e) =>
            {
                var done = Math.Min(1, (DateTime.UtcNow - start).TotalSeconds / parameter.time);
                if (parameter.X != null) transform.X = x + (parameter.X.Value - x) * done;
                if (parameter.Opacity != null) target.Opacity = opacity + (parameter.Opacity.Value - opacity) * done;
                if (done < 1) return;
                timer.Stop();
                callback?.Invoke();
            };
            timer.Start();
        }
    }
}
