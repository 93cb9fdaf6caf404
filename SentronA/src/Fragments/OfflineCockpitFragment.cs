/*
 * Shows a cockpit tab for a device that is not connected. The device id travels as a string in the
 * fragment arguments, is parsed back into the inherited _objectId in OnCreateView, and is then
 * used by the service button and by OnShowAsync. When the tab is shown, the service button's label
 * is chosen from the type of the device's communication interface. Tapping the button shows a
 * blocking spinner for four seconds, then asks the host CockpitsActivity to reload the cockpit for
 * the same device.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core.Project;
using SentronA.Activities;
using SentronA.ViewModels;

namespace SentronA.Fragments
{
    public class OfflineCockpitFragment : CockpitFragment, IViewPagerTab
    {
        /// <summary>
        /// Title copies this value when each instance is constructed, so it must be set before
        /// NewInstance is called. Later changes do not reach tabs that already exist.
        /// </summary>
        public static string TabTitle { get; set; }

        public override string Title { get; protected set; } = TabTitle;
        private ProgressDialog _progress;

        public static OfflineCockpitFragment NewInstance(ObjectId objectId)
        {
            var bundle = new Bundle();
            bundle.PutString("ObjectId", objectId.ToString());
            var fragment = new OfflineCockpitFragment() { Arguments = bundle };
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.offline_cockpit, container, false);
            _objectId = ObjectId.Parse(Arguments.GetString("ObjectId"));

            var serviceText = view.FindViewById<TextView>(Resource.Id.service_btn);
            serviceText.Click += async (s, e) =>
            {
                ShowProgressDialog();
                await Task.Delay(4000);
                DismissProgressDialog();
                if (Activity == null)
                {
                    return;
                }
                ((CockpitsActivity)Activity).ReloadCockpitView(_objectId, ObjectId.Empty);
            };

            return view;
        }

        private void ShowProgressDialog()
        {
            // A new dialog that the user cannot cancel is created on each tap, so it stays until
            // the delay ends. _progress holds the latest one for DismissProgressDialog.
            _progress = new ProgressDialog(Activity) { Indeterminate = true };
            _progress.SetProgressStyle(ProgressDialogStyle.Spinner);
            _progress.SetMessage(GetString(Resource.String.service_message));
            _progress.SetCancelable(false);
            _progress.Show();
        }

        private void DismissProgressDialog()
        {
            if (_progress != null && _progress.IsShowing)
            {
                _progress.Dismiss();
            }
        }

        Task IViewPagerTab.OnHideAsync()
        {
            return Task.CompletedTask;
        }

        async Task IViewPagerTab.OnShowAsync()
        {
            var device = await (await ProjectHandler.GetProjectAsync()).Items.GetAsync<IDevice>(_objectId);
            if (device == null)
            {
                return;
            }
            // ConfigureAwait(false) lets the rest of the method run off the UI thread. That is why
            // IsAdded is checked and the view update goes through RunOnUiThread.
            var comInterface = await device.GetComInterfaceAsync().ConfigureAwait(false);

            if (!IsAdded)
            {
                return;
            }
            Activity.RunOnUiThread(() =>
            {
                var serviceText = View.FindViewById<TextView>(Resource.Id.service_btn);
                // Only a Bluetooth interface gets the BLE text. No interface and any other
                // interface type both fall back to the USB text.
                switch (comInterface)
                {
                    case null:
                        serviceText.Text = GetString(Resource.String.offlinecockpit_serviceusbtext);
                        break;
                    case IBluetoothComInterface _:
                        serviceText.Text = GetString(Resource.String.offlinecockpit_servicebletext);
                        break;
                    default:
                        serviceText.Text = GetString(Resource.String.offlinecockpit_serviceusbtext);
                        break;
                }
            });
        }
    }
}
