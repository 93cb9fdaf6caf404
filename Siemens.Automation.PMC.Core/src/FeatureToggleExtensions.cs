namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Extension class to simplify the access to known features.
    /// </summary>
    public static class FeatureToggleExtensions
    {
        /// <summary>
        /// Gets the internal feature.
        /// </summary>
        /// <param name="featureToggle"></param>
        /// <returns></returns>
        public static Feature Internal(this FeatureToggle featureToggle)
        {
            // Without a toggle a fresh inactive feature is returned, so changes to it are not kept
            // anywhere.
            return featureToggle?.GetFeature("Internal") ?? new Feature("Internal");
        }

        /// <summary>
        /// Gets the feature to skip the validation of the product name.
        /// </summary>
        /// <param name="featureToggle"></param>
        /// <returns></returns>
        public static Feature SkipValidateProductName(this FeatureToggle featureToggle)
        {
            // Same fallback as Internal: a detached inactive feature when no toggle is given.
            return featureToggle?.GetFeature("SkipValidateProductName") ?? new Feature("SkipValidateProductName");
        }
    }
}
