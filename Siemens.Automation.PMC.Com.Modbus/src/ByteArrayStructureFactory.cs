using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Returns the raw bytes unchanged as the requested type. A T other than a byte array gives
    /// null.
    /// </summary>
    public class ByteArrayStructureFactory
        : IStructureFactory
    {
        #region private members

        private readonly BigEndianByteArray _bytes;

        #endregion

        #region construction

        public ByteArrayStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        #endregion

        #region implementation of IStructureFactory

        T IStructureFactory.Get<T>()
        {
            return _bytes.ToArray() as T;
        }

        #endregion
    }
}
