/*
 * Gives the folder where transactional save backups are kept.
 */
namespace Siemens.Automation.PMC.Core
{
	public interface ITransactionalSaveBackupLocation
	{
		string Folder { get; }
	}
}
