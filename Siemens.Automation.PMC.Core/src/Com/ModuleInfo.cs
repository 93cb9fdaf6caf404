namespace Siemens.Automation.PMC.Core.Com
{
  /// <summary>
  /// This class contains information about a value module which is plugged to the device.
  /// </summary>
  public class ModuleInfo
  {
    /// <summary>
    /// Only the order number of the IM0 data is read here; a null IM0 object fails in the getters
    /// and in the value member, not in the constructor.
    /// </summary>
    private readonly Im0Data _im0Data;

    /// <summary>
    /// Gets a value indicating whether the plugged value module is a neutral conductor module.
    /// </summary>
    public bool IsNConductor
    {
      // An exact, case-sensitive string comparison, so only the base order number counts; no
      // firmware variant exists for this module.
      get
      {
        return _im0Data.OrderId == OrderNumber.NeutralConductor;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the plugged value module is a RS485 module.
    /// </summary>
    public bool IsRs485
    {
      get
      {
        return _im0Data.OrderId == OrderNumber.Rs485;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModuleInfo"/> class.
    /// </summary>
    /// <param name="im0Data">IM0 data which was retrieved from the device.</param>
    public ModuleInfo(Im0Data im0Data)
    {
      _im0Data = im0Data;
    }

    /// <summary>
    /// Builds the value member displayed in the device table editor.
    /// </summary>
    /// <returns>The value of the value member.</returns>
    public string GetPluggedModuleValueMember()
    {
      // Codes: "0" no module, "1" RS485, "2" PROFIBUS, "3" DI/DO, "4" PROFINET, "5" neutral
      // conductor, "-1" any other order number. Firmware variants share the code of their base
      // module.
      switch (_im0Data.OrderId)
      {
        // A null and an empty order number both mean an empty slot and map to "0".
        case null:
        case "":
          return "0";
        case OrderNumber.Rs485:
          return "1";
        case OrderNumber.Profibus:
        case OrderNumber.ProfibusV40:
          return "2";
        case OrderNumber.DiDo:
          return "3";
        case OrderNumber.Profinet:
        case OrderNumber.ProfinetV11:
        case OrderNumber.ProfinetV12:
          return "4";
        case OrderNumber.NeutralConductor:
          return "5";
      }

      // Reached for an order number that matches none of the listed constants, including any new
      // variant not added to the switch.
      return "-1";
    }

    /// <summary>
    /// This class contains order numbers of the value modules.
    /// </summary>
    public static class OrderNumber
    {
      /// <summary>
      /// The order number of a PROFIBUS module.
      /// </summary>
      public const string Profibus = "7KM9300-0AB00-0AA0";

      /// <summary>
      /// The order number of a PROFIBUS module with firmware version 4.0 or higher.
      /// </summary>
      public const string ProfibusV40 = "7KM9300-0AB01-0AA0";

      /// <summary>
      /// The order number of a RS485 module.
      /// </summary>
      public const string Rs485 = "7KM9300-0AM00-0AA0";

      /// <summary>
      /// The order number of a DI/DO module.
      /// </summary>
      public const string DiDo = "7KM9200-0AB00-0AA0";

      /// <summary>
      /// The order number of a PROFINET module.
      /// </summary>
      public const string Profinet = "7KM9300-0AE00-0AA0";

      /// <summary>
      /// The order number of a PROFINET module with firmware version 1.1 or higher.
      /// </summary>
      public const string ProfinetV11 = "7KM9300-0AE01-0AA0";

      /// <summary>
      /// The order number of a PROFINET module with firmware version 1.2 or higher.
      /// </summary>
      public const string ProfinetV12 = "7KM9300-0AE02-0AA0";

      /// <summary>
      /// The order number of a neutral conductor module.
      /// </summary>
      public const string NeutralConductor = "7KM9200-0AD00-0AA0";
    }
  }
}
