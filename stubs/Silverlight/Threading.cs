// Stand-in for Silverlight's System.Windows.Threading: one single-threaded dispatcher that the host
// runs on its thread. It is that thread's SynchronizationContext, so async completions come back on it.
using System.Collections.Concurrent;

namespace System.Windows.Threading
{
    public class Dispatcher : SynchronizationContext
    {
        private readonly BlockingCollection<Action> work = new();
        internal readonly List<DispatcherTimer> Timers = new();

        /// <summary>
        /// Returns nothing, where Silverlight's BeginInvoke returns a DispatcherOperation. The
        /// action waits in the queue until Run takes it.
        /// </summary>
        public void BeginInvoke(Action a) => work.Add(a);

        public override void Post(SendOrPostCallback d, object state) => BeginInvoke(() => d(state));

        internal void Run(TimeSpan time)
        {
            SetSynchronizationContext(this);
            for (DateTime now, end = DateTime.UtcNow + time; (now = DateTime.UtcNow) < end;)
            {
                var timer = Timers.FirstOrDefault(t => t.Due <= now);
                if (timer != null)
                {
                    timer.Due = now + timer.Interval;
                    Do(timer.RaiseTick);
                }
                var wait = Timers.Select(t => t.Due).Append(end).Min() - DateTime.UtcNow;
                if (work.TryTake(out var a, wait > TimeSpan.Zero ? wait : TimeSpan.Zero)) Do(a);
            }
        }

        // Unhandled exceptions go to Application.UnhandledException; one left unhandled ends the run.
        private static void Do(Action a)
        {
            try { a(); }
            catch (Exception e) when (Application.Current?.Report(e) == true) { }
        }
    }

    public class DispatcherTimer
    {
        private TimeSpan interval;
        internal DateTime Due;

        public event EventHandler Tick;
        public bool IsEnabled => Timers.Contains(this);

        public TimeSpan Interval
        {
            get => interval;
            set { interval = value; Due = DateTime.UtcNow + value; }
        }

        public void Start()
        {
            Due = DateTime.UtcNow + interval;
            if (!IsEnabled) Timers.Add(this);
        }

        public void Stop() => Timers.Remove(this);

        internal void RaiseTick() => Tick?.Invoke(this, EventArgs.Empty);

        private static List<DispatcherTimer> Timers => Deployment.Current.Dispatcher.Timers;
    }
}
