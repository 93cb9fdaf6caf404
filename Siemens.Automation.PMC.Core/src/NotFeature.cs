namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// A feature for the negated IsActive interpretation.
    /// </summary>
    public class NotFeature : Feature
    {
        /// <summary>
        /// Negated IsActive property. Negates IsActive and calls the fire event.
        /// </summary>
        public override bool IsActive
        {
            // Reads the stored flag inverted, so a new NotFeature reports active.
            get => !base.IsActive;
            set
            {
                // Stores the inverse; the base setter fires the event with that stored, inverted
                // value.
                base.IsActive = !value;
            }
        }

        /// <summary>
        /// Simple constructor without text and description. Uses the name for text.
        /// </summary>
        /// <param name="name"></param>
        public NotFeature(string name) : base(name)
        {
        }

        /// <summary>
        /// Complex constructor without with all parameters.
        /// </summary>
        public NotFeature(string name, string text, string description = null) : base(name, text: text, description: description)
        {
        }
    }
}
