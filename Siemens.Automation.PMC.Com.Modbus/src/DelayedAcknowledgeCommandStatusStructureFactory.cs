using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Two big-endian words: the status at offset 0 and the register address at offset 2.
    /// </summary>
    public class DelayedAcknowledgeCommandStatusStructureFactory
        : IStructureFactory
    {
        #region public properties

        public BigEndianByteArray Bytes => _bytes;

        #endregion

        #region private members

        private readonly BigEndianByteArray _bytes;

        #endregion

        #region construction

        public DelayedAcknowledgeCommandStatusStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        public DelayedAcknowledgeCommandStatusStructureFactory(DelayedAcknowledgeCommandStatus status)
        {
            _bytes = new BigEndianByteArray(4);

            _bytes.Set((ushort)status.Status, 0);
            _bytes.Set(status.RegisterAddress, 2);
        }

        #endregion

        #region implementation of IStructureFactory

        T IStructureFactory.Get<T>()
        {
            return new DelayedAcknowledgeCommandStatus
            {
                Status = (DelayedAcknowledgeStatus)(int)_bytes.ToUShort(0),
                RegisterAddress = _bytes.Length >= 4 ? _bytes.ToUShort(2) : (ushort)0
            } as T;
        }

        #endregion
    }
}
