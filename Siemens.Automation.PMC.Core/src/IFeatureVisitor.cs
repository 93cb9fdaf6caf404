namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Base implementation of the visitor pattern to support a visitor operating on features
    /// Supports multi dispatch.
    /// </summary>
    public interface IFeatureVisitor
    {
        /// <summary>
        /// Base operator for <see cref="Feature"/> instances.
        /// </summary>
        /// <param name="feature"></param>
        /// <returns></returns>
        bool Visit(Feature feature);
        /// <summary>
        /// Operator for <see cref="ActionFeature"/> instances.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        bool Visit(ActionFeature action);
        /// <summary>
        /// Operator for <see cref="CategoryFeature"/> instances.
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        bool Visit(CategoryFeature category);
        /// <summary>
        /// End operator for <see cref="CategoryFeature"/> instances. Notifies that the category was processed.
        /// </summary>
        /// <param name="category"></param>
        void VisitEnd(CategoryFeature category);
    }
}
