/*
 * Creates project item storage by indexing the injected keyed source with the requested
 * ProjectStorageId and returning whatever that lookup yields, so which storage each id maps to is
 * decided entirely by that source.
 */
namespace Siemens.Automation.PMC.Core.Project
{
    public class ProjectItemStorageFactory : IProjectItemStorageFactory
    {
        private readonly IKeyed<ProjectStorageId, IProjectItemStorage> _projectItemStorageFactory;

        public ProjectItemStorageFactory(IKeyed<ProjectStorageId, IProjectItemStorage> projectItemStorageFactory)
        {
            _projectItemStorageFactory = projectItemStorageFactory;
        }

        IProjectItemStorage IProjectItemStorageFactory.Create(ProjectStorageId projectStorageId)
        {
            return _projectItemStorageFactory[projectStorageId];
        }
    }
}
