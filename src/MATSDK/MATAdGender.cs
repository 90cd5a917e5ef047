namespace MATSDK
{
	/// <summary>
	/// Enumeration for MAT ad gender
	/// </summary>
	public enum MATAdGender
	{
		/// <summary>
		/// UNKNOWN is zero, so a default value means no gender was given.
		/// </summary>
		UNKNOWN = 0,
		MALE    = 1,
		FEMALE  = 2
	}
}
