/*
 * Immutable name, value and category triple, exposed only through IMessageLogEntryDetail.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	public class MessageLogEntryDetail : IMessageLogEntryDetail
	{
		private readonly string _name;
		private readonly object _value;
		private readonly string _category;

		public MessageLogEntryDetail(string name, object value, string category)
		{
			_name = name;
			_value = value;
			_category = category;
		}

		string IMessageLogEntryDetail.Category => _category;

		string IMessageLogEntryDetail.Name => _name;

		/// <summary>
		/// The value is stored as an object and turned into text by its own ToString on every read.
		/// </summary>
		string IMessageLogEntryDetail.Value => _value.ToString();
	}
}
