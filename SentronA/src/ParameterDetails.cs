/*
 * Shows a reusable dialog with one parameter's details when a row in the expandable parameter list
 * is tapped, and lets the user edit the parameter's value there. A tap fills the dialog's views
 * and shows it. UpdateProjectValueView then picks a dropdown spinner or a text field and stores a
 * (param, isReadOnly, value) tuple in the control's Tag. OnTextChanged, the spinner handler and
 * OnClick read that Tag to compare and validate new input and to switch the Save button on or off.
 * A save that passes validation raises OnProjectValueSaved with the parameter, the raw text and
 * the auto-corrected value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using SentronA.Adapter;
using SentronA.Models;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using AlertDialog = Android.App.AlertDialog;

using View = Android.Views.View;

namespace SentronA
{
    /// <summary>
    /// One instance acts as the list's child-click listener, the Save/Cancel handler, the text
    /// watcher and the date picker callback, so every callback shares the same dialog and views.
    /// </summary>
    internal class ParameterDetails : Java.Lang.Object, ExpandableListView.IOnChildClickListener, IDialogInterfaceOnClickListener, ITextWatcher, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Built once in the constructor and shown again for each tapped parameter, so every view
        /// state must be set anew on each tap.
        /// </summary>
        private readonly AlertDialog _dialog;

        private readonly TextView _titleView;

        private readonly TextView _descriptionView;

        private readonly TextView _onlineValueView;

        private readonly TextView _valueView;

        private readonly TextView _readonlyView;

        private readonly TextView _valueInDeviceLabelView;

        private readonly LinearLayout _projectValueLayout;

        private readonly LinearLayout _onlineValueLayout;

        private readonly TextInputLayout _inputTextLayout;
        
        private readonly AndroidX.AppCompat.Widget.AppCompatSpinner _inputSpinner;
        
        private readonly EditText _inputText;
        
        private readonly Activity _activity;
        private readonly BreakerParameterAdapter _adapter;

        /// <summary>
        /// The tuple carries the parameter, the text the user entered and the value after
        /// AutoCorrectValue, in that order.
        /// </summary>
        public event EventHandler<(IParameterSetItem, string,string)> OnProjectValueSaved;

        /// <summary>
        /// Both dialog buttons route to OnClick on this instance; all child views are looked up in
        /// the passed layout, so it must contain every id used here.
        /// </summary>
        internal ParameterDetails(Activity activity, BreakerParameterAdapter adapter, View view)
        {
            _activity = activity;
            _adapter = adapter;

            var builder = new AlertDialog.Builder(_activity);
            _dialog = builder
                .SetPositiveButton(_activity.GetString(Resource.String.SaveCaption), this)
                .SetNegativeButton(_activity.GetString(Resource.String.CancelCaption), this)
                .SetView(view)
                .Create();

            _titleView = view.FindViewById<TextView>(Resource.Id.parameter_title);
            _descriptionView = view.FindViewById<TextView>(Resource.Id.parameter_description);
            _valueInDeviceLabelView = view.FindViewById<TextView>(Resource.Id.value_in_device_label);
            _onlineValueLayout = view.FindViewById<LinearLayout>(Resource.Id.onlineValueLayout);
            _projectValueLayout = view.FindViewById<LinearLayout>(Resource.Id.projectValueLayout);
            _onlineValueView = view.FindViewById<TextView>(Resource.Id.value_in_device);
            _valueView = view.FindViewById<TextView>(Resource.Id.parameter_value);
            _readonlyView = view.FindViewById<TextView>(Resource.Id.readonly_note);
            _inputTextLayout = view.FindViewById<TextInputLayout>(Resource.Id.inputTextLayout);
            _inputSpinner = view.FindViewById<AndroidX.AppCompat.Widget.AppCompatSpinner>(Resource.Id.inputSpinner);
            _inputText = view.FindViewById<EditText>(Resource.Id.input_text);
            _inputSpinner.ItemSelected += InputSpinner_ItemSelected;
        }

        /// <summary>
        /// Keeps Save enabled only while the selected entry differs from the value the dialog
        /// opened with; for example, opening with "On" and picking "Off" enables it, and picking
        /// "On" again disables it.
        /// </summary>
        private void InputSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var dropdown = sender as AndroidX.AppCompat.Widget.AppCompatSpinner;
            // The Tag is null until UpdateProjectValueView has set it, so selections made before
            // that are ignored.
            var tag = dropdown?.Tag as ObjectHolder<(IParameterSetItem parameter, bool isReadOnly, string value)>;
            if (tag != null)
            {
                var (param, _, value) = tag.Value;
                var property = param as IProperty;
                // The position is mapped through the same visible-entry filter the spinner adapter
                // uses, so positions line up with what the spinner shows.
                var text = GetVisibleDropdowns(property).ElementAt(e.Position).GetText(LanguageHandler.CurrentUiCulture);

                _dialog.GetButton((int) DialogButtonType.Positive).Enabled = text != value;
            }
        }

        /// <summary>
        /// Blocks on the async visibility filter and returns only the entries whose IsVisibleAsync
        /// is true.
        /// </summary>
        private IEnumerable<IParameterSetItem> GetVisibleDropdowns(IProperty property) =>
            property.DropDownList.WhereAsync(x => x.IsVisibleAsync()).ConfigureAwait(false).GetAwaiter().GetResult();

        /// <summary>
        /// Fills the dialog from the adapter's details for the tapped child and shows it on the UI
        /// thread. Returning false leaves the click unmarked as handled.
        /// </summary>
        bool ExpandableListView.IOnChildClickListener.OnChildClick(ExpandableListView parent, View clickedView,
            int groupPosition, int childPosition, long id)
        {
            var paramDetails = _adapter.GetParameterDetails(groupPosition, childPosition);
            _activity.RunOnUiThread(delegate
            {
                _titleView.TextFormatted = paramDetails.title.ToHtmlCharSequence();
                _descriptionView.Text = paramDetails.description;
                // The parameter named "MLFB" always gets the online layout as read-only, with the
                // text input disabled and Save off.
                if (paramDetails.itemParam.Name == "MLFB")
                {
                    _onlineValueLayout.Visibility = ViewStates.Visible;
                    _projectValueLayout.Visibility = ViewStates.Gone;
                    _valueInDeviceLabelView.Visibility = ViewStates.Gone;
                    _readonlyView.Visibility = ViewStates.Visible;
                    _onlineValueView.TextFormatted = paramDetails.value.ToHtmlCharSequence();
                    // Markup is stripped from the project value so it can match the plain-text
                    // spinner entries or fill the text field.
                    UpdateProjectValueView(paramDetails.itemParam, isReadOnly: true, paramDetails.valueInProject.ToHtmlCharSequence().ToString());
                    _inputText.Enabled = false;
                    _dialog.Show();
                    // Save starts disabled each time the dialog is shown and is enabled only by a
                    // changed spinner choice or valid typed text.
                    _dialog.GetButton((int) DialogButtonType.Positive).Enabled = false;
                }
                else
                {
                    // When there is no device value, its label and text are hidden instead of
                    // showing an empty line.
                    if (paramDetails.value.IsNullOrEmpty())
                    {
                        _onlineValueView.Visibility = ViewStates.Gone;
                        _valueInDeviceLabelView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        _onlineValueView.Visibility = ViewStates.Visible;
                        _valueInDeviceLabelView.Visibility = ViewStates.Visible;
                    }

                    // While runtime visibility applies, the online layout with an editable project
                    // value is shown; otherwise only the project value is shown as plain text,
                    // with no input control.
                    if (DevicePropertyHandler.IsVisibleBasedOnRuntime(paramDetails.itemParam, _adapter.IsRuntimeActive))
                    {
                        _onlineValueLayout.Visibility = ViewStates.Visible;
                        _projectValueLayout.Visibility = ViewStates.Gone;
                        _onlineValueView.TextFormatted = paramDetails.value.ToHtmlCharSequence();
                        UpdateProjectValueView(paramDetails.itemParam, paramDetails.isReadOnly, paramDetails.valueInProject.ToHtmlCharSequence().ToString());
                    }
                    else
                    {
                        _onlineValueLayout.Visibility = ViewStates.Gone;
                        _projectValueLayout.Visibility = ViewStates.Visible;
                        _valueView.TextFormatted = paramDetails.valueInProject.ToHtmlCharSequence();
                    }

                    // The read-only note follows the parameter's own flag here, not the forced
                    // read-only of the "MLFB" branch.
                    _readonlyView.Visibility = paramDetails.isReadOnly.ToViewState();
                    _dialog.Show();
                    _dialog.GetButton((int) DialogButtonType.Positive).Enabled = false;
                }
            });
            return false;
        }

        /// <summary>
        /// Chooses the input control for the value. Properties with a dropdown list get a spinner
        /// pre-selected at the current value, and all others get a text field.
        /// </summary>
        private void UpdateProjectValueView(IParameterSetItem param, bool isReadOnly, string value)
        {
            // Handle if param dropdown
            var property = param as IProperty;
            if (property?.DropDownList != null)
            {
                var adapter = new PropertyDropdownValueAdapter(_activity, property);
                _inputSpinner.Adapter = adapter;
                // Stores the original value for the spinner handler and OnClick to compare
                // against.
                _inputSpinner.Tag = new ObjectHolder<(IParameterSetItem parameter, bool isReadOnly, string value)>((param, isReadOnly, value));
                _inputSpinner.Visibility = ViewStates.Visible;
                _inputTextLayout.Visibility = ViewStates.Gone;

                _inputSpinner.Enabled = !isReadOnly;
                // Returns -1 when the value is not among the visible entries.
                var i = adapter.GetItemPositionByName(value);
                _inputSpinner.SetSelection(i);
            }
            else
            {
                _inputSpinner.Visibility = ViewStates.Gone;
                _inputTextLayout.Visibility = ViewStates.Visible;

                // Both the layout and the EditText get the tuple: OnClick reads the layout's copy
                // and OnTextChanged reads the EditText's.
                _inputTextLayout.Tag = new ObjectHolder<(IParameterSetItem parameter, bool isReadOnly, string value)>((param, isReadOnly, value));
                _inputText.Tag = new ObjectHolder<(IParameterSetItem parameter, bool isReadOnly, string value)>((param, isReadOnly, value));
                _inputTextLayout.Enabled = !isReadOnly;
                if (!isReadOnly)
                {
                    StyleInputText(property);
                    _inputText.AddTextChangedListener(this);
                }
                else
                {
                    // Clears any length filter left over from a text parameter shown earlier in
                    // this reused dialog.
                    _inputText.SetFilters(new IInputFilter[0]);
                    _dialog.Window.SetSoftInputMode(SoftInput.AdjustPan);
                }

                // The cursor goes to the end; for "12.5" it lands at position 4. The text watcher
                // ignores this programmatic change because the field is not focused.
                _inputText.SetText(value, TextView.BufferType.Normal);
                _inputText.SetSelection(value.Length);
            }
        }

        /// <summary>
        /// Sets the keyboard type and the input filters from the property's value and display
        /// format. It must run before the value is placed in the field, because the date branch
        /// overwrites the text.
        /// </summary>
        private void StyleInputText(IProperty property)
        {
            // Format Text
            _inputText.Click -= InputText_Click;
            // Filters are reset first so a text limit from a previous parameter never applies to
            // the current one.
            _inputText.SetFilters(new IInputFilter[0]);
            if (property.ValueFormat == ValueFormat.Float || property.ValueFormat == ValueFormat.Int ||
                property.ValueFormat == ValueFormat.Enum)
            {
                // Hex display leaves out the decimal flag; other displays allow a sign and a
                // decimal point.
                if (property.DisplayFormat == DisplayFormat.Hex)
                {
                    _inputText.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned;
                }
                else
                {
                    _inputText.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned | InputTypes.NumberFlagDecimal;
                }
            }
            else if (property.ValueFormat == ValueFormat.Long)
            {
                // Long values get no sign flag, and in hex display no decimal flag either.
                if (property.DisplayFormat == DisplayFormat.Hex)
                {
                    _inputText.InputType = InputTypes.ClassNumber;
                }
                else
                {
                    _inputText.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                }
            }
            else if (property.ValueFormat == ValueFormat.DateTime || property.ValueFormat == ValueFormat.Date)
            {
                _inputText.Text = DateTime.Now.ToString("d", LanguageHandler.CurrentUiCulture);
                // The Click handler is detached above on every call and attached only for dates.
                _inputText.Click += InputText_Click;
            }
            else if (property.ValueFormat == ValueFormat.Text)
            {
                _inputText.InputType = InputTypes.ClassText | InputTypes.TextFlagMultiLine;
                // The property's MaxValue serves as the maximum number of characters.
                _inputText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(property.MaxValue.ToInt()) });
            }
        }

        private void InputText_Click(object sender, EventArgs e)
        {
            OnClickDateEditText();
        }

        private void OnClickDateEditText()
        {
            DateTime today = DateTime.Now;
            // DatePickerDialog counts months from 0, so the current month is shifted down by one.
            DatePickerDialog datePickerDialog = new DatePickerDialog(_activity, this, today.Year, today.Month - 1, today.Day);
            datePickerDialog.Show();
        }
        /// <summary>
        /// Handles both dialog buttons. Save reads the new value from whichever control is visible,
        /// validates it through the property's formatter, and then raises OnProjectValueSaved or
        /// shows the error.
        /// </summary>
        public void OnClick(IDialogInterface dialog, int which)
        {
            // -2 is Android's negative-button constant, so Cancel just dismisses the dialog.
            if (which == -2)
            {
                dialog.Dismiss();
                return;
            }

            // Get new value
            string newValue;
            (IParameterSetItem param, bool isReadOnly, string value) tag;
            IProperty property;
            // The visible control decides where the value and tuple come from; only one of the two
            // is visible, as set by UpdateProjectValueView.
            if (_inputTextLayout.Visibility == ViewStates.Visible)
            {
                newValue = _inputText.Text;
                tag = (_inputTextLayout.Tag as ObjectHolder<(IParameterSetItem parameter, bool isReadOnly, string value)>).Value;
                // The property is resolved again for the current runtime state, so validation uses
                // the same property that OnTextChanged checks against.
                property = DevicePropertyHandler.GetProperty(tag.param, _adapter.IsRuntimeActive);
            }
            else
            {
                tag = (_inputSpinner.Tag as ObjectHolder<(IParameterSetItem parameter, bool isReadOnly, string value)>).Value;
                property = DevicePropertyHandler.GetProperty(tag.param, _adapter.IsRuntimeActive);
                // The spinner position is mapped through the visible-entry filter, matching the
                // order the adapter built its list in.
                newValue = GetVisibleDropdowns(property).ElementAt(_inputSpinner.SelectedItemPosition).GetText(LanguageHandler.CurrentUiCulture);
            }

            // An unchanged value raises no event.
            if (newValue == tag.value)
            {
                // Dialog dismissed
                return;
            }

            // Validate new value
            var formatter = FormatterFactory.GetFormatter(property);
            // The formatter both validates the text and returns the parsed value used for
            // auto-correction.
            var status = formatter.TryGetValidParameterValue(newValue, out var validValue);
            if (status == PropertyValueValidationStatus.Ok)
            {
                // Set new value
                _inputTextLayout.Error = null;
                _inputTextLayout.ErrorEnabled = false;
                // Subscribers receive both the typed text and this corrected form.
                var correctedValue = formatter.AutoCorrectValue(validValue);
                dialog.Dismiss();
                
                tag.value = newValue;
                OnProjectValueSaved?.Invoke(this, (tag.param, newValue, correctedValue));
                return;
            }

            // Validate unsuccessful, show error
            HandleValidationFailures(status, property);
        }

        /// <summary>
        /// Shows a field error for the high-limit, low-limit and format statuses; any other status
        /// leaves the error display as it was.
        /// </summary>
        private void HandleValidationFailures(PropertyValueValidationStatus status, IProperty property)
        {
            if (status == PropertyValueValidationStatus.HighLimitViolation)
            {
                var errorText = _activity.GetString(Resource.String.FIELD_HIGHER_THAN_MAX_VALUE);
                _inputTextLayout.ErrorEnabled = true;
                // Only the maximum is passed to the message, using the default ToString.
                _inputTextLayout.Error = string.Format(errorText, property.MaxValue.ToString());
            }
            else if (status == PropertyValueValidationStatus.LowLimitViolation)
            {
                var errorText = _activity.GetString(Resource.String.FIELD_LOWER_THAN_MIN_VALUE);
                _inputTextLayout.ErrorEnabled = true;
                // The low-limit message receives both minimum and maximum, formatted in the UI
                // culture.
                _inputTextLayout.Error = string.Format(errorText, property.MinValue.ToString(LanguageHandler.CurrentUiCulture),
                    property.MaxValue.ToString(LanguageHandler.CurrentUiCulture));
            }
            else if (status == PropertyValueValidationStatus.FormatInvalid)
            {
                var errorText = _activity.GetString(Resource.String.FIELD_FORMAT_INVALID);
                _inputTextLayout.ErrorEnabled = true;
                _inputTextLayout.Error = errorText;
            }
        }

        public void AfterTextChanged(IEditable s)
        {
            System.Console.WriteLine("AfterTextChanged");
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
            System.Console.WriteLine("BeforeTextChanged");
        }

        /// <summary>
        /// Turns '.' into the culture's decimal separator; for example, in a culture that uses ',',
        /// "1.5" becomes "1,5" with the cursor at 3. SetText fires OnTextChanged again, but that
        /// pass finds no '.', so it stops.
        /// </summary>
        private void FixDecimalSeparator()
        {
            // Only fix if it contains a non-matching decimal separator
            if (_inputText.Text.Contains('.') && CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".")
            {
                // Replace decimal separator and update cursor position
                var replacedText = _inputText.Text.Replace('.', Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                _inputText.SetText(replacedText, TextView.BufferType.Normal);
                _inputText.SetSelection(replacedText.Length);
            }
        }

        /// <summary>
        /// Runs live validation on every user edit and enables Save only when the current text is
        /// valid.
        /// </summary>
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            // OnTextChanged gets triggered by many events, including internal programmatic ones.
            // Check if input text is focused, i.e. user is actually typing.
            if (_inputText.IsFocused)
            {
                (IParameterSetItem param, bool isReadOnly, string value) tag = (_inputText.Tag as ObjectHolder<(IParameterSetItem parameter, bool isReadOnly, string value)>).Value;
                // For a read-only field, any shown error is cleared and the Save button is left
                // untouched.
                if (tag.isReadOnly)
                {
                    // Clear error message if typing while being readonly
                    _inputTextLayout.Error = null;
                    _inputTextLayout.ErrorEnabled = false;
                    return;
                }
                
                // Validate input value using text formatter
                var p = DevicePropertyHandler.GetProperty(tag.param, _adapter.IsRuntimeActive);

                // Fix decimal separator only for numeric values to avoid messing up text field.
                if (p.ValueFormat == ValueFormat.Float || p.ValueFormat == ValueFormat.Int ||
                    p.ValueFormat == ValueFormat.Enum || p.ValueFormat == ValueFormat.Long)
                {
                    // The separator is fixed before validating, so the formatter sees the
                    // culture's form of the number.
                    FixDecimalSeparator();
                }
                
                var value = _inputText.Text;
                var formatter = FormatterFactory.GetFormatter(p);

                // Check if a valid value, clear error flag, and enable 'Save' button
                var validationStatus = formatter.TryGetValidParameterValue(value, out _);
                // A valid entry enables Save even if it equals the original value; OnClick then
                // returns without raising the event.
                if (validationStatus == PropertyValueValidationStatus.Ok)
                {
                    _inputTextLayout.Error = null;
                    _inputTextLayout.ErrorEnabled = false;
                    _dialog.GetButton((int) DialogButtonType.Positive).Enabled = true;
                    return;
                }

                // validate unsuccessful, show error
                HandleValidationFailures(validationStatus, p);

                // Disable 'Save' button
                _dialog.GetButton((int) DialogButtonType.Positive).Enabled = false;
            }
        }

        /// <summary>
        /// Writes the chosen date into the text field as a short date in the UI culture.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            // The picker's month is 0-based, so month 0 becomes January.
            DateTime date = new DateTime(year, month + 1, dayOfMonth);
            _inputText.Text = date.ToString("d", LanguageHandler.CurrentUiCulture);
        }
    }
}
