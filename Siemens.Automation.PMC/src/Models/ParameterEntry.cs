/*
 * One parameter row built from a ParameterDataItem. It copies the item's texts, values and
 * parameter-set item, and it takes its read-only status from the item when the item is an
 * IProperty.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Models
{
    public class ParameterEntry
    {
        private string _onlineValue;

        public string DisplayText { get; }

        public string DisplayTextFull { get; }

        public string ProjectValue { get; set; }
        public string OnlineValue {
            get
            {
                // The stored online value is returned only when it is non-empty and differs from
                // ProjectValue; otherwise an empty string is returned. For example, project "10"
                // with online "10" reads back as "".
                if (_onlineValue.IsNotNullOrEmpty() && _onlineValue != ProjectValue)
                {
                    return _onlineValue;
                }

                return string.Empty;
            }
            set
            {
                _onlineValue = value;
            }
        }

        public string Name { get; }

        public string Description { get; }

        public IParameterSetItem ParameterSetItem { get; }
        public bool IsReadonly { get; set; }

        public ParameterDataItem ParameterDataItem { get; }

        public ParameterEntry(ParameterDataItem dataItem)
        {
            DisplayText = dataItem.DisplayText;
            ProjectValue = dataItem.ProjectValue;
            OnlineValue = dataItem.OnlineValue;
            DisplayTextFull = dataItem.PathDisplayText;
            Name = dataItem.Name;
            Description = dataItem.Description;
            ParameterSetItem = dataItem.ParameterSetItem;

            // For other item types, IsReadonly stays false until it is set.
            if (ParameterSetItem is IProperty property)
            {
                IsReadonly = property.ReadOnly;
            }
            ParameterDataItem = dataItem;
        }
    }
}
