using System;
namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Concrete standard action supporting only a true/false and the action methods.
    /// </summary>
    public class ActionFeature : Feature
    {
        /// <summary>
        /// Stored as given; Do invokes it without a null check.
        /// </summary>
        private readonly Action _action;

        /// <summary>
        /// Constructs an ActionFeature.
        /// </summary>
        /// <param name="name">The name of the feature (also sets the text)</param>
        /// <param name="text">The text of the feature</param>
        /// <param name="action">A lambda to provide the actual functionality</param>
        public ActionFeature(string name, string text, Action action) : base(name, text: text)
        {
            // The base call passes text but no description, so Description falls back to text.
            _action = action;
        }

        /// <summary>
        /// Visitor access. Calls <see cref="IFeatureVisitor.Visit(ActionFeature)"/>.
        /// </summary>
        /// <param name="visitor"></param>
        /// <returns>See visitor</returns>
        public override bool Accept(IFeatureVisitor visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Call the provided action.
        /// </summary>
        public void Do()
        {
            // Any exception thrown by the action propagates to the caller.
            _action();
        }
    }
}
