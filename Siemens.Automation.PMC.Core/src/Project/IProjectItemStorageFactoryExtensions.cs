/*
 * Creates storage through the factory and casts it to T, returning null for any other type.
 */
namespace Siemens.Automation.PMC.Core.Project
{
    public static class IProjectItemStorageFactoryExtensions
    {
        public static T Create<T>(this IProjectItemStorageFactory factory, ProjectStorageId projectStorageId) where T : class, IProjectItemStorage
        {
            return factory.Create(projectStorageId) as T;
        }
    }
}
