// The host's side of the Silverlight stand-in, for the example and the tests: what the browser and
// the plug-in do around the app (start it on a page, run the dispatcher, pass on keys and clicks).
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;

namespace System.Windows
{
    public static class Host
    {
        public static void Start(Application app, Uri page)
        {
            SynchronizationContext.SetSynchronizationContext(Deployment.Current.Dispatcher);
            HtmlPage.Document.DocumentUri = page;
            app.RaiseStartup();
            ((FrameworkElement)app.RootVisual).Load();
        }

        public static void Run(TimeSpan time) => Deployment.Current.Dispatcher.Run(time);
        public static void KeyDown(Key key) => Application.Current.RootVisual.RaiseKey(key, true);
        public static void KeyUp(Key key) => Application.Current.RootVisual.RaiseKey(key, false);
        public static void Click(Button button) => button.RaiseClick();
        public static void MouseUp(UIElement element) => element.RaiseMouseUp();
    }
}
