namespace Siemens.Automation.PMC.Com.Modbus
{
    public interface IModbusRequest
    {
        #region properties

        /// <summary>
        /// Full PDU starting with the function code.
        /// </summary>
        byte[] Frame { get; }

        #endregion
    }
}
