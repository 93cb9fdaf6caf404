/*
 * Lists the breakers behind one COMx00 device found during quick installation, and opens a detail
 * screen for the breaker the user picks. NewIntent flattens a QuickInstallationItem into string
 * extras, with the three per-breaker lists joined by ';'. OnCreate parses them back, keeps the
 * parent object id, device type and IP address in fields, and titles the toolbar with the device
 * type and IP. It then hosts QuickInstallationBreakerFragment. When the fragment reports a click
 * through ICallback, the stored fields and the clicked breaker's values go into an intent for
 * QuickInstallationBreakerDetailsActivity.
 */
using System;
using System.Net;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using SentronA.Fragments;
using Autofac;
using Siemens.Automation.PMC.Device.Breaker;
using Fragment = AndroidX.Fragment.App.Fragment;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.App.Common;
using System.Reactive.Linq;
using System.Linq;

namespace SentronA.Activities
{
    [Activity(MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, LaunchMode = LaunchMode.SingleTop)]
    public class QuickInstallationBreakerActivity : AppCompatActivity, QuickInstallationBreakerFragment.ICallback
    {
        #region Members

        #region Private

        /// <summary>
        /// Set in OnCreate and read only by OnListViewItemClick, which forwards it with the other
        /// two fields to the details activity.
        /// </summary>
        private ObjectId _parentObjectId;
        private TypeId _typeIdCOMx00;
        private IPAddress _ipAddress;

        #endregion

        #endregion

        #region Methods

        #region Public

        public static Intent NewIntent(Context context, ObjectId parentObjectId, QuickInstallationItem item)
        {
            var intent = new Intent(context, typeof(QuickInstallationBreakerActivity));
            // ReorderToFront brings an instance of this activity that is already running to the
            // front instead of stacking a new one. Extras are read only in OnCreate, so a reused
            // instance keeps the item it was first created for.
            intent.SetFlags(ActivityFlags.ReorderToFront);
            intent.PutExtra("ParentObjectId", parentObjectId.ToString());
            intent.PutExtra("TypeId", item.DeviceType.ToString());
            intent.PutExtra("MacAddress", item.MacAddress.ToString());
            intent.PutExtra("IpAddress", item.IpAddress.ToString());
            intent.PutExtra("Netmask", item.Netmask.ToString());
            intent.PutExtra("Gateway", item.Gateway.ToString());
            intent.PutExtra("PlantIdentifier", item.PlantIdentifier.ToString());
            intent.PutExtra("OrderNumber", item.OrderNumber.ToString());
            // All three lists come from item.Breakers in the same order. After OnCreate splits
            // them on ';', position i in each still belongs to the same breaker. A ';' inside an
            // order or serial number would shift every later entry.
            intent.PutExtra("BreakerAddresses", item.Breakers.Select(x => x.UnitAddress).ToString(";"));
            intent.PutExtra("BreakerComModuleOrderNumbers", item.Breakers.Select(x => x.OrderNumber).ToString(";"));
            intent.PutExtra("BreakerComModuleSerialNumbers", item.Breakers.Select(x => x.SerialNumber).ToString(";"));
            return intent;
        }

        #endregion

        #region Protected

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            _parentObjectId = ObjectId.Parse(Intent.GetStringExtra("ParentObjectId"));
            _typeIdCOMx00 = TypeId.Parse(Intent.GetStringExtra("TypeId"));
            var macAddress = MacAddress.Parse(Intent.GetStringExtra("MacAddress"));
            _ipAddress = IPAddress.Parse(Intent.GetStringExtra("IpAddress"));
            var netmask = IPAddress.Parse(Intent.GetStringExtra("Netmask"));
            var gateway = IPAddress.Parse(Intent.GetStringExtra("Gateway"));
            var plantIdentifier = Intent.GetStringExtra("PlantIdentifier");
            var orderNumber = Intent.GetStringExtra("OrderNumber");
            // Select is lazy, so byte.Parse runs only when the sequence is enumerated. For
            // example, "3;7" yields 3 and 7. An empty extra yields one empty string, and "300" is
            // outside the byte range; both throw at that point.
            var breakerAddresses = Intent.GetStringExtra("BreakerAddresses").Split(';').Select(byte.Parse);
            var breakerComModuleOrderNumbers = Intent.GetStringExtra("BreakerComModuleOrderNumbers").Split(';');
            var breakerComModuleSerialNumbers = Intent.GetStringExtra("BreakerComModuleSerialNumbers").Split(';');
            SetContentView(Resource.Layout.ContainerActivity);
            var toolbar = FindViewById<Toolbar>(Resource.Id.ToolbarId);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.Title = _typeIdCOMx00.GetDefaultText();
            SupportActionBar.Subtitle = _ipAddress.ToString();
            // Orientation and screen-size changes are handled without recreating the activity, so
            // this fragment is built once per instance.
            var fragment = QuickInstallationBreakerFragment.NewInstance(_parentObjectId, macAddress, _ipAddress, breakerAddresses, breakerComModuleOrderNumbers, breakerComModuleSerialNumbers, _typeIdCOMx00, netmask, gateway, plantIdentifier, orderNumber);
            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.ContentFrameId, fragment).Commit();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// This is an explicit implementation, so it can be called only through ICallback. The
        /// device type goes under "TypeIdCOMx00" rather than "TypeId" as in NewIntent, because
        /// these keys must match what QuickInstallationBreakerDetailsActivity.OnCreate reads.
        /// </summary>
        void QuickInstallationBreakerFragment.ICallback.OnListViewItemClick(byte breakerAddress, string breakerComModuleOrderNumber, string breakerComModuleSerialNumber)
        {
            var intent = new Intent(this, typeof(QuickInstallationBreakerDetailsActivity));
            intent.SetFlags(ActivityFlags.ReorderToFront);
            intent.PutExtra("ParentObjectId", _parentObjectId.ToString());
            intent.PutExtra("TypeIdCOMx00", _typeIdCOMx00.ToString());
            intent.PutExtra("IpAddress", _ipAddress.ToString());
            intent.PutExtra("BreakerAddress", breakerAddress.ToString());
            intent.PutExtra("BreakerComModuleOrderNumber", breakerComModuleOrderNumber);
            intent.PutExtra("BreakerComModuleSerialNumber", breakerComModuleSerialNumber);
            StartActivity(intent);
        }

        #endregion

        #endregion
    }
}
