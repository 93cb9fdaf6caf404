namespace Siemens.Automation.PMC.Com.Modbus
{
    public interface IModbusTcpTransactionIdFactory
    {
        #region public methods

        ushort GetNext();
        /// <summary>
        /// The same counter given as two big-endian bytes for the MBAP header.
        /// </summary>
        byte[] GetNextAsBigEndianByteArray();

        #endregion
    }
}
