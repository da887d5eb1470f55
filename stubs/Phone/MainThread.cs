// Part of the phone stand-in: the app's main (UI) thread. Whatever is posted to it runs there in
// order, and async code that starts there comes back to it, as on the device.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;

namespace Phone
{
    sealed class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue = new();
        readonly Thread thread;

        public event Action<Exception> Crashed;

        public MainThread(CultureInfo culture)
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main", CurrentCulture = culture, CurrentUICulture = culture };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in queue.GetConsumingEnumerable())
            {
                try
                {
                    callback(state);
                }
                catch (Exception e)
                {
                    Crashed?.Invoke(e);
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            try
            {
                queue.Add((d, state));
            }
            catch (InvalidOperationException)
            {
                // The app has stopped: nothing more runs.
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            Exception error = null;
            using var done = new ManualResetEventSlim();
            Post(s =>
            {
                try { d(s); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            }, state);
            if (!done.Wait(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("the main thread did not answer");
            if (error != null)
                throw error;
        }

        public void Stop() => queue.CompleteAdding();
    }
}
