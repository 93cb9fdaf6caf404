/*
 * Holds the feature toggle and feedback given at construction and exposes them only through
 * explicit IDeviceActionEnvironment members, so callers must go through that interface.
 */
namespace Siemens.Automation.PMC.Core.Com
{
    public class DeviceActionEnvironment : IDeviceActionEnvironment
    {
        private readonly FeatureToggle _featureToggle;
        private readonly IFeedback _feedback;

        FeatureToggle IDeviceActionEnvironment.FeatureToggle => _featureToggle;

        IFeedback IDeviceActionEnvironment.Feedback => _feedback;

        public DeviceActionEnvironment(FeatureToggle featureToggle, IFeedback feedback)
        {
            _featureToggle = featureToggle;
            _feedback = feedback;
        }
    }
}
