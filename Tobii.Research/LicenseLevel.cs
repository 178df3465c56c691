namespace Tobii.Research {
	/// <summary>
	/// Enumeration of possible license levels.
	/// </summary>
	public enum LicenseLevel {
		/// <summary>
		/// The device can't be used except for firmware upgrade
		/// </summary>
		Blocked,
				
		/// <summary>
		/// The device is running consumer only software, hardware tampering might be needed to restore full functionality
		/// </summary>
		Consumer,

		/// <summary>
		/// The device is running limited consumer software, this device was recognized by prototype validator.
		/// Manipulation is needed to get full functionality
		/// </summary>
		Config,

		/// <summary>
		/// The device is running professional software and is ready for use
		/// </summary>
		Professional,

		/// <summary>
		/// The device is running internal software and is ready for research and prototype test
		/// </summary>
		Internal,

		/// <summary>
		/// The device is not connected or the type of device can't be recognized
		/// </summary>
		Unknown
	}
}
