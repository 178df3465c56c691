using System;
using Tobii.Research.TobiiProInterop;

namespace Tobii.Research
{
    /// <summary>
    /// Class for holding Event Error event arguments.
    /// </summary>
    public class EventErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventErrorEventArgs"/> class.
        /// </summary>
        /// <param name="stream_error">The interop event to convert to an EventErrorEventArgs.</param>
        internal EventErrorEventArgs(InteropStreamErrorData stream_error)
        {
            // All fields are copied from the interop struct. No validation or mapping of error
            // codes happens here.
            ErrorType = stream_error.ErrorType;
            Source = stream_error.ErrorSource;
            Message = stream_error.Message;
            SystemTimeStamp = stream_error.SystemTimeStamp;
        }

        /// <summary>
        /// The type of the error.
        /// </summary>
        public EventErrorType ErrorType { get; }

        /// <summary>
        /// The source of the error.
        /// </summary>
        public EventErrorSource Source { get; }

        /// <summary>
        /// The message of the error.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// The computer's internal time when the event was issued, measured in microseconds elapsed since the computer was started.
        /// </summary>
        public long SystemTimeStamp { get; }
    }
}
