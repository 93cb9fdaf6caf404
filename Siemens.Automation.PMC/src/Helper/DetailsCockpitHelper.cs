using System.Threading.Tasks;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.PAC3100;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Com.IpLess;

namespace Siemens.Automation.PMC.Helper
{
    /// <summary>
    /// This class is used to get device, channels etc..
    /// </summary>
    public class DetailsCockpitHelper
    {
        private readonly ObjectId _objectId;

        /// <summary>
        /// Constructor of DetailsCockpitHelper
        /// </summary>
        public DetailsCockpitHelper(ObjectId objectId)
        {
            _objectId = objectId;
        }

        /// <summary>
        /// Its provides config file name for the requested device.
        /// </summary>
        /// <param name="typeId"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string RetrieveConfigFileName(TypeId typeId, string language)
        {
            string fileName;
            if (typeId == Sentron3WL.TypeId || typeId == Sentron3VA.TypeId)
            {
                // Only "en" and "de" have language-specific files; null or any other language
                // falls back to "en".
                if (language == null || (language.ToLowerInvariant() != "en" && language.ToLowerInvariant() != "de"))
                {
                    language = "en";  // Default
                }
                // For example, a parameter set named X with language "de" gives
                // "X_details_cockpit_de.xml".
                fileName = typeId.GetParameterSet().Name + "_details_cockpit_" + language + ".xml";
            }
            else
            {
                fileName = typeId.GetParameterSet().Name + "_details_cockpit.xml";
            }
            return fileName;
        }

        /// <summary> Gets a single IDevice. </summary>
        public async Task<IDevice> GetDeviceAsync()
        {
            return await new DeviceHandler().GetDeviceAsync(_objectId);
        }

        /// <summary>
        /// Gets a IParameterSetItemInstances.
        /// </summary>
        /// <returns></returns>
        public async Task<IParameterSetItemInstances> GetChannelsAsync()
        {
            // Awaits until the device is loaded; the device must be an
            // IParameterSetContainer or the cast throws.
            var device = (IParameterSetContainer)await GetDeviceAsync();
            return await device.GetChannelsAsync();
        }

        /// <summary>
        /// Get channel which contains 'last_messages_oid' from IParameterSetItemInstances
        /// </summary>
        /// <returns></returns>
        public IPollable GetLastMessageOidChannel()
        {
            // This method blocks on both async calls, run off the caller's context, to return synchronously.
            return Task.Run(async () => await (await GetChannelsAsync()).GetByUniformNameAsync<IPollable>("last_messages_oid")).Result;
        }
    }
}
