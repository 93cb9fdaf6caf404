namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// The high bit 0x80 marks individual access. The low bits give the stream level, so 0x82 means
    /// regular stream with individual access.
    /// </summary>
    public enum ConformityLevel : byte
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0x00,
        /// <summary>
        /// basic stream
        /// </summary>
        BasicStream = 0x01,
        /// <summary>
        /// regular stream 
        /// </summary>
        RegularStream = 0x02,
        /// <summary>
        /// extended stream
        /// </summary>
        ExtendedStream = 0x03,
        /// <summary>
        /// individual acess, basic stream 
        /// </summary>
        BasicStreamIndividual = 0x81,
        /// <summary>
        /// individual acess, regular stream 
        /// </summary>
        RegularStreamIndividual = 0x82,
        /// <summary>
        /// individual acess, extended stream 
        /// </summary>
        ExtendedStreamIndividual = 0x83
    }
}
