/*
 * Gates a Bluetooth device search. The screen shows BluetoothFragment only once BLE support, the
 * Bluetooth and coarse location permissions, and an enabled adapter are all in place. OnCreate
 * checks these in order, and each check that fails starts a system request. Control then resumes
 * in OnRequestPermissionsResult or OnActivityResult, which can each reach StartBluetoothFragment.
 * That method registers the activity with PasswordCheckFeedback, and OnDestroy unregisters it.
 */
using Android;
using AndroidX.AppCompat.App;
using Autofac;

using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Siemens.Automation.PMC.Bluetooth;

using AndroidX.Core.Content;
using SentronA.Bluetooth;
using SentronA.Fragments;
using AndroidX.AppCompat.Widget;

namespace SentronA.Activities
{
    /// <summary>
    /// Orientation and size changes do not recreate the activity, so a running search survives
    /// rotation.
    /// </summary>
    [Activity(Label = "BlueToothSearchActivity", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class BluetoothSearchActivity : AppCompatActivity
    {
        /// <summary>
        /// Each result callback acts only on its own code and just logs any other code, so these
        /// two values must stay distinct.
        /// </summary>
        const int _blePermissionsID = 1;
        const int _bleEnableID = 2;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The layout must be set before the toolbar lookup below, or FindViewById finds
            // nothing.
            SetContentView(Resource.Layout.bluetoothsearch_layout);

            // Setup toolbar
            AndroidX.AppCompat.Widget.Toolbar toolbar = this.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.bluetoothsearch_layout_toolbar);
            // SupportActionBar is used on the next lines, after this call has made the toolbar the
            // action bar.
            SetSupportActionBar(toolbar);
            // Tapping the up arrow arrives in OnOptionsItemSelected as Android.Resource.Id.Home.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.Title = GetString(Resource.String.main_navigation_menu_item_bluetoothsearch);

            // Without BLE the screen stays empty after the toast.
            if (!PackageManager.HasSystemFeature(PackageManager.FeatureBluetoothLe))
            {
                Toast.MakeText(this, GetString(Resource.String.bluetoothsearchactivity_no_ble), ToastLength.Long).Show();
                return;
            }

            // Each check that fails starts a request and returns. The flow then continues from
            // OnRequestPermissionsResult or OnActivityResult, which start the fragment on success.
            if (!IsPermissionsGuaranteed())
            {
                return;
            }

            if (!IsEnableBluetooth())
            {
                return;
            }

            StartBluetoothFragment();
        }

        protected override void OnDestroy(){
            base.OnDestroy();
            // This runs on every destroy, including the paths where RegisterActivity was never
            // reached, such as missing BLE or denied permissions.
            PasswordCheckFeedback.UnregisterActivity();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if(requestCode == _blePermissionsID)
            {
                // The permissions and grantResults arrays are parallel, so index i pairs a name
                // with its result. If the arrays arrive empty, the loop is skipped and the flow
                // goes straight on to the Bluetooth enable check.
                for (int i = 0; i < permissions.Length; i++)
                {
                    // A denied Bluetooth permission aborts the flow. A denied location permission
                    // only warns, and the fragment is told through NewInstance whether location
                    // was granted.
                    if(permissions[i].Equals(Manifest.Permission.Bluetooth) ||
                       permissions[i].Equals(Manifest.Permission.BluetoothAdmin))
                    {
                        if (grantResults[i] != Android.Content.PM.Permission.Granted)
                        {
                            Toast.MakeText(this, GetString(Resource.String.bluetoothsearchactivity_no_ble_permissions),
                                ToastLength.Long).Show();
                            // Returning here skips the remaining entries and the enable step, so
                            // the search only continues if the screen is opened again.
                            return;
                        }
                    }

                    if (permissions[i].Equals(Manifest.Permission.AccessCoarseLocation))
                    {
                        if (grantResults[i] != Android.Content.PM.Permission.Granted)
                        {
                            Toast.MakeText(this, GetString(Resource.String.bluetoothsearchactivity_no_location_permission),
                                ToastLength.Long).Show();
                        }
                    }
                }

                // May launch the enable dialog, in which case OnActivityResult starts the
                // fragment.
                if(IsEnableBluetooth())
                {
                    // Reached only when the adapter was already on; otherwise the enable dialog's
                    // result takes over.
                    StartBluetoothFragment();
                }
            }
            else
            {
                // Unknown codes are logged and otherwise ignored.
                System.Console.WriteLine("Unhandled request code : " + requestCode);
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if(requestCode == _bleEnableID)
            {
                // Only Result.Ok counts as consent. A cancelled dialog or any other result ends
                // the flow with a toast.
                if(resultCode == Result.Ok)
                {
                    StartBluetoothFragment();
                }
                else
                {
                    Toast.MakeText(this, GetString(Resource.String.bluetoothsearchactivity_enable_not_agreed),
                        ToastLength.Long).Show();
                }
            }
            else
            {
                System.Console.WriteLine("Unhandled request code : " + requestCode);
            }
        }

        void StartBluetoothFragment()
        {
            // Paired with UnregisterActivity in OnDestroy.
            PasswordCheckFeedback.RegisterActivity(this);
            // The location grant is read again here instead of being passed in. That way, all
            // three entry paths (OnCreate, the permission result and the enable result) give the
            // fragment the same answer.
            var bluetoothFragment = BluetoothFragment.NewInstance(ContextCompat.CheckSelfPermission(Android.App.Application.Context,
                Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Granted);
            // Replace swaps out any fragment already in the container, so a second start shows one
            // fragment rather than two.
            this.SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.bluetoothsearchlayout_fragmentContainer, bluetoothFragment)
                .Commit();
        }

        bool IsPermissionsGuaranteed()
        {
            // If any one of the three permissions is missing, all three are requested together.
            if (ContextCompat.CheckSelfPermission(Android.App.Application.Context, Manifest.Permission.Bluetooth) != Android.Content.PM.Permission.Granted ||
                ContextCompat.CheckSelfPermission(Android.App.Application.Context, Manifest.Permission.BluetoothAdmin) != Android.Content.PM.Permission.Granted ||
                ContextCompat.CheckSelfPermission(Android.App.Application.Context, Manifest.Permission.AccessCoarseLocation) != Android.Content.PM.Permission.Granted)
            {
                // OnRequestPermissionsResult handles the result by this request code.
                AndroidX.Core.App.ActivityCompat.RequestPermissions(this, new[] { Manifest.Permission.Bluetooth, Manifest.Permission.BluetoothAdmin, Manifest.Permission.AccessCoarseLocation }, _blePermissionsID);
                // False means a request is pending and the caller must stop and wait for the
                // callback.
                return false;
            }
            else
            {
                return true;
            }
        }


        bool IsEnableBluetooth()
        {
            // When the adapter is off, the system enable dialog is launched, and its outcome
            // arrives in OnActivityResult under _bleEnableID.
            if (!BluetoothAdapter.DefaultAdapter.IsEnabled)
            {
                Intent enableBtIntent = new Intent(BluetoothAdapter.ActionRequestEnable);
                StartActivityForResult(enableBtIntent, _bleEnableID);
                return false;
            }
            else
            {
                return true;
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home) {
                // Home closes this screen instead of navigating up.
                Finish();
            }

            // The base handler still runs after Finish for Home, and its return value is passed
            // back unchanged.
            return base.OnOptionsItemSelected(item);
        }
    }
}
