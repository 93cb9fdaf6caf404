using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Concrete feature that supports sub categories and features inside.
    /// </summary>
    public class CategoryFeature : Feature, IEnumerable<Feature>
    {
        /// <summary>
        /// Constructs a single CategoryFeature.
        /// </summary>
        /// <param name="name">The name of the feature (also the text)</param>
        public CategoryFeature(string name) : this(name, name)
        {
        }

        /// <summary>
        /// List of inner features inside the category.
        /// </summary>
        private readonly List<Feature> _features = new List<Feature>();

        /// <summary>
        /// Constructs a single CategoryFeature.
        /// </summary>
        /// <param name="name">The name of the feature</param>
        /// <param name="text">The text of the feature</param>
        public CategoryFeature(string name, string text) : base(name, text: text)
        {
        }

        /// <summary>
        /// The add operation allows adding anther feature.
        /// </summary>
        /// <param name="feature">The feature to be added.</param>
        /// <returns>Self reference (for chaining)</returns>
        public CategoryFeature Add(Feature feature)
        {
            // Duplicates are not rejected; the same feature can appear twice in the list and be
            // visited twice.
            _features.Add(feature);
            return this;
        }

        /// <summary>
        /// Custom access to set the isActive flag of the category and all inner features.
        /// </summary>
        public override bool IsActive
        {
            get => base.IsActive;
            // Sets the category first, so its event fires before the inner features change.
            set
            {
                base.IsActive = value;
                foreach (var inner in _features)
                {
                    // Each inner setter fires its own event and, for a nested category, cascades
                    // further down.
                    inner.IsActive = value;
                }
            }
        }

        /// <summary>
        /// Visitor access. Calls <see cref="IFeatureVisitor.Visit(CategoryFeature)"/>, if the visitor
        /// accepts the category feature is goes over all inner features and finally calls
        /// <see cref="IFeatureVisitor.VisitEnd(CategoryFeature)"/>. If one sub visitor doesn't accept it
        /// will return <c>false</c> and no end visit will be done.
        /// </summary>
        /// <param name="visitor"></param>
        /// <returns>See visitor</returns>
        public override bool Accept(IFeatureVisitor visitor)
        {
            // If the visitor rejects the category itself, the inner features are skipped but the
            // result is still true.
            if (visitor.Visit(this))
            {
                // Any stops at the first inner feature that returns false; later ones are not
                // visited and VisitEnd is not called.
                if (_features.Any(feature => !feature.Accept(visitor))) return false;
                visitor.VisitEnd(this);
            }

            return true;
        }

        /// <summary>
        /// Provides the generic enumerator by using the internal list of the features.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<Feature> GetEnumerator()
        {
            return _features.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
