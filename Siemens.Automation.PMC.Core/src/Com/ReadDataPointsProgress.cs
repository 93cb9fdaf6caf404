#pragma warning disable CAC001 // ConfigureAwaitChecker
#pragma warning disable CAC002 // ConfigureAwaitChecker

namespace Siemens.Automation.PMC.Core.Com
{
  /// <summary>
  /// This class represents the data point read progress.
  /// </summary>
  public class ReadDataPointsProgress
  {
  }
}
