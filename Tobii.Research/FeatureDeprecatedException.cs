using System;
using System.Runtime.Serialization;

namespace Tobii.Research
{
    /// <summary>
    /// The exception that is thrown when a feature is deprecated by Tobii and no longer available.
    /// </summary>
    [Serializable()]
    public class FeatureDeprecatedException : Exception
    {
            /// <summary>
            /// Create a new instance of FeatureDeprecatedException.
            /// </summary>
            public FeatureDeprecatedException() : base() { }
            /// <summary>
            /// Create a new instance of FeatureDeprecatedException.
            /// </summary>
            /// <param name="message">The error message that explains the reason for the exception.</param>
            public FeatureDeprecatedException(string message) : base(message) { }
            /// <summary>
            /// Create a new instance of FeatureDeprecatedException.
            /// </summary>
            /// <param name="message">The error message that explains the reason for the exception.</param>
            /// <param name="inner">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
            public FeatureDeprecatedException(string message, Exception inner) : base(message, inner) { }
            /// <summary>
            /// Initializes a new instance of FeatureDeprecatedException.
            /// </summary>
            /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
            /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
            protected FeatureDeprecatedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
