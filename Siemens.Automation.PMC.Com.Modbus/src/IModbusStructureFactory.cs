namespace Siemens.Automation.PMC.Com.Modbus
{
    public interface IModbusStructureFactory
    {
        #region public methods

        /// <summary>
        /// Returns null when no factory matches T.
        /// </summary>
        T Create<T>(Core.BigEndianByteArray bytes)
            where T : class;

        #endregion
    }
}
