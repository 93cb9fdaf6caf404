/*
 * Represents a 3WL device in a project. The base receives the parameter set task from the
 * registered type id. Variant handling goes to a variant updater and to a lazily created
 * expression value provider that waits on the shared variants task.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class Sentron3WLDevice : Core.Project.Device
    {
        public Sentron3WLDevice(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory)
            : base(Sentron3WL.TypeId.GetParameterSetAsync(), runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory)
        {
            _variantUpdater = new Sentron3WLVariantUpdater(this);
        }

        protected override Core.ParameterSet.IExpressionValueProvider ExpressionValueProvider
        {
            get
            {
                // Created on first read with this device and the variants task; a value assigned
                // through the setter takes its place.
                return _expressionValueProvider ?? (_expressionValueProvider = new Sentron3WLExpressionValueProvider(this, Sentron3WL.GetVariantsAsync()));
            }

            set
            {
                _expressionValueProvider = value;
            }
        }

        protected override TypeId GetTypeId()
        {
            return Sentron3WL.TypeId;
        }

        private readonly Sentron3WLVariantUpdater _variantUpdater;
        private Core.ParameterSet.IExpressionValueProvider _expressionValueProvider;

        protected override async Task UpdateVariantValuesAsync()
        {
            // Variant values come from the updater created in the constructor.
            await _variantUpdater.UpdateValuesAsync();
        }
    }
}
