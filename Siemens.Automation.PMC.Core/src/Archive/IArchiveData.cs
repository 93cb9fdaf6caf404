/*
 * One archive record, filled from ArchiveValues and written as column names and values into a
 * StringBuilder.
 */
using System.Text;

using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Archive
{
	public interface IArchiveData
	{
		ObjectId ObjectId { get; set; }
		byte Archive { get; set; }
		long TimestampInS { get; set; }
		void FillColumnNames(StringBuilder builder);
		void FillColumnValues(StringBuilder builder);
		void Fill(ArchiveValues values);
	}
}
