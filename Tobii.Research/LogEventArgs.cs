using System;

namespace Tobii.Research
{
    /// <summary>
    /// Class representing a log message sending event.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        /// <summary>
        /// Only library code creates these; all four values are stored as received without checks
        /// and cannot change afterwards.
        /// </summary>
        internal LogEventArgs(long systemTimeStamp, LogSource source, LogLevel level, String message)
        {
            SystemTimeStamp = systemTimeStamp;
            Source = source;
            Level = level;
            Message = message;
        }

        /// <summary>
        /// Gets the system timestamp.
        /// </summary>
        public long SystemTimeStamp
        {
            get;
        }

        /// <summary>
        /// Gets the log message source.
        /// </summary>
        public LogSource Source
        {
            get;
        }

        /// <summary>
        /// Gets the log message level.
        /// </summary>
        public LogLevel Level
        {
            get;
        }

        /// <summary>
        /// Gets the log message.
        /// </summary>
        public String Message
        {
            get;
        }
    }
}
