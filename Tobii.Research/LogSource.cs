namespace Tobii.Research {
	/// <summary>
	/// Enumeration of possible log sources.
	/// </summary>
	public enum LogSource {
		/// <summary>
		/// The log message comes from the stream engine.
		/// </summary>
		StreamEngine = 0,

		/// <summary>
		/// The log message comes from the SDK.
		/// </summary>
		SDK = 1
	}
}
