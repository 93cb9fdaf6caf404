/*
 * Asks the user for a numeric Bluetooth password in a non-cancelable dialog and hands the result
 * back as a task. The dialog needs an activity stored through RegisterActivity; without one the
 * task returns (false, 0) at once. The dialog is built and shown on the UI thread. The task
 * completes only when OK is pressed with text that parses as a uint.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Widget;
using Google.Android.Material.TextField;
using Java.Security;
using Siemens.Automation.PMC.Device.TD400;
using Siemens.Automation.PMC;

namespace SentronA.Bluetooth
{
    internal class PasswordCheckFeedback : IPasswordCheckFeedback
    {
        /// <summary>
        /// Static, so every instance uses the activity that was registered last.
        /// </summary>
        private static Activity _activity;

        public static void RegisterActivity(Activity activity)
        {
            _activity = activity;
        }

        public static void UnregisterActivity()
        {
            _activity = null;
        }

        public Task<(bool, uint)> UserFeedback()
        {
            if (_activity == null)
                return Task.FromResult((false, 0u));

            var tcs = new TaskCompletionSource<(bool abort, uint pwd)>();
            var view = _activity.LayoutInflater.Inflate(Resource.Layout.PasswordInputDialog, null);
            var layout = view.FindViewById<TextInputLayout>(Resource.Id.inputLayout);
            var pwdEdit = view.FindViewById<EditText>(Resource.Id.inputDialogEditText);
            var alertDialogBuilder = new Android.App.AlertDialog.Builder(_activity);
            alertDialogBuilder.SetView(view);
            alertDialogBuilder.SetCancelable(false)
                .SetPositiveButton("OK", delegate
                {
                    // Text that fails uint parsing, such as 4294967296, shows the rule message
                    // instead of completing the task.
                    if (!uint.TryParse(pwdEdit.Text, out var pwd))
                    {
                        layout.Error = _activity.GetString(Resource.String.BluetoothPasswordRule);
                        return;
                    }
                    tcs.SetResult((true, pwd));
                });

            // Dialogs must be created and shown on the UI thread, and UserFeedback may be called
            // from another thread, so this code runs through RunOnUiThread.
            void InitAlertDialog()
            {
                var alertDialog = alertDialogBuilder.Create();
                alertDialog.Show();
                // GetButton returns a button only after Show. The button starts disabled so that
                // empty text cannot be confirmed.
                alertDialog.GetButton((int) DialogButtonType.Positive).Enabled = false;
                pwdEdit.TextChanged += delegate(object s, TextChangedEventArgs e) {
                    
                    // Every text change is rechecked by the validator, and only valid text enables
                    // OK.
                    if (DevicePropertyValidator.IsAValidBluetoothPassword(e.Text.ToString()))
                    {
                        layout.Error = null;
                        alertDialog.GetButton((int) DialogButtonType.Positive).Enabled = true;
                    }
                    else
                    {
                        layout.Error =  _activity.GetString(Resource.String.BluetoothPasswordRule);
                        alertDialog.GetButton((int) DialogButtonType.Positive).Enabled = false;
                    }
                };
            }
            _activity.RunOnUiThread(InitAlertDialog);
            // The task is returned before the dialog appears, so callers await it.
            return tcs.Task;
        }
    }
}
