/*
 * Holds what was read from a connected device (product name, order number, firmware version and a
 * bag of named values) and compares it with the project's configured properties. Callers add
 * values with Add, then call Validate() and chain OrderNumber, Firmware and Property calls on the
 * returned Validation, each of which records a mismatch message together with an action that
 * writes the device value into the property. QueryDifferences then either continues the context's
 * queue at once or asks the user whether to apply the recorded writes. The Validation instance is
 * cached, so its list of differences is shared by every Validate() call on the same object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com
{
    public class DeviceInformation
    {
        /// <summary>
        /// Optional and only passed along to the feedback query so the prompt can be tied to a
        /// device; it may stay null.
        /// </summary>
        private readonly IDevice _device;
        /// <summary>
        /// Created lazily by Validate() and never reset, so differences recorded in one validation
        /// pass remain in later passes.
        /// </summary>
        private Validation _validation;
        private readonly Dictionary<string, object> _propertyBag = new Dictionary<string, object>();

        /// <summary>
        /// Chooses between the exact major.minor match and the looser major-only ceiling in
        /// IsFirmwareSupported.
        /// </summary>
        public bool IsStrictFirmwareCheck { get; set; } = true;

        public DeviceInformation(IDevice device = null)
        {
            _device = device;
        }

        public string ProductName { get; set; }
        public string OrderNumber { get; set; }
        public DeviceVersion FirmwareVersion { get; set; }

        /// <summary>
        /// Null values are skipped rather than stored, so Contains stays false for them; a repeated
        /// name overwrites the earlier value, and returning this lets calls be chained.
        /// </summary>
        public DeviceInformation Add(string name, object value)
        {
            if (value != null)
            {
                _propertyBag[name] = value;
            }
            return this;
        }

        public bool Contains(string dataPointName)
        {
            return _propertyBag.ContainsKey(dataPointName);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an unknown name, while a stored value of
        /// another type yields null through the as cast.
        /// </summary>
        public T Get<T>(string name) where T : class
        {
            return _propertyBag[name] as T;
        }

        public bool IsProductName(string productName)
        {
            return ProductName == productName;
        }

        public bool IsProductName(string[] productNames)
        {
            return !ProductName.IsNotNullOrEmpty() || productNames.Contains(ProductName);
        }

        /// <summary>
        /// A null list counts as unsupported; otherwise the order number must be one of the list's
        /// values.
        /// </summary>
        public bool IsOrderNumberSupported(IDropDownList variantList)
        {
            if (variantList == null)
            {
                return false;
            }

            return variantList.ContainsValue(OrderNumber);
        }

        public bool IsFirmwareSupported(IDropDownList firmwareList)
        {
            if (firmwareList == null)
            {
                return false;
            }

            // Example: device firmware 2.3.1 becomes "2.3" and must be present as a value in the
            // list.
            if (IsStrictFirmwareCheck)
            {
                // Requirement: same major.minor version, patch version don't care
                return firmwareList.ContainsValue(FirmwareVersion.ToVersion().ToString(2));
            }
            else
            {
                // Only the list's last entry is used as the upper bound; if it is not an
                // IDropDownListItem the empty string fails to parse below and the result is false.
                string lastVersionString = firmwareList.LastOrDefault() is IDropDownListItem lastListItem ? lastListItem.ValueMember : "";

                if (!Version.TryParse(lastVersionString, out Version lastFirmware))
                {
                    return false;
                }
                // Only the major parts are compared, so with a last entry of "2.5", device
                // firmware 2.9 passes and 3.0 fails.
                if (FirmwareVersion.ToVersion().Major > lastFirmware.Major)
                {
                    return false;
                }

                return true;
            }
        }

        public Validation Validate()
        {
            return _validation ?? (_validation = new Validation(this));
        }

        public class Validation
        {
            private readonly DeviceInformation _deviceInformation;
            /// <summary>
            /// Each entry keeps the property, its formatted mismatch text and a deferred write, so
            /// one list serves both the message and the synchronization.
            /// </summary>
            private readonly List<(IProperty Property, string Message, Func<Task> Action)> _differences
                = new List<(IProperty, string, Func<Task>)>(16);

            [Flags]
            public enum Differences
            {
                Ignore = 0,
                Display = 1 << 0,
                Synchronize = 1 << 1,

                Default = Display | Synchronize,
            }

            public Validation(DeviceInformation deviceInformation) { _deviceInformation = deviceInformation; }

            public bool IsEqual => _differences.Count == 0;
            public bool IsDifferent => !IsEqual;

            /// <summary>
            /// Joins the messages in the order they were recorded; each message already ends with a
            /// line break.
            /// </summary>
            public string GetDifferenceText()
            {
                StringBuilder builder = new StringBuilder();
                foreach ((IProperty property, string message, var action) in _differences)
                {
                    builder.Append(message);
                }
                return builder.ToString();
            }

            /// <summary>
            /// Returns at once; when differences exist, the user's answer and the writes run on a
            /// background task that finishes the queue with either Continue or SetException.
            /// </summary>
            public Validation QueryDifferences(DeviceActionContext context)
            {
                if (IsDifferent)
                {
                    Task.Run(async () =>
                    {
                        try
                        {
                        FeedbackChoice choice = await context.Feedback.QueryAsync(Resource.ConfigurationMismatch_CAT_MESSAGE, GetDifferenceText(), FeedbackChoice.Yes | FeedbackChoice.No, _deviceInformation._device).ConfigureAwait(false);
                        // Declining leaves the project unchanged and fails the queued action with
                        // the difference text as details.
                        if (choice == FeedbackChoice.No)
                        {
                            context.Queue.SetException(new DeviceActionException(_ => "Configuration mismatch", _ => GetDifferenceText()));
                            return;
                        }
                        // The writes run one after another, in recording order, inside the scope
                        // returned by Changes()?.Begin() on the context's device.
                        await Using.Async(context.Device.Changes()?.Begin(), async () =>
                        {
                            foreach ((IProperty property, string message, var action) in _differences)
                            {
                                await action().ConfigureAwait(false);
                            }
                        }).ConfigureAwait(false);

                        // Reached only after every write has completed; an exception from the
                        // prompt or any write goes to the catch below instead.
                        context.Queue.Continue();
                        }
                        catch (Exception ex)
                        {
                            context.Queue.SetException(new DeviceActionException(_ => ex.Message, _ => ex.ToString()));
                        }
                    });
                }
                else
                {
                    context.Queue.Continue();
                }
                return this;
            }

            /// <summary>
            /// The project's variant value in storage form is the expected side, and no drop-down
            /// fallback is used when it is written back.
            /// </summary>
            public Validation OrderNumber(IProperty variantProperty)
            {
                string actualVariant = _deviceInformation.OrderNumber;
                string expectedVariant = variantProperty.Value.ToStorageString();
                Property(variantProperty, actualVariant, expectedVariant, DropDownListValueFallback.None);
                return this;
            }

            /// <summary>
            /// Both sides are cut to major.minor, so differing patch levels such as 2.3.1 and 2.3.4
            /// are not reported; the write uses the LastVisible fallback.
            /// </summary>
            public Validation Firmware(IProperty firmwareProperty)
            {
                string actualFirmware = _deviceInformation.FirmwareVersion.ToVersion().ToString(2);
                string expectedFirmware = firmwareProperty.Value.ToDeviceVersion().ToVersion().ToString(2);
                Property(firmwareProperty, actualFirmware, expectedFirmware, DropDownListValueFallback.LastVisible);
                return this;
            }

            /// <summary>
            /// Properties with no matching value in the bag are skipped without recording anything.
            /// </summary>
            public Validation Property(IProperty property)
            {
                if (_deviceInformation._propertyBag.TryGetValue(property.Name, out object value))
                {
                    string actual = value.ToString();
                    // Enums are compared by their underlying number, so an enum value whose
                    // underlying value is 2 compares as "2" rather than by its name.
                    if (value.GetType().IsEnum)
                    {
                        actual = Convert.ChangeType(value, value.GetType().GetEnumUnderlyingType()).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    return Property(actual, property);
                }

                return this;
            }

            /// <summary>
            /// Booleans are turned into "1" or "0" so they can be compared with the property's
            /// storage string.
            /// </summary>
            public Validation Property(bool actual, IProperty property)
            {
                string expected = property.Value.ToStorageString();
                Property(property, actual ? "1" : "0", expected, DropDownListValueFallback.None);
                return this;
            }

            public Validation Property(string actual, IProperty property, DropDownListValueFallback fallback = DropDownListValueFallback.None)
            {
                string expected = property.Value.ToStorageString();
                Property(property, actual, expected, fallback);
                return this;
            }

            /// <summary>
            /// Compares by ordinal string equality and records nothing when the two sides match.
            /// </summary>
            private void Property(IProperty property, string actual, string expected, DropDownListValueFallback fallback)
            {
                if (actual != expected)
                {
                    // Online is the value read from the device and Offline is the project value;
                    // the padding aligns the colons, giving "  Online : …" and "  Offline: …".
                    const string online = "Online";
                    const string offline = "Offline";
                    var dropDownList = (property as IValueFormat)?.DropDownList?.DropDownList;
                    var builder = new StringBuilder();
                    builder.AppendFormat("{0}:", property.GetText(System.Globalization.CultureInfo.CurrentUICulture));
                    builder.AppendLine();
                    // When the property has a drop-down list, the value's display text is shown,
                    // and the raw value is used when no text is found.
                    builder.AppendFormat("  {0}{1}: {2}", online, new string(' ', Math.Max(0, offline.Length - online.Length)), dropDownList?.GetTextByValue(actual) ?? actual);
                    builder.AppendLine();
                    builder.AppendFormat("  {0}{1}: {2}", offline, new string(' ', Math.Max(0, online.Length - offline.Length)), dropDownList?.GetTextByValue(expected) ?? expected);
                    builder.AppendLine();
                    // The deferred write copies the device value into the project property, so
                    // accepting the differences makes the project match the device.
                    _differences.Add((property, builder.ToString(), async () => await property.Value.SetValueAsync(actual, false, fallback).ConfigureAwait(false)));
                }
            }
        }
    }
}
