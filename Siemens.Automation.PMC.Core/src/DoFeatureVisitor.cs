using System;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Concrete implementation of a feature visitor allowing the user
    /// to provide functions to be executed on the corresponding visits.
    /// </summary>
    public class DoFeatureVisitor : IFeatureVisitor
    {
        private readonly Func<Feature, bool> _featureAction;
        private readonly Func<ActionFeature, bool> _actionFeatureAction;
        private readonly Func<CategoryFeature, bool> _categoryFeatureAction;

        /// <summary>
        /// Constructs a visitor instance setting up the action functions.
        /// </summary>
        /// <param name="featureAction"><see cref="Feature"/> related action</param>
        /// <param name="featureActionAction"><see cref="ActionFeature"/> related action</param>
        /// <param name="categoryAction"><see cref="CategoryFeature"/> related action</param>
        public DoFeatureVisitor(Func<Feature, bool> featureAction, Func<ActionFeature, bool> featureActionAction = null, Func<CategoryFeature, bool> categoryAction = null)
        {
            // Missing callbacks default to accepting, so the traversal goes on into every
            // category.
            _featureAction = featureAction ?? (x => true);
            _actionFeatureAction = featureActionAction ?? (x => true);
            // A category is dispatched here only, not to the feature action, so a visitor given
            // only featureAction never sees category features.
            _categoryFeatureAction = categoryAction ?? (x => true);
        }

        /// <summary>
        /// Calls the action method.
        /// </summary>
        /// <param name="feature"></param>
        /// <returns></returns>
        bool IFeatureVisitor.Visit(Feature feature)
        {
            return _featureAction(feature);
        }

        /// <summary>
        /// Calls the action action method.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        bool IFeatureVisitor.Visit(ActionFeature action)
        {
            return _actionFeatureAction(action);
        }

        /// <summary>
        /// Calls the category action method.
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        bool IFeatureVisitor.Visit(CategoryFeature category)
        {
            return _categoryFeatureAction(category);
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
