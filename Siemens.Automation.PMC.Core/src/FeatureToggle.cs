using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Class to handle special features. The purpose is to have a simple way to hide or show
    /// certain functionalities (also in the UI). 
    /// <example>A simple sample is the internal feature. This feature indicates that the user is
    /// working internally. If this feature is set to off then all items, parameters, 
    /// communication protocols, channels etc visible that are marked as internal shouldn't be visible.</example>
    /// </summary>
    public class FeatureToggle : IEnumerable<Feature>
    {
        /// <summary>
        /// Names are matched without regard to case, so "internal" and "Internal" are the same
        /// feature.
        /// </summary>
        private readonly ConcurrentDictionary<string, Feature> _features = new ConcurrentDictionary<string, Feature>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The feature separator.
        /// </summary>
        public string Separator { get; set; } = ";";

        /// <summary>
        /// The default constructor of the feature toggle.
        /// </summary>
        public FeatureToggle()
        {
            // Registered up front so they appear in enumeration and Save even before any load.
            AddFeature(new Feature("Internal"),
                new Feature("SkipValidateProductName", description: "Skip validation of the product name when connecting (DeviceAction.DeviceValidation)"));
        }

        /// <summary>
        /// Accept a feature visitor to allow independent action processing.
        /// </summary>
        /// <param name="visitor"></param>
        public void Accept(IFeatureVisitor visitor)
        {
            // Only top-level features are visited directly; categories pass the visitor on to
            // their members.
            foreach (var feature in _features)
            {
                feature.Value.Accept(visitor);
            } 
        }

        /// <summary>
        /// The add operation allows adding anther feature(s).
        /// </summary>
        /// <param name="features">The feature(s) to be added.</param>
        /// <returns>Self reference (for chaining)</returns>
        public FeatureToggle AddFeature(params Feature[] features)
        {
            foreach (var feature in features)
            {
                // On an existing name the stored feature is kept and the new one discarded.
                _features.AddOrUpdate(feature.Name, feature, (k, v) => v);
            }

            return this;
        }

        /// <summary>
        /// This method fires all available events to trigger the is active event. Might be
        /// necessary to set the inital UI state.
        /// </summary>
        public void FireIsActiveEvents()
        {
            foreach (var feature in _features)
            {
                feature.Value.FireIsActiveEvent();
            }
        }

        /// <summary>
        /// Helper method to get a feature.
        /// </summary>
        /// <param name="featureName">The name of the feature</param>
        /// <returns>The feature</returns>
        public Feature GetFeature(string featureName)
        {
            // Unknown names are added as new inactive features, so a lookup never returns null.
            return _features.GetOrAdd(featureName, (k) => new Feature(featureName));
        }

        /// <summary>
        /// This method checks if all provided features are active. If one or more are inactive the result is false.
        /// </summary>
        /// <param name="features"></param>
        /// <returns>True if all features are active</returns>
        public bool IsActiveFeature(params string[] features)
        {
            // Duplicate names in the arguments make ToDictionary throw.
            var dict = features.ToDictionary(x => x, x => false, StringComparer.OrdinalIgnoreCase);

            Accept(new DoFeatureVisitor(feature =>
            {
                // Only top-level features and ActionFeature children reach this callback; category
                // features go through their own visit method.
                if (dict.ContainsKey(feature.Name) && feature.IsActive)
                {
                    dict[feature.Name] = true;
                }
                return true;
            }));

            // With no names passed the result is true.
            return dict.Values.All(x => x);
        }

        /// <summary>
        /// Loads the settings from a string. Uses the seperator to split the string into the features
        /// that should be turned on.
        /// </summary>
        /// <param name="features"></param>
        public void Load(string features)
        {
            // The HashSet removes exact duplicates; case variants still collapse through the
            // dictionary comparer. Load only turns features on, so call ResetFeatures first for a
            // full replace.
            var states = new HashSet<string>(features.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries));

            foreach (var feature in states)
            {
                string featureName = feature;
                // Unknown names create new features so state from a saved string is not lost.
                _features.AddOrUpdate(featureName, k => new Feature(featureName) { IsActive = true}, (k, v) =>
                {
                    v.IsActive = true;
                    return v;
                });
            }
        }

        /// <summary>
        /// Turns off all features.
        /// </summary>
        public void ResetFeatures()
        {
            foreach (var feature in _features.Values)
            {
                feature.IsActive = false;
            }
        }

        /// <summary>
        /// Saves the settings to a string.
        /// </summary>
        /// <returns>A string with all enabled features</returns>
        public string Save()
        {
            // Order follows the dictionary and is not fixed; Load does not depend on order.
            return _features.Values.Where(x => x.IsActive).Select(x => x.Name).ToString(Separator, default(CultureInfo));
        }

        /// <summary>
        /// Toggles the value of the requested feature.
        /// </summary>
        /// <param name="featureName"></param>
        /// <returns>True if the feature is active</returns>
        public bool Toggle(string featureName)
        {
            return GetFeature(featureName).Toggle();
        }

        /// <summary>
        /// The enumeration access.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<Feature> GetEnumerator()
        {
            // The concurrent dictionary gives a snapshot, so changes during enumeration do not
            // throw.
            return _features.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
