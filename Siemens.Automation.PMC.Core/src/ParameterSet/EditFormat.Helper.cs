/*
 * Looks up the items of a drop-down list by name, by ValueMember or by culture-specific text,
 * where each item's ValueMember string comes from an XML attribute. When several items share a
 * key, the first match wins. Clone builds or fills a target of the concrete type, copies its own
 * fields into it and then hands it to the base class. Init works the same way, running the base
 * loading first and then reading the item's own attribute.
 */
using System.Linq;
using System.Reactive.Subjects;
using System.Xml.Linq;
using NodaTime;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class DropDownList : ParameterSetItem
    {
        public bool ContainsValue(string value)
        {
            // Cast is lazy, so an InvalidCastException is thrown only if enumeration reaches a
            // child that is not a DropDownListItem before a match is found.
            return this.Cast<DropDownListItem>().Any(x => x.ValueMember == value);
        }

        public DropDownListItem GetItemByName(string name)
        {
            // Matches any child by Name. A first match that is not a DropDownListItem gives null
            // instead of an exception.
            return this.FirstOrDefault(x => x.Name == name) as DropDownListItem;
        }

        public DropDownListItem GetItemByValue(string value)
        {
            return this.Cast<DropDownListItem>().FirstOrDefault(x => x.ValueMember == value);
        }

        /// <summary>
        /// Returns defaultValue only when no item carries the value, so a found item never falls
        /// back to it and its ValueMember is parsed as T.
        /// </summary>
        public T? GetItemByValue<T>(string value, T defaultValue = default) where T : struct
        {
            var i = GetItemByValue(value);
            return (i != null)
                ? i.ValueMember.Parse<T>(false)
                : defaultValue;
        }

        public DropDownListItem GetItemByText(string text, System.Globalization.CultureInfo culture)
        {
            return this.Cast<DropDownListItem>().FirstOrDefault(x => x.GetText(culture) == text);
        }

        public string GetTextByName(string name, System.Globalization.CultureInfo culture)
        {
            // An unknown name and a null text both give an empty string, never null.
            return this.Cast<DropDownListItem>().FirstOrDefault(x => x.Name == name)?.GetText(culture) ?? "";
        }

        public string GetTextByValue(string value, System.Globalization.CultureInfo culture = null)
        {
            return this.Cast<DropDownListItem>().FirstOrDefault(x => x.ValueMember == value)?
                .GetText(culture) ?? "";
        }

        public string GetValueByName(string name, string defaultValue = "")
        {
            // Also returns defaultValue when the matching item's ValueMember is null.
            return this.Cast<DropDownListItem>().FirstOrDefault(x => x.Name == name)?.ValueMember ?? defaultValue;
        }

        protected override ParameterSetItem Clone(bool isDeep, ParameterSetItem cloneInto)
        {
            // cloneInto is set when a derived type clones itself; otherwise a fresh DropDownList
            // becomes the target.
            var into = (DropDownList)(cloneInto ?? new DropDownList());
            return base.Clone(isDeep, into);
        }
    }

    public class DropDownListItem : ParameterSetItem
    {
        public string ValueMember { get; set; }

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);
            this.ValueMember = StaticStringFactory.Get(elementItem.GetAttributeValue("ValueMember"));
            return this;
        }

        protected override ParameterSetItem Clone(bool isDeep, ParameterSetItem cloneInto)
        {
            var into = (DropDownListItem)(cloneInto ?? new DropDownListItem());
            // ValueMember is copied before base.Clone, so the target is complete when the base
            // returns it.
            into.ValueMember = this.ValueMember;
            return base.Clone(isDeep, into);
        }
    }
}
