namespace XDR
{
	/// <summary>
	/// Thrown when a message's bytes don't fit the message being loaded.
	/// </summary>
	public class XDRException : System.Exception
	{
		public XDRException(string message) : base(message)
		{
		}
	}
}
