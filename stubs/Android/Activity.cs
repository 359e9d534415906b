// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity and for Android's start of
// the app: the launcher finds the MainLauncher activity, creates it and shows its application on the
// console screen. Android's main thread is a loop that runs what is posted to it.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using global::Android.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        public int TabLayoutResource { get; set; }

        public int ToolbarResource { get; set; }

        internal Application Application { get; private set; }

        protected void LoadApplication(Application application) => Application = application;

        internal void Create() => OnCreate(null);
    }

    public static class Launcher
    {
        public static void Main()
        {
            var screen = Launch();
            Console.WriteLine(screen.Render());
            screen.Run(Console.In);
        }

        public static Screen Launch()
        {
            var loop = new MainLoop();
            var type = typeof(Launcher).Assembly.GetTypes()
                .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (FormsAppCompatActivity)Activator.CreateInstance(type);
            activity.Create();
            var screen = new Screen(activity.Application, loop);
            loop.RunUntilIdle();
            return screen;
        }
    }

    // The main thread: runs what is posted to it, and knows how many async void handlers are
    // still under way, so the screen can wait until the page has stopped changing. After each step
    // the screen's page on view is shown, as Android shows a page once it is pushed.
    public sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread = Thread.CurrentThread;
        int running;

        internal static MainLoop Instance { get; private set; }

        public MainLoop()
        {
            Instance = this;
            SetSynchronizationContext(this);
        }

        internal bool IsInvokeRequired => Thread.CurrentThread != thread;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void OperationStarted() => Interlocked.Increment(ref running);

        public override void OperationCompleted() => Interlocked.Decrement(ref running);

        internal void RunUntilIdle(Action shown = null)
        {
            while (queue.TryTake(out var action, Volatile.Read(ref running) > 0 ? 50 : 0) || Volatile.Read(ref running) > 0)
            {
                action?.Invoke();
                shown?.Invoke();
            }
        }
    }
}
