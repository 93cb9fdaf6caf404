namespace Siemens.Automation.PMC.Core
{
	/// <summary>
	/// How BigEndianByteArray.ToFormattedString turns bytes into text.
	/// </summary>
	public enum StringFormat
	{
		String
	}
}
