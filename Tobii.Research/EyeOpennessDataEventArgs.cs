using System;
using Tobii.Research.TobiiProInterop;

namespace Tobii.Research
{
    /// <summary>
    /// Class that holds eye openness data from an eye tracker.
    /// </summary>
    public class EyeOpennessDataEventArgs : EventArgs
    {
        /// <summary>
        /// Internal so only the SDK's interop layer can build instances from a raw native sample;
        /// the fields are copied one to one with no validation or scaling.
        /// </summary>
        internal EyeOpennessDataEventArgs(InteropEyeOpennessData data)
        {
            LeftEyeValidity = data.LeftEyeValidity;
            RightEyeValidity = data.RightEyeValidity;
            // Only the interop field names carry "Openness"; the public properties drop it.
            LeftEyeValue = data.LeftEyeOpenness;
            RightEyeValue = data.RightEyeOpenness;
            // Both stamps are kept as given, so they come from different clocks and should not be
            // subtracted directly.
            this.DeviceTimeStamp = data.DeviceTimeStamp;
            this.SystemTimeStamp = data.SystemTimeStamp;
        }

		/// <summary>
		/// Initialize a new instance of the <see cref="EyeOpennessDataEventArgs"/> class.
		/// </summary>
        public EyeOpennessDataEventArgs(float leftEyeValue, float rightEyeValue, Validity leftEyeValidity, Validity rightEyeValidity, long deviceTimestamp, long systemTimestamp)
        {
            this.LeftEyeValidity = leftEyeValidity;
            this.RightEyeValidity = rightEyeValidity;
            this.LeftEyeValue = leftEyeValue;
            this.RightEyeValue = rightEyeValue;
            this.DeviceTimeStamp = deviceTimestamp;
            this.SystemTimeStamp = systemTimestamp;
        }

        /// <summary>
        /// Gets the validity of the left eye.
        /// </summary>
        /// <value>A <see cref="Validity"/> value telling if the value of the eye tracker can be trusted.</value>
        public Validity LeftEyeValidity { get; }

        /// <summary>
        /// Gets the validity of the right eye.
        /// </summary>
        /// <value>A <see cref="Validity"/> value telling if the value of the eye tracker can be trusted.</value>
        public Validity RightEyeValidity { get; }

        /// <summary>
        /// Gets the openness of the left eye.
        /// </summary>
        /// <value>The eye openness value of the left eye.</value>
        public float LeftEyeValue { get; }

        /// <summary>
        /// Gets the openness of the right eye.
        /// </summary>
        /// <value>The eye openness value of the right eye.</value>
        public float RightEyeValue { get; }

        /// <summary>
        /// Gets a timestamp that describes when on the eye tracker a measurement of gaze data was made, measured in microseconds.
        /// </summary>
        /// <value>Time stamp measured in microseconds.</value>
        public long DeviceTimeStamp { get; }

        /// <summary>
        /// Gets a timestamp that describes when on the local system a measurement of gaze data was received, measured in microseconds.
        /// </summary>
        /// <value>Time stamp measured in microseconds.</value>
        public long SystemTimeStamp { get; }
    }
}
