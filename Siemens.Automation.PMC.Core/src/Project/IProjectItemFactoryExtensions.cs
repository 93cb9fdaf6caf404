/*
 * Creates a project item through the factory and casts it to T. When the result is not a T, the
 * created item is disposed and null is returned, so a caller cannot tell a null from the factory
 * apart from a type mismatch.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    public static class IProjectItemFactoryExtensions
    {
        public static async Task<T> CreateAsync<T>(this IProjectItemFactory factory, TypeId typeId, IDeviceStorage deviceStorage, ObjectId objectId = default(ObjectId)) where T : class
        {
            var item = await factory.CreateAsync(typeId, deviceStorage, objectId).ConfigureAwait(false);
            var converted = item as T;
            if (converted == null)
            {
                // Disposal here means the caller never holds an unusable item that no one would
                // dispose.
                item?.Dispose();
            }
            return converted;
        }

        /// <summary>
        /// The same as the overload above, except that the factory creates the item from a project
        /// storage id instead of a device storage.
        /// </summary>
        public static async Task<T> CreateAsync<T>(this IProjectItemFactory factory, TypeId typeId, ProjectStorageId projectStorageId, ObjectId objectId = default(ObjectId)) where T : class
        {
            var item = await factory.CreateAsync(typeId, projectStorageId, objectId).ConfigureAwait(false);
            var converted = item as T;
            if (converted == null)
            {
                item?.Dispose();
            }
            return converted;
        }
    }
}
