// Stand-in for Silverlight's System.Windows.Media and its Animation namespace: transforms and the
// storyboards of visual states, which VisualStateManager applies at their final values.
using System.Windows.Markup;

namespace System.Windows.Media
{
    public enum Stretch { None, Fill }

    public abstract class Transform : DependencyObject { }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public abstract class Timeline : DependencyObject
    {
        internal string TargetName, TargetProperty;
        internal virtual object Final => null;
    }

    [ContentProperty("Children")]
    public class Storyboard : Timeline
    {
        public List<Timeline> Children { get; } = new();

        public static void SetTargetName(Timeline element, string name) => element.TargetName = name;
        public static void SetTargetProperty(Timeline element, string path) => element.TargetProperty = path;
    }

    public class DoubleAnimation : Timeline
    {
        public double? To { get; set; }
        public object Duration { get; set; }
        internal override object Final => To;
    }

    [ContentProperty("KeyFrames")]
    public class ObjectAnimationUsingKeyFrames : Timeline
    {
        public List<DiscreteObjectKeyFrame> KeyFrames { get; } = new();
        /// <summary>
        /// The last key frame as listed is taken, and KeyTime is ignored. Silverlight orders key
        /// frames by KeyTime.
        /// </summary>
        internal override object Final => KeyFrames.Last().Value;
    }

    public class DiscreteObjectKeyFrame : DependencyObject
    {
        public object KeyTime { get; set; }
        public object Value { get; set; }
    }
}
