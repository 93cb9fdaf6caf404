namespace Siemens.Automation.PMC.Core
{
	/// <summary>
	///     Defines an interface for Feature visitors. Example: <see cref="VerboseFeatureReportCreator" />.
	///     Visitors in general order:
	///     - CategoryFeature begin visiting with 'CategoryFeature.Visit'. When a category has been fully accepted the same
	///     category is visited again with 'CategoryFeature.VisitEnd'.
	///     - only if a category is visited, an ActionFeature can be visited
	///     - only if an ActionFeature is visited, its parent categories are visited
	/// </summary>
	public interface IFeatureVisitor
	{
		/// <summary>
		///     Accept a single featrue.
		/// </summary>
		/// <param name="feature">The feature to visit.</param>
		/// <returns>A true value returned by the visitor will cause the visiting hiearchy to stop.</returns>
		bool Visit(Feature feature);

		/// <summary>
		///     Accept an action feature.
		/// </summary>
		/// <param name="action">The action feature to visit.</param>
		/// <returns>A true value returned by the visitor will cause the visiting hiearchy to stop.</returns>
		bool Visit(ActionFeature action);

		/// <summary>
		///     Accept a category.
		/// </summary>
		/// <param name="category">The category to visit.</param>
		/// <returns>A true value returned by the visitor will cause the visiting hiearchy to stop.</returns>
		bool Visit(CategoryFeature category);

		/// <summary>
		///     Causes a provided category to be left.
		/// </summary>
		/// <param name="category">The category to leave.</param>
		void VisitEnd(CategoryFeature category);
	}
}
