namespace Tobii.Research {

	/// <summary>
	/// Enumeration of possible validity states.
	/// </summary>
	public enum Validity {
		/// <summary>
		/// Invalid validity state.
		/// </summary>
		Invalid = 0,

		/// <summary>
		/// Valid validity state.
		/// </summary>
		Valid = 1
	}
}
