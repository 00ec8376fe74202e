// Stand-in for Android's main thread and its message queue (android.os.Looper.getMainLooper()),
// which Xamarin.Forms on Android posts to (Device.BeginInvokeOnMainThread) and on which all app
// code and its async continuations run. Not an Android API by name: the device starts it and asks
// it whether the app has gone quiet (nothing queued, nothing running, no HTTP request in flight)
// before it prints the screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public sealed class MainLooper : SynchronizationContext
    {
        /// <summary>The running main thread (the latest one started).</summary>
        public static new MainLooper Current { get; private set; }

        readonly Queue<(SendOrPostCallback callback, object state)> queue = new Queue<(SendOrPostCallback, object)>();
        readonly object gate = new object();
        readonly Thread thread;
        bool running, quit;
        long lastBusy = Environment.TickCount64;

        /// <summary>Runs after each message, on the main thread (the platform's layout pass).</summary>
        public event Action AfterMessage;

        MainLooper()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
        }

        /// <summary>Starts a new main thread; a previous one stops taking messages.</summary>
        public static MainLooper Start()
        {
            HttpActivity.Listen();
            Current?.Quit();
            var looper = new MainLooper();
            Current = looper;
            looper.thread.Start();
            return looper;
        }

        public bool IsMainThread => Thread.CurrentThread == thread;

        public override SynchronizationContext CreateCopy() => this;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (gate)
            {
                if (quit)
                    return;
                queue.Enqueue((d, state));
                lastBusy = Environment.TickCount64;
                Monitor.PulseAll(gate);
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
                d(state);
            else
                Invoke(() => d(state));
        }

        public void Post(Action action) => Post(_ => action(), null);

        /// <summary>Runs the action on the main thread and waits for it; its exception is rethrown here.</summary>
        public void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

        public T Invoke<T>(Func<T> func)
        {
            if (IsMainThread)
                return func();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try { result = func(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                }, null);
                while (!done.Wait(100))
                {
                    if (quit)
                        throw new InvalidOperationException("The main thread has stopped.");
                }
            }
            if (error != null)
                throw new InvalidOperationException(error.Message, error);
            return result;
        }

        /// <summary>True when nothing has been queued, run or sent over HTTP for the given time.</summary>
        public bool IsIdleFor(TimeSpan quiet)
        {
            lock (gate)
            {
                if (queue.Count > 0 || running || HttpActivity.InFlight > 0)
                    return false;
                long since = Math.Max(lastBusy, HttpActivity.LastChange);
                return Environment.TickCount64 - since >= quiet.TotalMilliseconds;
            }
        }

        /// <summary>Waits until the main thread has been idle for <paramref name="quiet"/>; false after <paramref name="max"/>.</summary>
        public bool WaitIdle(TimeSpan quiet, TimeSpan max)
        {
            var watch = Stopwatch.StartNew();
            while (!IsIdleFor(quiet))
            {
                if (watch.Elapsed > max)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }

        public void Quit()
        {
            lock (gate)
            {
                quit = true;
                queue.Clear();
                Monitor.PulseAll(gate);
            }
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            // The phone's language: US English, whatever the locale of the machine it runs on.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            while (true)
            {
                (SendOrPostCallback callback, object state) message;
                lock (gate)
                {
                    while (queue.Count == 0 && !quit)
                        Monitor.Wait(gate);
                    if (quit)
                        return;
                    message = queue.Dequeue();
                    running = true;
                }
                try
                {
                    message.callback(message.state);
                    AfterMessage?.Invoke();
                }
                catch (Exception ex)
                {
                    Crash(ex);
                }
                finally
                {
                    lock (gate)
                    {
                        running = false;
                        lastBusy = Environment.TickCount64;
                    }
                }
            }
        }

        /// <summary>
        /// An exception no app code caught on the main thread: Android runs the process's
        /// unhandled-exception handlers and ends the app. Here the handlers run and the screen says
        /// the app crashed; the main thread goes on.
        /// </summary>
        static void Crash(Exception ex)
        {
            try
            {
                typeof(AppContext).GetMethod("OnUnhandledException", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    ?.Invoke(null, new object[] { ex });
            }
            catch { }
            StandIn.DeviceState.Show($"CRASH {ex.GetType().Name}: {ex.Message}");
            Console.Error.WriteLine(ex);
        }

        /// <summary>Counts the HTTP requests in flight in this process (System.Net.Http's diagnostic events).</summary>
        static class HttpActivity
        {
            static int inFlight;
            static bool listening;
            public static long LastChange;

            public static int InFlight => Volatile.Read(ref inFlight);

            public static void Listen()
            {
                if (listening)
                    return;
                listening = true;
                DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
                {
                    if (listener.Name == "HttpHandlerDiagnosticListener")
                        listener.Subscribe(new Observer<KeyValuePair<string, object>>(OnEvent), name => name.StartsWith("System.Net.Http.HttpRequestOut"));
                }));
            }

            static void OnEvent(KeyValuePair<string, object> e)
            {
                if (e.Key.EndsWith(".Start"))
                    Interlocked.Increment(ref inFlight);
                else if (e.Key.EndsWith(".Stop"))
                    Interlocked.Decrement(ref inFlight);
                Interlocked.Exchange(ref LastChange, Environment.TickCount64);
            }
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> next;
            public Observer(Action<T> next) => this.next = next;
            public void OnCompleted() { }
            public void OnError(Exception error) { }
            public void OnNext(T value) => next(value);
        }
    }
}
