// The host's part: starts the app on the page folder (the argument, default "web"), runs the
// dispatcher and turns each letter typed on stdin into KeyDown then KeyUp, until stdin ends.
using System.Windows;
using System.Windows.Input;

var page = new Uri(Path.GetFullPath(args.Length > 0 ? args[0] : "web") + "/");
Host.Start(new AphroditePiano.App(), page);
var typing = Task.Run(() =>
{
    for (int c; (c = Console.Read()) >= 0;)
    {
        var key = (Key)(char.ToUpperInvariant((char)c) - 'A');
        if (key >= Key.A && key <= Key.Z) Deployment.Current.Dispatcher.BeginInvoke(() => { Host.KeyDown(key); Host.KeyUp(key); });
    }
});
Host.Run(TimeSpan.FromSeconds(0.5));
while (!typing.IsCompleted) Host.Run(TimeSpan.FromSeconds(0.1));
Host.Run(TimeSpan.FromSeconds(0.1));
