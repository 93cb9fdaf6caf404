using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Decodes a device version starting at offset 0 and returns it as T, which is null if T does
    /// not match.
    /// </summary>
    public class DeviceVersionStructureFactory : IStructureFactory
    {
        #region private members

        private readonly BigEndianByteArray _bytes;

        #endregion

        #region construction

        public DeviceVersionStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        #endregion

        #region implementation of IStructureFactory

        T IStructureFactory.Get<T>()
        {
            return _bytes.ToDeviceVersion(0) as T;
        }

        #endregion
    }
}
