/*
 * Lists devices found by an IP-less network search and lets the user pick several in a
 * multi-choice action mode to add them to a project. A refresh comes from a swipe, the menu item,
 * or a resume after a paused search. It cancels any running search, clears the list, holds a Wi-Fi
 * multicast lock and subscribes to the discovery stream. Each batch is refreshed in the background
 * and added to the adapter on the UI context. _tokenSource identifies the current search, and the
 * completion and error handlers clear the spinner, the menu animation and the source. Adding the
 * selection goes through ProjectHandler and DeviceHandler; when a parent id was given, the
 * activity returns the count and summary to its caller and finishes.
 */
using Android.OS;
using Android.Views;
using System.Linq;
using System.Threading.Tasks;
using AndroidX.Fragment.App;
using Android.Widget;
using SentronA.Adapter;
using Android.Content;
using System;
using AndroidX.SwipeRefreshLayout.Widget;
using Google.Android.Material.Snackbar;
using System.Threading;
using System.Reactive.Linq;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.App.Common;
using SentronA.Activities;
using Siemens.Automation.PMC.Bluetooth;
using Android.App;
using Android.Views.Animations;
using AndroidX.AppCompat.App;
using Android.Graphics;
using System.Net;
using Siemens.Automation.PMC.Core;
using Android.Net.Wifi;
using Fragment = AndroidX.Fragment.App.Fragment;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace SentronA.Fragments
{
    public class QuickInstallationFragment : Fragment, SwipeRefreshLayout.IOnRefreshListener, AbsListView.IMultiChoiceModeListener, ActionMode.ICallback
    {
        #region field

        /// <summary>
        /// Holds the id passed to NewInstance. When it is non-empty, it is used to look up the
        /// target project item for the add, and a finished add closes the activity with a result.
        /// </summary>
        private ObjectId _parentObjectId;
        /// <summary>
        /// Non-null from the start of a search until ClearRefresh. OnPause relies on this to tell
        /// whether a search was still running.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        private SwipeRefreshLayout _refresher;
        private ListView _listView;
        private QuickInstallationItemAdapter _adapter;
        private ActionMode _actionMode;
        /// <summary>
        /// Set by OnPause when a search was interrupted, so that OnResume starts a new one.
        /// </summary>
        private bool _wasCanceled;
        private IMenu _menu;
        /// <summary>
        /// Summary of the last add, sent back to the caller under "ActionCounter".
        /// </summary>
        private ActionCounter _counterMessage;
        /// <summary>
        /// Becomes true once any search has ended through ClearRefresh and stays true. Every later
        /// refresh then closes an open action mode before the list is cleared.
        /// </summary>
        private bool _refreshing;
        /// <summary>
        /// A single indefinite snackbar, reused for the progress text and the "none found" text.
        /// </summary>
        private Snackbar _sb;
        #endregion

        #region method

        /// <summary>
        /// The id is stored as a string in the arguments bundle so it survives fragment recreation;
        /// OnCreateView parses it back.
        /// </summary>
        public static QuickInstallationFragment NewInstance(ObjectId parentObjectId = default)
        {
            var bundle = new Bundle();
            bundle.PutString("ParentObjectId", parentObjectId.ToString());
            return new QuickInstallationFragment
            {
                Arguments = bundle
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Without this, OnCreateOptionsMenu is not called, _menu stays null and no refresh
            // spinner is shown.
            HasOptionsMenu = true;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.options, menu);
            _menu = menu;
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _parentObjectId = ObjectId.Parse(Arguments.GetString("ParentObjectId"));
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.fragment_quickInstallation, null);
            _refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.refresher);
            // The hosting activity is cast to ICallback, so it must implement that interface or
            // this cast throws InvalidCastException.
            _adapter = new QuickInstallationItemAdapter(Activity, (ICallback)Activity, _parentObjectId);
            _listView = view.FindViewById<ListView>(Resource.Id.files);
            // MultipleModal starts the action mode on a long press and reports selection changes
            // to this fragment.
            _listView.ChoiceMode = ChoiceMode.MultipleModal;
            _listView.SetMultiChoiceModeListener(this);
            _listView.NestedScrollingEnabled = true;
            _listView.ItemClick += OnListViewItemClick;
            _listView.SetBackgroundColor(Color.White);
            _refresher.Connect(_listView, _adapter, this, Activity, true);
            _sb = Snackbar.Make(_refresher, GetString(Resource.String.IpLessDiscoveryProgress), Snackbar.LengthIndefinite);
            return view;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.refreshView)
            {
                ((SwipeRefreshLayout.IOnRefreshListener)this).OnRefresh();
            }
            else
            {
                Console.WriteLine("Unhandled option : " + item.ItemId);
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnResume()
        {
            base.OnResume();
            // A search cut short by OnPause is restarted from scratch. Partial results are lost
            // because OnRefresh clears the adapter.
            if (_wasCanceled)
            {
                ((SwipeRefreshLayout.IOnRefreshListener)this).OnRefresh();
            }
            if (IsAdded)
            {
                _sb.Show();
            }
        }

        public override void OnPause()
        {
            ClearRefreshAnimation();
            // The flag must be read before cancelling. Only ClearRefresh nulls _tokenSource, so a
            // non-null source here means the search had not finished.
            _wasCanceled = _tokenSource != null;
            _tokenSource?.Cancel();
            base.OnPause();
        }

        void SwipeRefreshLayout.IOnRefreshListener.OnRefresh()
        {
            if (_refreshing)
            {
                _actionMode?.Finish();
            }
            _sb?.SetText(Resource.String.IpLessDiscoveryProgress);
            // A search still running is cancelled, so it adds no more rows.
            _tokenSource?.Cancel();
            // Each search gets its own source, and its token identifies this search inside the
            // handlers below.
            _tokenSource = new CancellationTokenSource();
            _refresher.Refreshing = true;
            _adapter.Clear();
            var token = _tokenSource.Token;
            // _menu is null until the options menu has been created; the spinning action view is
            // then skipped.
            IMenuItem menuItem = _menu?.FindItem(Resource.Id.refreshView);
            if (menuItem != null)
            {
                View view = LayoutInflater.From(Context).Inflate(Resource.Layout.ipless_search_pattern, null);
                Animation rotateAnimation = AnimationUtils.LoadAnimation(Activity, Resource.Drawable.rotate_animation);
                rotateAnimation.RepeatCount = Animation.Infinite;
                view.StartAnimation(rotateAnimation);
                menuItem.SetActionView(view);
            }
            var wifi = (WifiManager)Application.Context.GetSystemService(Context.WifiService);
            // Wi-Fi normally filters multicast packets; this lock lets discovery replies arrive.
            // The error and completion handlers release it.
            var multiCastLock = wifi.CreateMulticastLock("mydebuginfo");
            multiCastLock.Acquire();
            // Do runs on the stream's thread for each batch and starts RefreshAsync on every item.
            // ObserveOn moves onNext to the UI context, where the batch is appended unless its
            // search was cancelled.
            MainActivity.IpLess.FetchDevicesviaIPLess(token)
                .Do(x =>
                {
                    if (!token.IsCancellationRequested)
                    {
                        // ContinueWith runs whether or not any refresh faulted, and posts the
                        // redraw to the UI context so refreshed values appear.
                        Task.WhenAll(x.Select(item => item.RefreshAsync())).ContinueWith(t => Application.SynchronizationContext.Post(s => _adapter.Refresh(), null));
                    }
                })
                .ObserveOn(Application.SynchronizationContext)
                .Subscribe(x =>
                {
                    if (!token.IsCancellationRequested)
                    {
                        // Batches from a cancelled search are dropped here, because the adapter
                        // was already cleared for the newer search.
                        _adapter.AddRange(x);
                    }
                }, ex =>
                {
                    multiCastLock.Release();
                    ClearRefresh();
                    new AlertDialog.Builder(Activity)
                        .SetTitle(GetString(Resource.String.WarningUpperCase))
                        .SetMessage(GetString(Resource.String.IpLessDiscoveryFailed))
                        .SetPositiveButton(GetString(Resource.String.Ok), (s, e) => { })
                        .SetIcon(Resource.Drawable.ic_round_info_24px)
                        .Create().Show();
                },
                        async () =>
                        {
                            // The lock is released before the stale-search check, so every search
                            // that completes frees its own lock.
                            multiCastLock.Release();
                            // A search replaced by a newer one leaves the spinner and the source to it.
                            if (_tokenSource?.Token != token)
                            {
                                return;
                            }
                            // Child refresh runs only for a search that was not cancelled. Cleanup
                            // below happens either way.
                            if (!token.IsCancellationRequested)
                            {
                                await _adapter.RefreshChildrenAsync(token);
                            }
                            ClearRefresh();
                            // Runs after ClearRefresh and replaces the progress text only when the
                            // list ended up empty.
                            CheckDeviceCount();
                        });
        }

        bool ActionMode.ICallback.OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            // Kept so that item clicks know selection mode is active.
            _actionMode = mode;
            mode.MenuInflater.Inflate(Resource.Menu.qi_action_bar, menu);
            return true;
        }

        bool ActionMode.ICallback.OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            // Returning false tells Android the menu was not changed.
            return false;
        }

        bool ActionMode.ICallback.OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            if (item.ItemId == Resource.Id.AddToProject)
            {
                // ToggleIsInProjectAsync reads the checked positions before its first await, so
                // the selection is captured before Finish below clears it.
                var numberOfItemSelected = _listView.CheckedItemCount;
                // The continuation does not check whether the add succeeded. After a failure,
                // _counterMessage still holds the result of any earlier add, or null.
                ToggleIsInProjectAsync().ContinueWith(res =>
                {
                    // When opened for a parent item, the activity returns the count and summary to
                    // its caller once the add has completed and _counterMessage holds its result.
                    if (!_parentObjectId.IsEmpty)
                    {
                        Intent intent = new Intent();
                        intent.PutExtra("NumberOfDevices", numberOfItemSelected);
                        if (_counterMessage != null)
                            intent.PutExtra("ActionCounter", _counterMessage.GetText());
                        Activity.SetResult(Result.Ok, intent);
                        Activity.Finish();
                    }
                });
                _actionMode?.Finish();
                return true;
            }
            Console.WriteLine("Unhandled option : " + item.ItemId);
            return false;
        }

        void ActionMode.ICallback.OnDestroyActionMode(ActionMode mode)
        {
            _actionMode = null;
        }

        void AbsListView.IMultiChoiceModeListener.OnItemCheckedStateChanged(ActionMode mode, int position, long id, bool @checked)
        {
            var str = GetString(Resource.String.DeviceCount);
            // The resource string is formatted with the checked count as its only argument.
            _actionMode.Title = string.Format(str, _listView.CheckedItemCount);
        }

        private void CheckDeviceCount()
        {
            if (_listView.Count == 0)
            {
                _sb?.SetText(Resource.String.NoIPLessDevicesFound);
            }
        }

        private void ClearRefresh()
        {
            // Ends a search: it stops the spinner, removes the menu animation, and disposes and
            // forgets the source so OnPause sees no running search.
            _refresher.Refreshing = false;
            ClearRefreshAnimation();
            _tokenSource?.Dispose();
            _tokenSource = null;
            _refreshing = true;
        }

        private void ClearRefreshAnimation()
        {
            var item = _menu?.FindItem(Resource.Id.refreshView);
            item?.ActionView?.ClearAnimation();
            item?.SetActionView(null);
        }

        private void OnListViewItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // While the action mode is open, a tap only toggles the selection and does not open
            // the device.
            if (_actionMode == null)
            {
                ((ICallback)Activity).OnListItemClick(_adapter[e.Position].EthernetInterface);
            }
        }

        private async Task ToggleIsInProjectAsync()
        {
            _refresher.Refreshing = true;
            // The checked positions are mapped to adapter items and copied into a list. This
            // happens before any await, while the selection still exists.
            var devices = _listView.CheckedItemPositions.GetTrueKeys().Select(position => _adapter[position]).ToList();
            try
            {
                var counter = new ActionCounter(Activity);
                // Because of ConfigureAwait(false), the rest of this method, including the
                // snackbar and the finally block, may continue off the UI thread.
                var project = await ProjectHandler.CreateOrGetProjectAsync(MainActivity.Container, MainActivity.DefaultProjectFileName, MainActivity.ProjectName).ConfigureAwait(false);
                var item = await project.Items.GetAsync<IProjectItem>(_parentObjectId).ConfigureAwait(false);
                var handler = new DeviceHandler();
                await handler.AddDeviceFromSearchAsync(project, devices, counter, item);
                Snackbar.Make(_refresher, counter.GetText(), Snackbar.LengthLong).Show();
                // Stored only after a successful add; OnActionItemClicked's continuation reads it.
                _counterMessage = counter;
            }
            finally
            {
                // The list is redrawn and the spinner stopped even when the add throws. The
                // exception still reaches the caller's continuation through the task.
                _adapter.Refresh();
                _refresher.Refreshing = false;
            }
        }

        /// <summary>
        /// The hosting activity implements this interface. OnListItemClick receives the ethernet
        /// interface tuple of the tapped row.
        /// </summary>
        public interface ICallback
        {
            void OnListItemClick((MacAddress mac, IPAddress ip, IPAddress subnetMask, IPAddress gateway, string deviceName, TypeId typeId) ethernetInterface);
            void OnNavToClick(ObjectId parentObjectId, QuickInstallationItem item);
        }

        #endregion
    }
}
