/*
 * Module kinds numbered 0 to 5. The three extra names are aliases for 0, 1 and 4.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public enum ModuleType {
    None,
    RS485,
    Profibus,
    Dido,
    Profinet,
    NConductor,
    NO_COM_MODULE = None,
    PAC4200_MODULE_TCP = RS485,
    ProfinetIO = Profinet
  }
}
