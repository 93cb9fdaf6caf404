using System;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Main type to represent a single feature, i.e. a enableable/disableable business feature.
    /// </summary>
    public class Feature
    {
        /// <summary>
        /// Backing store read by FireIsActiveEvent; NotFeature reports the inverse of this value.
        /// </summary>
        private bool _isActive;

        /// <summary>
        /// The name of the feature
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// A text to describe the feature
        /// </summary>
        public string Text { get; }
        /// <summary>
        /// A description to describe the feature
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// An event indicating a change in the IsActive property.
        /// This might be necessary to allow UI changes properly.
        /// </summary>
        public event EventHandler<EventArgs<bool>> IsActiveEvent;

        /// <summary>
        /// The initial constructor for the feature.
        /// </summary>
        /// <param name="name">The name of the feature</param>
        /// <param name="isActive">The starting state of the isActive flag (default: false)</param>
        /// <param name="text">The text of the feature (default: name)</param>
        /// <param name="description">The description of the feature (default: text)</param>
        public Feature(string name, bool isActive = false, string text = default, string description = default)
        {
            Name = name;
            _isActive = isActive;
            Text = text ?? name;
            // Falls back to the given text, not to Text, so with no text and no description
            // Description stays null.
            Description = description ?? text;
        }

        /// <summary>
        /// Indicates whether the feature is active. To allow feature specific actions it calls
        /// <see cref="FireIsActiveEvent"/> after the value was changed.
        /// </summary>
        public virtual bool IsActive
        {
            get => _isActive;
            set
            {
                // The event fires on every set, even when the value does not change.
                _isActive = value;
                FireIsActiveEvent();
            }
        }

        /// <summary>
        /// Negates <see cref="IsActive"/>.
        /// </summary>
        public bool IsInactive => !IsActive;

        /// <summary>
        /// The visitor access.
        /// </summary>
        /// <param name="visitor"></param>
        /// <returns></returns>
        public virtual bool Accept(IFeatureVisitor visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Sends an IsActiveEvents with the current isActive state.
        /// </summary>
        public void FireIsActiveEvent()
        {
            // Sends the raw stored flag, which for a NotFeature is the opposite of its IsActive.
            IsActiveEvent?.Invoke(this, new EventArgs<bool>(_isActive));
        }

        /// <summary>
        /// Toggles the feature (for a button functionality)
        /// and returns the new isActive state.
        /// </summary>
        public bool Toggle()
        {
            // Goes through the virtual property so subclasses apply their own rules.
            IsActive = !IsActive;
            return IsActive;
        }
    }
}
