// Stand-in for the phone's start: what the platform code does before it creates App, and the
// main thread's queue. Program.Main and the tests both start the app through it.
using System;
using System.Collections.Generic;
using System.Threading;
using DORROVO;
using DORROVO.PlatformServices;
using Xamarin.Forms;

namespace PhoneHost
{
    public static class Phone
    {
        public static MainThread MainThread { get; private set; }

        /// <summary>
        /// Starts the app as a new process would: an empty main-thread queue, the platform services
        /// and a new connection to the store.
        /// </summary>
        public static App Start()
        {
            MainThread = new MainThread();
            SynchronizationContext.SetSynchronizationContext(MainThread);
            Device.PlatformServices = new AndroidPlatformServices();
            DependencyService.Register<IAddOnManager, AddOnManager>();
            return new App();
        }
    }

    /// <summary>
    /// The main thread's queue: BeginInvokeOnMainThread and the continuations of awaits on the main
    /// thread wait here until the host runs them.
    /// </summary>
    public class MainThread : SynchronizationContext
    {
        private readonly Queue<Action> _queue = new Queue<Action>();

        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Enqueue(() => d(state));
        }

        public void Run()
        {
            while (_queue.Count > 0)
                _queue.Dequeue()();
        }
    }
}
