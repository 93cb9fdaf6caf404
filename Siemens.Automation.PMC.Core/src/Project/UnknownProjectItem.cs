/*
 * Project item that reports the type id it was constructed with; storage and object id go to the
 * base class.
 */
namespace Siemens.Automation.PMC.Core.Project
{
    public class UnknownProjectItem : ProjectItem
    {
        private readonly TypeId _typeId;

        public UnknownProjectItem(IProjectItemStorage storage, TypeId typeId, ObjectId objectId) 
            : base(storage, objectId) => _typeId = typeId;

        protected override TypeId GetTypeId() => _typeId;
    }
}
