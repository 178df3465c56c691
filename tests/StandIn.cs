using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Tobii.Research;
using Xunit;

// The stand-in device is one per process: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the stand-in device through its settings.
    /// </summary>
    internal static class StandIn
    {
        /// <summary>
        /// The script the device plays from the next stream start on.
        /// </summary>
        internal static void Script(params string[] lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            Environment.SetEnvironmentVariable("EYETRACKER_STANDIN_SCRIPT", path);
        }

        internal static IEyeTracker Tracker() => EyeTrackingOperations.FindAllEyeTrackers().Single();
    }

    /// <summary>
    /// Collects what an event hands its handlers, to be taken in order.
    /// </summary>
    internal sealed class Received<T>
    {
        private readonly BlockingCollection<T> items = new BlockingCollection<T>();

        public void Handler(object sender, T e) => items.Add(e);

        public T Next()
        {
            Assert.True(items.TryTake(out T item, 5000), "no " + typeof(T).Name + " within 5 s");
            return item;
        }

        public bool Arrives(int milliseconds) => items.TryTake(out _, milliseconds);
    }
}
