using Tobii.Research.TobiiProInterop;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

#if NETSTANDARD
using System.Collections;
using System.Collections.Generic;
#else
using System.Collections.Generic;
#endif

namespace Tobii.Research
{
    /// <summary>
    /// Static class containing eye tracker operations.
    /// </summary>
    public static class EyeTrackingOperations
    {
        static TobiiProInterop.IEyeTrackerInterop eyeTrackerInterop = null;

        static int numberOfLogDataSubscribers = 0;
        static object logReceivedLock = new object();
        static readonly TobiiProLogCallback logCallback = new TobiiProLogCallback(LogCallback);

        /// <summary>
        /// Event raised when a log message is sent.
        /// </summary>
        public static event EventHandler<LogEventArgs> LogReceived
        {
            add
            {
                lock (logReceivedLock)
                {
                    LogReceivedInternal += value;

                    if (numberOfLogDataSubscribers++ == 0)
                    {
                        Interop.SubscribeToLogs(logCallback);
                    }
                }
            }
            remove
            {
                lock (logReceivedLock)
                {
                    // Only a handler that was subscribed counts down, so removing one twice or one
                    // never added leaves the count as it is.
                    EventHandler<LogEventArgs> before = LogReceivedInternal;
                    LogReceivedInternal -= value;

                    if (LogReceivedInternal != before && --numberOfLogDataSubscribers == 0)
                    {
                        Interop.UnsubscribeFromLogs();
                    }
                }
            }
        }

        static event EventHandler<LogEventArgs> LogReceivedInternal;

        /// <summary>
        /// Gets the major, minor build and revision number of the SDK.
        /// </summary>
        public static System.Version SdkVersion
        {
            get
            {
                return Interop.GetSdkVersion();
            }
        }

        internal static TobiiProInterop.IEyeTrackerInterop Interop
        {
            get
            {
                if (eyeTrackerInterop == null)
                {
                    eyeTrackerInterop = new TobiiProInterop.EyeTrackerInterop();
                }

                return eyeTrackerInterop;
            }
            set
            {
                eyeTrackerInterop = value;
            }
        }

        /// <summary>
        /// Terminates all eye tracking operations.
        /// </summary>
        public static void Terminate()
        {
            Interop.Terminate();
        }

        /// <summary>
        /// Gets an eye tracker device from its URI string.
        /// </summary>
        /// <param name="address">The URI string.</param>
        /// <returns>An IEyeTracker instance or null if no eye tracker was found.</returns>
        public static IEyeTracker GetEyeTracker(System.Uri address)
        {
            var interopEyeTrackerData = Interop.Get(address);

            if (interopEyeTrackerData == null)
            {
                return null;
            }
            else
            {
                return new EyeTracker(interopEyeTrackerData);
            }
        }

        /// <summary>
        /// Gets an eye tracker device from its URI string.
        /// </summary>
        /// <param name="address">The URI string.</param>
        /// <returns>An IEyeTracker instance or null if no eye tracker was found.</returns>
        public static IEyeTracker GetEyeTracker(string address)
        {
            return GetEyeTracker(new System.Uri(address));
        }

        /// <summary>
        /// Finds all available eye tracker devices.
        /// </summary>
        /// <returns>A collection of EyeTracker objects.</returns>
        public static EyeTrackerCollection FindAllEyeTrackers()
        {
            return CreateListOfEyeTrackerDevices(Interop.FindAllEyeTrackers());
        }

        /// <summary>
        /// Finds all available eye tracker devices asynchronously.
        /// </summary>
        /// <returns> a task containing a collection of EyeTracker objects </returns>
        public static Task<EyeTrackerCollection> FindAllEyeTrackersAsync()
        {
            return Task.Run(new System.Func<EyeTrackerCollection>(EyeTrackingOperations.FindAllEyeTrackers));
        }

        /// <summary>
        /// Get the current system timestamp used by Tobii Pro SDK.
        /// </summary>
        public static long GetSystemTimeStamp()
        {
            return Interop.GetSystemTimeStamp();
        }

        private static EyeTrackerCollection CreateListOfEyeTrackerDevices(System.Collections.Generic.ICollection<InteropEyeTrackerData> eyeTrackerDiscoveryResults)
        {
            var eyeTrackers = new System.Collections.Generic.List<IEyeTracker>();

            foreach (var discoveryResult in eyeTrackerDiscoveryResults)
            {
                EyeTracker eyeTracker = new EyeTracker(discoveryResult);
                eyeTrackers.Add(eyeTracker);
            }

            return new EyeTrackerCollection(eyeTrackers);
        }

        private static void LogCallback(
                        long systemTimeStamp,
                        LogSource logSource,
                        LogLevel logLevel,
                        [MarshalAs(UnmanagedType.LPStr)] string message)
        {
            try
            {
                var eventHandler = LogReceivedInternal;
                eventHandler?.Invoke(null, new LogEventArgs(systemTimeStamp, logSource, logLevel, message));
            }
            catch (Exception)
            {
                // Not allowed to throw in an interop callback.
            }
        }
    }
}
