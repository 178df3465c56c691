namespace Tobii.Research {
	/// <summary>
	/// Enumeration of possible license validation results.
	/// </summary>
	public enum LicenseValidationResult {
		/// <summary>
		/// License OK.
		/// </summary>
		Ok,

		/// <summary>
		/// License has been tampered
		/// </summary>
		Tampered,

		/// <summary>
		/// The application is not signed by a trusted certificate
		/// </summary>
		InvalidApplicationSignature,

		/// <summary>
		/// The application is not signed
		/// </summary>
		NonSignedApplication,
			
		/// <summary>
		/// License is expired
		/// </summary>
		Expired,
		
		/// <summary>
		/// License used before activation time
		/// </summary>
		Premature,
		
		/// <summary>
		/// The process is not matching
		/// </summary>
		InvalidProcessName,

		/// <summary>
		/// Serial number doesn't match the tracker serialnumber
		/// </summary>
		InvalidSerialNumber,
		
		/// <summary>
		/// Model doesn't match the tracker model
		/// </summary>
		InvalidModel,

	}
}
