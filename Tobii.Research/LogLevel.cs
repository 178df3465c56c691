namespace Tobii.Research {
	/// <summary>
	/// Enumeration of possible log levels.
	/// </summary>
	public enum LogLevel {
		/// <summary>
		/// Error log level, used when an error occured.
		/// </summary>
		Error = 0,

		/// <summary>
		/// Warning log level
		/// </summary>
		Warning = 1,

		/// <summary>
		/// Information log level, used when information occured.
		/// </summary>
		Information = 2,

		/// <summary>
		/// Debug log level, used when something worth noting occured.
		/// </summary>
		Debug = 3,

		/// <summary>
		/// Trace log level.
		/// </summary>
		Trace = 4
	}
}
