/*
 * Numbered kinds of configuration value, with 0 reserved for Undefined.
 */
namespace SentronA.Fragments
{
  public enum Configdata
  {
    Undefined = 0,
    IpAddress = 1,
    Netmask = 2,
    Gateway = 3,
    BreakerAddress = 4,
  }
}
