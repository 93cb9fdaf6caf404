using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Reads two space-padded text fields, 32 and 22 bytes wide, so the input must be at least 54
    /// bytes.
    /// </summary>
    public class Im1DataStructureFactory
        : IStructureFactory
    {
        #region private members

        private readonly BigEndianByteArray _bytes;

        #endregion

        #region construction

        public Im1DataStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        #endregion

        #region implementation of IStructureFactory

        T IStructureFactory.Get<T>()
        {
            return new Im1Data
            {
                PlantIdentifier = _bytes.ToString(0, 32).Trim(' '),
                LocationIdentifier = _bytes.ToString(32, 22).Trim(' '),
            } as T;
        }

        #endregion
    }
}
