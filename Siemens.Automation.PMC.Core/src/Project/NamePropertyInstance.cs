/*
 * Exposes the name of the owning project item as a text property of the parameter set, so the name
 * can be shown and edited like any other parameter. Reads and writes go through a lazily created
 * delegating value that calls the container's Name getter and setter. The other IProperty,
 * IValueContext and IValueFormat members return fixed text-format answers and ignore assignments.
 * Only the read-only tags and the tag expression come from the wrapped NameProperty definition.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;
using System.Globalization;

namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// Instance implementation which provides access to the device name by using the 'Name' callback.
    /// </summary>
    public class NamePropertyInstance : ParameterSetItemInstance, IProperty, IValueContext
    {
        /// <summary>
        /// Null until IStorageItem.Value is first read; the value created then is reused
        /// afterwards.
        /// </summary>
        private IParameterSetItemValue _value;

        /// <summary>
        /// Casts the base Item; Create builds this class for NameProperty items, so the cast holds
        /// for instances made there.
        /// </summary>
        private NameProperty NameProperty
        {
            get
            {
                return (NameProperty)Item;
            }
        }

        internal NamePropertyInstance(IParameterSetItemInstances? instances, ParameterSetItem item)
             : base(instances!, item)
        {
        }

        #region IProperty

        IParameterSetItemValue IStorageItem.Value
        {
            get
            {
                // The delegates read and write Instances.Container.Name at call time rather than
                // holding a copy, so renames made elsewhere show through this value.
                return _value ?? (_value = new ParameterSetItemValueDelegatingInstance<string>(this,
                    getter: () => Instances!.Container!.Name,
                    setter: name => Instances!.Container!.Name = name));
            }
        }

        IProjectItem IValueContext.ProjectItem
        {
            get
            {
                return Instances!.Container;
            }
        }

        string IValueContext.Name
        {
            get
            {
                return "Name";
            }
        }

        string IValueContext.Default
        {
            get
            {
                // Blocks on the asynchronous default-text lookup of the container's type id,
                // passing null as its argument.
                return Instances!.Container!.TypeId.GetDefaultTextAsync(null).Result;
            }
        }

        IDropDownList IValueContext.DropDownList
        {
            get
            {
                return null!;
            }
        }

        ValueFormat IValueContext.ValueFormat
        {
            get
            {
                return ValueFormat.Text;
            }
        }

        DisplayFormat IValueFormat.DisplayFormat
        {
            get
            {
                return DisplayFormat.Text;
            }
            // Assignments are ignored; the display format stays Text.
            set
            {
            }
        }

        IDropDownList IValueFormat.DropDownList
        {
            get
            {
                return null!;
            }
        }

        float IValueFormat.ScaleFactor
        {
            get
            {
                return 1;
            }
            set
            {
            }
        }

        string IValueFormat.Unit
        {
            get
            {
                return "";
            }
        }

        ValueFormat IValueFormat.ValueFormat
        {
            get
            {
                return ValueFormat.Text;
            }
        }

        /// <summary>
        /// Accepts every value without inspecting it or the channel value.
        /// </summary>
        bool IValueFormat.VerifyValue(object? value, ChannelValue channelValue, CultureInfo culture)
        {
            return true;
        }

        string IProperty.ConformanceExpression
        {
            get
            {
                return "";
            }
        }

        string IProperty.Default
        {
            get
            {
                return "";
            }
            // The setter discards the value, so the getter keeps returning an empty string, unlike
            // IValueContext.Default, which asks the container's type id.
            set
            {
            }
        }

        string IProperty.DefaultExpression
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        /// <summary>
        /// The bounds are fixed at 1 and ProjectItem.MaxNameLength; these setters and the
        /// expression setters discard assignments, and the expression getters return empty strings.
        /// </summary>
        ExtremeValue IProperty.MinValue
        {
            get
            {
                return new ExtremeValue(1);
            }
            set
            {
            }
        }

        string IProperty.MinValueExpression
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        ExtremeValue IProperty.MaxValue
        {
            get
            {
                return new ExtremeValue(ProjectItem.MaxNameLength);
            }
            set
            {
            }
        }

        string IProperty.MaxValueExpression
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        /// <summary>
        /// Never reports read-only by itself; read-only state can only come through the tags below,
        /// which are taken from the NameProperty definition.
        /// </summary>
        bool IProperty.ReadOnly
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        string?[]? IProperty.ReadOnlyTags
        {
            get
            {
                return NameProperty.ReadOnlyTags;
            }
        }

        TagExpression IProperty.ReadOnlyTagExpression
        {
            get
            {
                return NameProperty.ReadOnlyTagExpression;
            }
        }

        #endregion
    }
}
