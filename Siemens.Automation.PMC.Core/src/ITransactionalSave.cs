/*
 * Lists the files that take part in a transactional save.
 */
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core
{
	public interface ITransactionalSave
	{
		IEnumerable<string> GetFiles();
	}
}
