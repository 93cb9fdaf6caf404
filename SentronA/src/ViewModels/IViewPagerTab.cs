using System.Threading.Tasks;

namespace SentronA.ViewModels
{
  /// <summary>
  /// Shown and hidden callbacks are paired, so each tab can start work on show and release it on
  /// hide.
  /// </summary>
  public interface IViewPagerTab
  {
    /// <summary>
    ///   Method for executing code after a tab has been shown.
    /// </summary>
    /// <returns></returns>
    Task OnShowAsync();

    /// <summary>
    ///   Method for executing code before a tab is hidden.
    /// </summary>
    /// <returns></returns>
    Task OnHideAsync();
  }
}
