namespace Siemens.Automation.PMC.Core.Com {
  public enum ValueFormat {
    /// <summary>
    /// Undefined is 0, so an unset value reads as Undefined.
    /// </summary>
    Undefined,
    Binary,
    Bit,
    GroupMask,
    Date_Ymdh_BCD,
    DateTime_Unix,
    DateTime_UnixMs32,
    DateTime_S7Local,
    Double,
    Float,
    Float_DateTime_UnixMs32,
    Float_DateTime_Unix,
    Integer,
    IpAddress,
    MacAddress,
    MacAddressReversed,
    Unsigned,
    Unsigned_DateTime_Unix,
    Text,
    Version,
    Version_Ascii,
    Version_Bytes,
    Version_SalesDev,
    LowByte,
    LowSByte,
    HighByte,
    HighSByte,
    Harmonics_3WL,
  }
}
