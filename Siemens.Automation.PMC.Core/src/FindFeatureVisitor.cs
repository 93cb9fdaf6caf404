using System;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Find the first matching feature inside a tree structure.
    /// </summary>
    public class FindFeatureVisitor : IFeatureVisitor
    {
        private readonly Func<Feature, bool> _predicate;
        private Feature _foundFeature;

        /// <summary>
        /// The found feature. Might null if no feature is found.
        /// </summary>
        public Feature Result => _foundFeature;

        /// <summary>
        /// Helper method which checks if a first match was found or not.
        /// </summary>
        public bool IsFound => _foundFeature != null;

        /// <summary>
        /// Initializes the visitor with a search predicate.
        /// </summary>
        /// <param name="predicate"></param>
        public FindFeatureVisitor(Func<Feature, bool> predicate)
        {
            _predicate = predicate;
        }

        /// <summary>
        /// Evaluate the predicate for provided features.
        /// </summary>
        /// <param name="feature"></param>
        /// <returns>False is search criteria is met.</returns>
        bool IFeatureVisitor.Visit(Feature feature)
        {
            bool found = _predicate(feature);
            if (found)
            {
                // Stores the most recent match; the false return below ends traversal inside
                // categories only.
                _foundFeature = feature;
            }
            // Returns false on a match so CategoryFeature.Accept stops; FeatureToggle.Accept
            // ignores the result and keeps visiting.
            return !found;
        }

        /// <summary>
        /// Evaluate the predicate for provided features.
        /// </summary>
        /// <param name="action"></param>
        /// <returns>False is search criteria is met.</returns>
        bool IFeatureVisitor.Visit(ActionFeature action)
        {
            // Routes all feature kinds through one predicate.
            return ((IFeatureVisitor)this).Visit((Feature)action);
        }

        /// <summary>
        /// Evaluate the predicate for provided features.
        /// </summary>
        /// <param name="category"></param>
        /// <returns>False is search criteria is met.</returns>
        bool IFeatureVisitor.Visit(CategoryFeature category)
        {
            return ((IFeatureVisitor) this).Visit((Feature) category);
        }

        /// <summary>
        /// Empty. No action. This visitor doesn't supporting any category specific action.
        /// </summary>
        /// <param name="category"></param>
        void IFeatureVisitor.VisitEnd(CategoryFeature category)
        {
        }
    }
}
