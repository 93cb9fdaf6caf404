/*
 * Fills and drives the expandable details list for one device. DetailsListViewHanlder must run
 * first: it reads the device ObjectId, creates the helper, keeps the adapter and registers this
 * object as the list's group click listener. InitDataAsync then loads the device and its channels,
 * opens an XML config chosen by device type and language from the app assets, and lets
 * CockpitDataHandler feed items back through OnDetailsDataReceived into the adapter. OnGroupClick
 * recolors a group's header as it is toggled and, for breaker devices, has ListViewHeight resize
 * the list.
 */
using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Autofac;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.TD400;
using Siemens.Automation.PMC.Helper;
using SentronA.Activities;
using SentronA.Adapter;

namespace SentronA._Helper
{
    class OnGroupClickListener : Java.Lang.Object, ExpandableListView.IOnGroupClickListener
    {
        #region private members

        private DetailsCockpitItemAdapter _adapter;
        private ExpandableListView _listView;
        private DetailsCockpitHelper _detailsCockpitHelper;
        private ObjectId _devObjectId;
        /// <summary>
        /// Set in InitDataAsync before any data is received, because OnDetailsDataReceived reads it
        /// to decide which items to skip.
        /// </summary>
        private object _comInterface;
        #endregion

        public bool OnGroupClick(ExpandableListView parent, View clickedView, int groupPosition, long id)
        {
            var mainLayout = clickedView.FindViewById<LinearLayout>(Resource.Id.mainLLOutput);

            // This check runs before the list view toggles the group. An expanded group is about
            // to collapse and gets the dark background; a collapsed one is about to expand and
            // gets the lighter one.
            if (parent.IsGroupExpanded(groupPosition))
            {
                mainLayout.SetBackgroundColor(parent.Resources.GetColor(Resource.Color.sentron_bg_dark, null));
            }
            else
            {
                mainLayout.SetBackgroundColor(
                    parent.Resources.GetColor(Resource.Color.sentron_bg_lightDark_light, null));
                mainLayout.SetBackgroundColor(
                    parent.Resources.GetColor(Resource.Color.sentron_bg_lightDark_light, null));
            }

            if (_adapter.Device.IsBreakerDevice())
            {
                ListViewHeight.SetListViewHeight(parent, groupPosition, true, true);
            }

            // Returning false leaves the expand or collapse itself to the list view.
            return false;
        }

        /// <summary>
        /// Loads the Group- and ChildView/Details
        /// </summary>
        /// <param name="savedInstanceState"></param>
        /// <param name="Arguments"></param>
        /// <param name="Container"></param>
        /// <param name="DefaultProjectFileName"></param>
        /// <param name="ProjectName"></param>
        /// <param name="view"></param>
        /// <param name="detailsCockpitItemAdapter"></param>
        /// <returns></returns>
        public View DetailsListViewHanlder(Bundle savedInstanceState, Bundle Arguments, IContainer Container,
            string DefaultProjectFileName, string ProjectName, View view,
            DetailsCockpitItemAdapter detailsCockpitItemAdapter)
        {
            // When the fragment is restored, the ObjectId comes from the saved state instead of
            // the arguments; both use the key "ObjectId".
            if (savedInstanceState == null)
            {
                _devObjectId = ObjectId.Parse(Arguments.GetString("ObjectId"));
            }
            else
            {
                _devObjectId = ObjectId.Parse(savedInstanceState.GetString("ObjectId"));
            }

            _detailsCockpitHelper = new DetailsCockpitHelper(_devObjectId);
            _adapter = detailsCockpitItemAdapter;

            _listView = view.FindViewById<ExpandableListView>(Resource.Id.explvDetails);
            _listView.SetAdapter(detailsCockpitItemAdapter);
            _listView.NestedScrollingEnabled = true;
            _listView.SetOnGroupClickListener(this);

            return view;
        }

        /// <summary>
        /// Loads the Group- and ChildView/Details
        /// </summary>
        /// <param name="lang"></param>
        /// <param name="activity"></param>
        /// <param name="device"></param>
        /// <returns></returns>
        public async Task InitDataAsync(string lang, Android.App.Activity activity, IDevice device = null)
        {
            _adapter.Clear();

            IParameterSetItemInstances channels;
            // When no device is passed in, the helper resolves it from the stored ObjectId.
            if (device == null)
            {
                _adapter.Device = await _detailsCockpitHelper.GetDeviceAsync();
                channels = await _detailsCockpitHelper.GetChannelsAsync();
            }
            else
            {
                _adapter.Device = device;
                channels = await device.GetChannelsAsync();
            }

            // The config file name depends on the device type and language, and the file is read
            // from the app's assets.
            var xmlFileName = DetailsCockpitHelper.RetrieveConfigFileName(_adapter.Device.TypeId, lang);

            XDocument configFile;
            using (var xmlStream = activity.Assets.Open(xmlFileName))
            {
                configFile = XDocument.Load(xmlStream);
            }

            _comInterface = await _adapter.Device.GetComInterfaceAsync();

            await CockpitDataHandler.ReceiveDetailsDataFromDeviceAsync(
                channels, configFile, _adapter.Device, OnDetailsDataReceived
            );

            // Refresh runs after every item has been added, and then the first group is expanded.
            _adapter.Refresh();

            if (_adapter.Device.IsBreakerDevice())
            {
                ListViewHeight.SetListViewHeight(_listView, 0, true, false);
            }

            _listView.ExpandGroup(0);
        }

        private void OnDetailsDataReceived(IPollable pollable, string abbreviation, string categoryTmp,
            string categoryAbbreviation, IPollable categoryPollable)
        {
            var comInterface = _comInterface;
            // Over a Bluetooth connection, the pollable with this one name is left out of the
            // list; every other item is added.
            var isBleProfileStatGetFromTd400 = comInterface is BluetoothComInterface &&
                                            pollable.Name == "BREAKER_PROFILE_STATUS/BREAKER_PROFILE_STATUS_M_STATE_OF_BREAKER";
            if (!isBleProfileStatGetFromTd400)
            {
                _adapter.AddItem(pollable, abbreviation, categoryTmp, categoryPollable);
            }
        }
    }
}
