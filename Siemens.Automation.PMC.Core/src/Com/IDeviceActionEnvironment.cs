/*
 * Gives device actions access to the feature toggles and to user feedback.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface IDeviceActionEnvironment {
    FeatureToggle FeatureToggle { get; }
    IFeedback Feedback { get; }
  }
}
