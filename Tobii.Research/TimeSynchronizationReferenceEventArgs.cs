using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing an eye tracker time synchronization ready event.
    /// </summary>
    public class TimeSynchronizationReferenceEventArgs : EventArgs
    {
        /// <summary>
        /// Copies the three timestamps unchanged. The request and response stamps share the system
        /// clock and the middle one is on the device clock, e.g. request 1000 and response 1400
        /// span a 400 round trip.
        /// </summary>
        internal TimeSynchronizationReferenceEventArgs(TobiiProInterop.InteropTimeSyncData interopData)
        {
            SystemRequestTimeStamp = interopData.SystemRequestTimeStamp;
            DeviceTimeStamp = interopData.DeviceTimeStamp;
            SystemResponseTimeStamp = interopData.SystemResponseTimeStamp;
        }

        /// <summary>
        /// Gets system time stamp when the time synchronization request was sent.
        /// </summary>
        public long SystemRequestTimeStamp { get;  }

        /// <summary>
        /// Gets the time stamp that the eye tracker assigned for the time synchronization request.
        /// </summary>
        public long DeviceTimeStamp { get;  }

        /// <summary>
        /// Gets system time stamp when the time synchronization request was returned.
        /// </summary>
        public long SystemResponseTimeStamp { get;  }
    }
}
