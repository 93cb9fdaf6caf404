/*
 * Lists the breakers found behind one communication module, forwards a tapped breaker to the host
 * activity, and adds a multi-selected set of breakers to the project. NewInstance flattens the
 * breaker addresses and the module order and serial numbers into ';'-separated strings, and
 * OnCreateView splits them back into three parallel arrays. On refresh, the fragment points one
 * 3VA device at each valid address in turn, reads its details and adds one row per breaker,
 * stopping at the first failed read. Checking rows starts an action mode whose toggle item calls
 * ToggleIsInProjectAsync. After a successful add under a non-empty parent, the activity finishes
 * with the device count and counter text as its result.
 */
using AndroidX.Fragment.App;
using AndroidX.SwipeRefreshLayout.Widget;
using Autofac;
using SentronA.Activities;
using SentronA.Adapter;
using SentronA._Helper;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Helper;
using Siemens.Automation.PMC.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace SentronA.Fragments
{
    public class QuickInstallationBreakerFragment : Fragment, SwipeRefreshLayout.IOnRefreshListener, AbsListView.IMultiChoiceModeListener, ActionMode.ICallback
    {
        /// <summary>
        /// The host activity must implement this, because OnListViewItemClick casts Activity to it.
        /// </summary>
        public interface ICallback
        {
            void OnListViewItemClick(byte breakerAddress, string breakerComModuleOrderNumber, string breakerComModuleSerialNumber);
        }

        /// <summary>
        /// When this id is empty, a successful add does not close the activity.
        /// </summary>
        ObjectId _parentObjectId;
        MacAddress _macAddress;
        IPAddress _ipAddress;
        TypeId _typeIdCOMx00;
        IPAddress _netMask;
        IPAddress _gateway;
        String _plantIdentifier;
        String _orderNumber;
        /// <summary>
        /// Parallel arrays: index i of each describes the same breaker. Refresh indexes all three
        /// with the same i, up to the number of addresses.
        /// </summary>
        byte[] _breakerAddresses;
        string[] _breakerComModuleOrderNumbers;
        string[] _breakerComModuleSerialNumbers;

        CancellationTokenSource _tokenSource;
        SwipeRefreshLayout _refresher;
        ListView _listView;
        QuickInstallationBreakerItemAdapter _adapter;
        ActionMode _actionMode;
        /// <summary>
        /// Holds the counter from the last successful add; it is read when building the activity
        /// result.
        /// </summary>
        ActionCounter _counterMessage;

        /// <summary>
        /// OnCreateView splits the three sequences on ';', so their values must not contain ';'.
        /// </summary>
        public static Fragment NewInstance(ObjectId parentObjectId, MacAddress macAddress, IPAddress ipAddress, IEnumerable<byte> breakerAddresses, IEnumerable<string> breakerComModuleOrderNumbers, IEnumerable<string> breakerComModuleSerialNumbers, TypeId _typeIdCOMx00, IPAddress netMask, IPAddress gateway, String plantIdentifier, string orderNumber)
        {
            var bundle = new Bundle();
            bundle.PutString("ParentObjectId", parentObjectId.ToString());
            bundle.PutString("MacAddress", macAddress.ToString());
            bundle.PutString("IpAddress", ipAddress.ToString());
            bundle.PutString("BreakerAddresses", breakerAddresses.ToString(";"));
            bundle.PutString("BreakerComModuleOrderNumbers", breakerComModuleOrderNumbers.ToString(";"));
            bundle.PutString("BreakerComModuleSerialNumbers", breakerComModuleSerialNumbers.ToString(";"));
            bundle.PutString("TypeID", _typeIdCOMx00.ToString());
            bundle.PutString("Netmask", netMask.ToString());
            bundle.PutString("Gateway", gateway.ToString());
            bundle.PutString("PlantIdentifier", plantIdentifier.ToString());
            bundle.PutString("OrderNumber", orderNumber.ToString());
            return new QuickInstallationBreakerFragment() { Arguments = bundle };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _parentObjectId = ObjectId.Parse(Arguments.GetString("ParentObjectId"));
            _macAddress = MacAddress.Parse(Arguments.GetString("MacAddress"));
            _ipAddress = IPAddress.Parse(Arguments.GetString("IpAddress"));
            string breakerAddresses = Arguments.GetString("BreakerAddresses");
            // Each piece must parse as a byte. For example, "3;7" gives {3, 7}, while an empty
            // string yields one empty piece and byte.Parse throws.
            _breakerAddresses = breakerAddresses.Split(';').Select(byte.Parse).ToArray();
            string breakerComModuleOrderNumbers = Arguments.GetString("BreakerComModuleOrderNumbers");
            _breakerComModuleOrderNumbers = breakerComModuleOrderNumbers.Split(';').ToArray();
            string breakerComModuleSerialNumbers = Arguments.GetString("BreakerComModuleSerialNumbers");
            _breakerComModuleSerialNumbers = breakerComModuleSerialNumbers.Split(';').ToArray();
            _typeIdCOMx00 = TypeId.Parse(Arguments.GetString("TypeID"));
            _netMask = IPAddress.Parse(Arguments.GetString("Netmask"));
            _gateway = IPAddress.Parse(Arguments.GetString("Gateway"));
            _plantIdentifier = Arguments.GetString("PlantIdentifier");
            _orderNumber = Arguments.GetString("OrderNumber");

            base.OnCreateView(inflater, container, savedInstanceState);

            var view = inflater.Inflate(Resource.Layout.ContentSwipeRefreshListView, null);

            _refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.RefreshLayout);

            _adapter = new QuickInstallationBreakerItemAdapter(this.Activity);
            _listView = view.FindViewById<ListView>(Resource.Id.ListView);
            // With multiple-modal choice, checking items starts an action mode, and this fragment
            // listens to it.
            _listView.ChoiceMode = ChoiceMode.MultipleModal;
            _listView.SetMultiChoiceModeListener(this);
            _listView.ItemClick += OnListViewItemClick;
            _refresher.Connect(_listView, _adapter, this, this.Activity);

            return view;
        }

        public override void OnDestroyView()
        {
            Cancel();
            base.OnDestroyView();
        }

        async void SwipeRefreshLayout.IOnRefreshListener.OnRefresh()
        {
            Cancel();
            _tokenSource = new CancellationTokenSource();
            // A local copy, because a later Cancel sets the field to null while this loop keeps
            // checking the source it started with.
            var tokenSource = _tokenSource;

            _adapter.Clear();

            using (var scope = MainActivity.Container.BeginLifetimeScope())
            {
                // One device is reused for every breaker and repointed to each address before its
                // read.
                var device = scope.ResolveKeyed<IDevice>(Sentron3VA.TypeId);
                for (int i = 0; i < _breakerAddresses.Length; i++)
                {
                    // Checked between breakers; stopping here keeps the rows already added.
                    if (tokenSource.IsCancellationRequested)
                    {
                        break;
                    }

                    IReadBreakerDetails readBreakerDetails = null;
                    // Invalid addresses are not read, but they still get a row with an empty order
                    // number and plant identifier.
                    if (_breakerAddresses[i] != BreakerAddress.Invalid)
                    {
                        await Using.Async(device.Changes().Begin(), async () =>
                        {
                            var deviceHandler = new DeviceHandler();
                            // The lambda is awaited before i advances, so it reads the current
                            // index.
                            await deviceHandler.SetComInterface(device, scope, _ipAddress , _breakerAddresses[i]);
                        });

                        try
                        {
                            readBreakerDetails = await device.BreakerReadDetails(tokenSource);

                        }
                        catch (OperationCanceledException)
                        {
                            if (IsAdded)
                            {
                                Alerts.ShowAlert(GetString(Resource.String.Title_Error), GetString(Resource.String.Message_CommunicationError), Resource.Drawable.Error, this.Activity);
                            }
                            // A failed read ends the whole scan, and later breakers get no row.
                            break;
                        }
                        catch (CommunicationException)
                        {
                            if (IsAdded)
                            {
                                Alerts.ShowAlert(GetString(Resource.String.Title_Error), GetString(Resource.String.Message_CommunicationError), Resource.Drawable.Error, this.Activity);
                            }
                            break;
                        }
                    }

                    // The module numbers come from the arguments at the same index; the order
                    // number and plant identifier come from the read, or are empty.
                    var breakerItem = new QuickInstallationBreakerItem()
                    {
                        BreakerAddress = _breakerAddresses[i],
                        ComModuleOrderNumber = _breakerComModuleOrderNumbers[i],
                        ComModuleSerialNumber = _breakerComModuleSerialNumbers[i],
                        OrderNumber = readBreakerDetails?.Im0Data?.OrderId ?? "",
                        PlantIdentifier = readBreakerDetails?.Im1Data?.PlantIdentifier ?? "",
                    };
                    // Each item is refreshed with the app container and project names before it is
                    // added, one breaker at a time.
                    await breakerItem.RefreshAsync(MainActivity.Container, MainActivity.DefaultProjectFileName, MainActivity.ProjectName);
                    _adapter.Add(breakerItem);
                }
            }

            _refresher.Refreshing = false;
        }

        bool ActionMode.ICallback.OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            // Stored so OnItemCheckedStateChanged can set the title.
            _actionMode = mode;
            mode.MenuInflater.Inflate(Resource.Menu.ConfigInterface, menu);
            return true;
        }

        bool ActionMode.ICallback.OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            // Returning false tells Android the menu was not changed.
            return false;
        }

        bool ActionMode.ICallback.OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            if (item.ItemId == Resource.Id.Toggle)
            {
                // Taken before the add starts and passed back as NumberOfDevices.
                var numberOfDevices = _listView.CheckedItemCount;
                // ContinueWith runs even when adding failed and returned null. The screen stays
                // open in that case, so the error dialog remains visible. The continuation runs on
                // the UI thread.
                ToggleIsInProjectAsync().ContinueWith(res =>
                {
                    // A null result means the add failed and an error dialog is already shown.
                    if (res.Result != null && !_parentObjectId.IsEmpty)
                    {
                        var intent = new Intent();
                        intent.PutExtra("NumberOfDevices", numberOfDevices);
                        // The counter's text is added to the result only when a counter exists.
                        if (_counterMessage != null)
                            intent.PutExtra("ActionCounter", _counterMessage.GetText());
                        Activity.SetResult(Result.Ok, intent);
                        Activity.Finish(); // Go back to quick list
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());

                // Returning true marks the toggle item as handled; any other item is left to the
                // default handling.
                return true;
            }
            return false;
        }

        void ActionMode.ICallback.OnDestroyActionMode(ActionMode mode)
        {
            // Cleared so no later code uses an action mode that has ended.
            _actionMode = null;
        }

        void AbsListView.IMultiChoiceModeListener.OnItemCheckedStateChanged(ActionMode mode, int position, long id, bool @checked)
        {
            var description = GetString(Resource.String.SelectedBreakers);
            // The resource text is formatted with the checked count as its first argument, so
            // checking three breakers passes 3.
            _actionMode.Title = string.Format(description, _listView.CheckedItemCount);
        }

        void Cancel()
        {
            // Only a source that has not yet been cancelled is cancelled and cleared; a running
            // refresh still holds its own reference.
            if (_tokenSource?.IsCancellationRequested == false)
            {
                _tokenSource?.Cancel();
                _tokenSource = null;
            }
        }

        void OnListViewItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Passes the tapped breaker's address and module numbers to the host activity; the
            // cast throws if the activity does not implement ICallback.
            var item = _adapter[e.Position];
            ((ICallback)Activity).OnListViewItemClick(item.BreakerAddress, item.ComModuleOrderNumber, item.ComModuleSerialNumber);
        }

        /// <summary>
        /// Adds the checked rows as child breakers of the parent object, using the module's type,
        /// network settings, plant identifier and order number. It returns the counter on success,
        /// or null after showing an error dialog. In both cases the adapter is refreshed and the
        /// spinner stops.
        /// </summary>
        async Task<ActionCounter> ToggleIsInProjectAsync()
        {
            _refresher.Refreshing = true;
            try
            {
                var counter = new ActionCounter(Activity);
                // CheckedItemPositions maps positions to their checked state; GetTrueKeys keeps
                // the checked positions, which are then mapped to adapter items.
                var checkedItems = _listView.CheckedItemPositions.GetTrueKeys().Select(position => _adapter[position]).ToArray();
                var baseDeviceInfo = new BasicDeviceInfo(_typeIdCOMx00, _ipAddress, _netMask, _gateway, _macAddress, _plantIdentifier, _orderNumber);
                await DeviceHandler.AddChildBreakersFromSearchAsync(counter, _parentObjectId, baseDeviceInfo, checkedItems, MainActivity.Container, MainActivity.DefaultProjectFileName, MainActivity.ProjectName);
                // Set only on success, so the ActionCounter extra reflects this add.
                _counterMessage = counter;
                return counter;
            }
            catch
            {
                // Any exception from the add ends here, shows this dialog and returns null.
                var builder = new AlertDialog.Builder(this.Activity);
                builder.SetTitle(GetString(Resource.String.Title_Error));
                builder.SetMessage(GetString(Resource.String.Message_AddBreakersError));
                builder.SetNegativeButton(GetString(Resource.String.Hint_OK), (s, e) => { });
                builder.SetIcon(Resource.Drawable.Error);
                builder.Create().Show();
                return null;
            }
            finally
            {
                _adapter.Refresh();
                _refresher.Refreshing = false;
            }
        }
    }
}
