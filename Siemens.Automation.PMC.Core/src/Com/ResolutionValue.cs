/*
 * Decimal places from 0 to 3, with 255 standing for undefined or not set.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public enum ResolutionValue : byte {
    Undefined = 255,
    ZeroDecimals = 0x00,
    OneDecimal = 0x01,
    TwoDecimals = 0x02,
    ThreeDecimals = 0x03,
    NotSet = Undefined
  }
}
