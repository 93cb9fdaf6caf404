using System;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Extensions for <see cref="XElement"/>
    /// </summary>
    public static class XElementExtensions
    {
        /// <summary>
        /// Gets the child element of the given element. If the element is null then the result is null.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="childName"></param>
        /// <returns></returns>
        /// <example>ie = e?.Element(name)</example>
        public static XElement GetElement(this XDocument element, XName childName)
        {
            return element?.Element(childName);
        }

        /// <summary>
        /// Gets the child element by traversing over child names. If the element or any element in between is null then the result is null.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="childName"></param>
        /// <param name="childNames"></param>
        /// <returns></returns>
        /// <example>ie = e?.Element(name)?.Element(name2)?.Element(name3)...</example>
        public static XElement GetElement(this XDocument element, XName childName, params XName[] childNames)
        {
            // A null document yields null and the loop carries that null to the end without
            // throwing.
            XElement child = element?.Element(childName);

            foreach (var ce in childNames)
            {
                child = child?.Element(ce);
            }

            return child;
        }

        /// <summary>
        /// Gets the child element of the given element. If the element is null then the result is null.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="childName"></param>
        /// <returns></returns>
        /// <example>ie = e?.Element(name)</example>
        public static XElement GetElement(this XElement element, XName childName)
        {
            return element?.Element(childName);
        }

        /// <summary>
        /// Gets the child element by traversing over child names. If the element or any element in between is null then the result is null.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="childNames"></param>
        /// <returns></returns>
        /// <example>ie = e?.Element(name)?.Element(name2)?.Element(name3)...</example>
        public static XElement GetElement(this XElement element, params XName[] childNames)
        {
            // Walks each name in turn; GetElement passes null on, so a missing link ends in null
            // rather than an exception.
            var child = element;

            foreach (var ce in childNames)
            {
                child = child.GetElement(ce);
            }

            return child;
        }

        /// <summary>
        /// Gets the child elements of the given element. If the element is null then the result is an empty set.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        /// <example>ie = e?.Elements()</example>
        public static System.Collections.Generic.IEnumerable<XElement> GetElements(this XElement element)
        {
            // Returns an empty sequence instead of null so callers can enumerate without a check.
            return element?.Elements() ?? Array.Empty<XElement>();
        }

        /// <summary>
        /// Gets the named child elements of the given element. If the element is null then the result is an empty set.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="childName"></param>
        /// <returns></returns>
        /// <example>ie = e?.Elements(name)</example>
        public static System.Collections.Generic.IEnumerable<XElement> GetElements(this XElement element, XName childName)
        {
            return element?.Elements(childName) ?? Array.Empty<XElement>();
        }

        /// <summary>
        /// Check the existence of the given attribute name
        /// </summary>
        /// <param name="element"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        /// <example>bexists = e?.Attribute(name) != null</example>
        public static bool HasAttribute(this XElement element, string attributeName)
        {
            return element?.Attribute(attributeName) != null;
        }

        /// <summary>
        /// Reads the attribute value of the given attribute name. If the element is null or the attribute value doesn't exist return the specified value.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="attributeName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        /// <example>avalue = e?.Attribute(name)?.Value ?? defaultvalue</example>
        public static string GetAttributeValue(this XElement element, XName attributeName, string defaultValue = "")
        {
            var xa = element?.Attribute(attributeName);
            // An attribute that exists with an empty value returns that empty string, not the
            // default.
            return xa?.Value ?? defaultValue;
        }

        /// <summary>
        /// Reads the attribute value of the given attribute name. If the element is null or the attribute value doesn't exist return the specified value.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="attributeName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        /// <example>avalue = e?.Attribute(name)?.Value ?? defaultvalue</example>
        public static T GetAttributeValue<T>(this XElement element, string attributeName, T defaultValue = default)
        {
            var xa = element?.Attribute(attributeName);

            if (xa != null)
            {
                // Conversion failures from ConvertValue surface to the caller; the default is only
                // used when the attribute is missing.
                return xa.Value.ConvertValue<T>();
            }

            return defaultValue;
        }

        /// <summary>
        /// Reads the attribute value of the given attribute name. If the element is null or the attribute value doesn't exist return the specified value.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="attributeName"></param>
        /// <param name="separator">Used to seperate multiple values</param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        /// <example>avalue = e?.Attribute(name)?.Value?.Split(separator) ?? defaultvalue</example>
        public static string[] GetAttributeValueArray(this XElement element, string attributeName, char separator = ' ', string[] defaultValue = null)
        {
            var xa = element?.Attribute(attributeName);

            if (xa != null)
            {
                // Empty entries are kept, so "a  b" with the default space separator gives three
                // items, one of them empty.
                return xa.Value.Split(separator).ToArray();
            }

            return defaultValue;
        }

        /// <summary>
        /// Reads the attribute value of the given attribute name. If the element is null or the attribute value doesn't exist return the specified value.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="attributeName"></param>
        /// <param name="separator">Used to seperate multiple values</param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        /// <example>avalue = e?.Attribute(name)?.Value?.Split(separator) ?? defaultvalue</example>
        public static T[] GetAttributeValueArray<T>(this XElement element, string attributeName, char separator = ' ', T[] defaultValue = null)
        {
            var xa = element?.Attribute(attributeName);

            if (xa != null)
            {
                // Every piece, empty ones included, goes through ConvertValue, so doubled
                // separators reach the converter with an empty string.
                return xa.Value.Split(separator).Select(x => x.ConvertValue<T>()).ToArray();
            }

            return defaultValue;
        }

        /// <summary>
        /// Reads the value of the given element. If the element is null the result is the specified value.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        /// <example>v = e?.Value ?? dv</example>
        public static string GetValue(this XElement element, string defaultValue = default)
        {
            // Element.Value joins the text of all descendants, not only direct text.
            return element?.Value ?? defaultValue;
        }

        /// <summary>
        /// Reads the value of the given element. If the element is null the result is the specified value.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        /// <example>v = e?.Value ?? dv</example>
        public static T GetValue<T>(this XElement element, T defaultValue = default)
        {
            if (element != null)
            {
                // An existing but empty element is still converted; the default applies only when
                // the element is null.
                return element.Value.ConvertValue<T>();
            }

            return defaultValue;
        }

        /// <summary>
        /// Removes an element if the element is not null
        /// </summary>
        /// <param name="element"></param>
        /// <example>e?.Remove()</example>
        public static void RemoveSafe(this XElement element)
        {
            element?.Remove();
        }

        /// <summary>
        /// Sets the value of an attribute. If the element is null no set operation takes place.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="attributeName"></param>
        /// <param name="attributeValue"></param>
        /// <example>e?.SetAttributeValue(name, v)</example>
        public static void SetAttributeValueSafe(this XElement element, string attributeName, string attributeValue)
        {
            element?.SetAttributeValue(attributeName, attributeValue);
        }

        /// <summary>
        /// Sets the value of an element. If the element is null no set operation takes place.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        /// <example>e?.SetValue(v)</example>
        public static void SetValueSafe(this XElement element, object value)
        {
            element?.SetValue(value);
        }
    }
}
