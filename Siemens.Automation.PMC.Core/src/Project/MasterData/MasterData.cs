/*
 * A parameter set container whose type id is always TypeId.Project, built from the Project type's
 * parameter set.
 */
namespace Siemens.Automation.PMC.Core.Project.MasterData
{
    public class MasterData : ParameterSetContainer
    {
        /// <summary>
        /// Gives a container with null storage and a newly created object id.
        /// </summary>
        public MasterData() : this(null, ObjectId.Create())
        {
        }

        /// <summary>
        /// The task from GetParameterSetAsync is passed to the base constructor without being
        /// awaited here.
        /// </summary>
        public MasterData(IDeviceStorage storage, ObjectId objectId) : base(TypeId.Project.GetParameterSetAsync(), storage, objectId)
        {
        }

        protected override TypeId GetTypeId()
        {
            return TypeId.Project;
        }
    }
}
