/*
 * Android fragment that lists the children of the current project item, with breadcrumb
 * navigation, search filtering, pull-to-refresh and a multi-select contextual mode for deleting or
 * sharing items. OnCreateView builds the breadcrumb navigator, adapter and list, then starts
 * InitAsync, which loads the project, sets the breadcrumb root and, if SetCurrent stored an id,
 * rebuilds the breadcrumb trail down to that item. Every breadcrumb change ends the contextual
 * mode and runs OnRefresh, which clears the adapter and reloads the current item's children.
 * Delete and share read the checked rows, work asynchronously, and end with another refresh. The
 * hosting activity is cast to MainActivity and to ICallback for clicks, scrolling, deletions and
 * sharing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.SwipeRefreshLayout.Widget;
using Autofac;
using Google.Android.Material.FloatingActionButton;
using Google.Android.Material.Snackbar;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com;
using Siemens.Automation.PMC.Core.Project;

namespace SentronA.Fragments
{
    /// <summary>
    /// The three listener interfaces are implemented explicitly, so their methods are reached only
    /// through interface casts such as the ones that call OnRefresh. The hosting activity is
    /// expected to be a MainActivity that also implements ICallback, because the results of its
    /// as-casts are dereferenced without a null check.
    /// </summary>
    public class ProjectFragment : Fragment, SwipeRefreshLayout.IOnRefreshListener, AbsListView.IMultiChoiceModeListener, Android.Views.ActionMode.ICallback
    {
        /// <summary>
        /// Set in OnCreateActionMode and cleared in OnDestroyActionMode, so it is non-null only
        /// while the contextual selection mode is active; item clicks are ignored during that time.
        /// </summary>
        private Android.Views.ActionMode _actionMode;

        private SwipeRefreshLayout _refresher;
        private ListView _listView;
        private SentronA.Adapter.ProjectItemAdapter _adapter;
        private AndroidX.AppCompat.Widget.SearchView _searchView;
        /// <summary>
        /// Holds the breadcrumb trail; its CurrentItem is the item whose children fill the list.
        /// </summary>
        private SentronA.Models.BreadCrumbNavigator<IProjectItem> _navigator;
        private LinearLayout _breadcrumbLayout;
        /// <summary>
        /// Created lazily in OnRefresh and later replaced by a fresh instance each time an empty
        /// list is reported.
        /// </summary>
        private Google.Android.Material.Snackbar.Snackbar _snackbar;

        private IMenuItem _searchMenuItem;
        /// <summary>
        /// Stored by SetCurrent and read once by InitAsync after the project has loaded.
        /// </summary>
        private ObjectId _currentObjectId;

        /// <summary>
        /// Gets the service provider that is active for the lifetime of this application.
        /// </summary>
        internal static IContainer Container { get; private set; }

        /// <summary>
        /// Reads through to the navigator, which exists only after OnCreateView, so calling this
        /// earlier throws.
        /// </summary>
        public IProjectItem CurrentItem => _navigator.CurrentItem;

        /// <summary>
        /// The Bundle is empty; the item to open is passed separately through SetCurrent.
        /// </summary>
        public static ProjectFragment NewInstance()
        {
            var args = new Bundle();
            var fragment = new ProjectFragment();
            fragment.Arguments = args;
            return fragment;
        }

        /// <summary>
        /// Runs after OnCreateView, so the navigator and refresher already exist; while the
        /// navigator has no current item the refresh indicator shows progress during the project
        /// load.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            if (_navigator.CurrentItem == null)
            {
                _refresher.Refreshing = true;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Without this flag OnCreateOptionsMenu is never called and the search item does not
            // appear.
            HasOptionsMenu = true;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The adapter is created in OnCreateView, so it is released here at the end of the
            // fragment's life.
            _adapter.Release();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.search, menu);

            _searchMenuItem = menu.FindItem(Resource.Id.action_search);

            // The SearchView is built in code and installed as the menu item's action view;
            // MaxWidth at int.MaxValue lets it stretch across the toolbar.
            _searchView = new AndroidX.AppCompat.Widget.SearchView(Activity);
            _searchView.QueryHint = GetString(Resource.String.action_search_title_hint);
            _searchView.MaxWidth = int.MaxValue;

            // The item is always shown as an icon and expands into the search field when tapped.
            AndroidX.Core.View.MenuItemCompat.SetShowAsAction(_searchMenuItem, (int)(ShowAsAction.CollapseActionView | ShowAsAction.Always));
            AndroidX.Core.View.MenuItemCompat.SetActionView(_searchMenuItem, _searchView);
            // The expand listener gets the adapter and a delegate that forwards its argument to
            // MainActivity.OnShowSearchView.
            AndroidX.Core.View.MenuItemCompat.SetOnActionExpandListener(_searchMenuItem, new SentronA.Models.SearchViewExpandListener(_adapter, x => (Activity as SentronA.Activities.MainActivity).OnShowSearchView(x)));
            // Each text change re-filters the adapter immediately, so the list narrows while
            // typing; Handled marks the event as consumed.
            _searchView.QueryTextChange += (s, e) =>
            {
                (_adapter as IFilterable).Filter.InvokeFilter(e.NewText);
                e.Handled = true;
            };

            // Submitting applies the same filter as typing.
            _searchView.QueryTextSubmit += (s, e) =>
            {
                (_adapter as IFilterable).Filter.InvokeFilter(e.NewText);
                e.Handled = true;
            };
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var contentView = inflater.Inflate(Resource.Layout.fragment_project, null);

            _breadcrumbLayout = contentView.FindViewById<LinearLayout>(Resource.Id.project_breadcrumb_layout);
            // The breadcrumb bar stays hidden until OnRefresh finds the current item is not the
            // project root.
            _breadcrumbLayout.Visibility = ViewStates.Gone;
            _navigator = new SentronA.Models.BreadCrumbNavigator<IProjectItem>(contentView)
                .SetScrollView(Resource.Id.project_breadcrumb_scroll)
                .SetLayout(Resource.Id.project_breadcrumb)
                .SetRootButton(Resource.Id.project_breadcrumb_root);

            // Navigating finishes any contextual mode first so that checked positions from the old
            // list do not carry over to the new one, then reloads the list.
            _navigator.CurrentItemChanged += (s, e) =>
            {
                _actionMode?.Finish();
                (this as SwipeRefreshLayout.IOnRefreshListener).OnRefresh();
            };

            _refresher = contentView.FindViewById<SwipeRefreshLayout>(Resource.Id.project_refresher);
            _adapter = new SentronA.Adapter.ProjectItemAdapter(Activity, _navigator);
            _listView = contentView.FindViewById<ListView>(Resource.Id.project_listview);
            // MultipleModal makes a long press start a contextual action mode; this fragment
            // serves as both the multi-choice listener and the action mode callback.
            _listView.ChoiceMode = ChoiceMode.MultipleModal;
            _listView.SetMultiChoiceModeListener(this);
            _listView.ItemClick += OnListViewItemClick;
            _listView.Scroll += OnListViewScroll;
            _listView.NestedScrollingEnabled = true;

            // InitAsync below is not awaited, so the view is returned at once and any exception
            // from the project load stays inside the discarded task.
            _refresher.Connect(_listView, _adapter, this, Activity, start: false);

            // this is the one and only place that we should call project handler to avoid big project inti time
            InitAsync();

            return contentView;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState); 
            // The menu item is null until the options menu has been created, so the search view is
            // collapsed only when it exists.
            if (_searchMenuItem != null)
            {
                AndroidX.Core.View.MenuItemCompat.CollapseActionView(_searchMenuItem);

            }
        }

        /// <summary>
        /// Clears the list and shows the spinner, then resolves the current item's child links to
        /// items through its project and adds them to the adapter. If the current item has no
        /// project it steps back one breadcrumb instead. As an async void method, any exception is
        /// raised on the calling context rather than returned to the caller.
        /// </summary>
        async void SwipeRefreshLayout.IOnRefreshListener.OnRefresh()
        {

            _adapter.Clear();
            _refresher.Refreshing = true;
            if (_navigator.CurrentItem != null)
            {
                var childLinks = await _navigator.CurrentItem.GetLinksAsync();
                if (_navigator.CurrentItem.Project != null)
                {
                    var childItems = await _navigator.CurrentItem.Project.Items.GetItemsAsync<IProjectItem>(childLinks.GetChildLinks().Select(x => x.TargetId));

                    _adapter.AddRange(childItems);

                    // A snackbar is created once without being shown, only while the fragment is
                    // attached; this makes the non-null check in the empty branch pass on the
                    // first empty result.
                    if (_snackbar == null && IsAdded)
                    {
                        _snackbar = Snackbar.Make(_refresher, GetString(Resource.String.no_entries), Snackbar.LengthIndefinite);

                    }

                    // With one or more children any snackbar from an earlier empty result is
                    // removed, for example after going back from an empty folder to a full one.
                    if (childItems.Count() != 0)
                    {
                        if (_snackbar != null)
                        {
                            // Dismiss is wrapped because the stored snackbar may no longer be
                            // usable; the failure is only logged.
                            try
                            {
                                _snackbar.Dismiss();
                            }
                            catch (Exception)
                            {
                                Console.WriteLine("Error while dismissing snackbar. Already disposed");
                            }

                        }

                    }
                    else
                    {
                        // The spinner stops before the one-second wait, and IsAdded is checked
                        // again afterwards because GetString needs the fragment to still be
                        // attached.
                        _refresher.Refreshing = false;
                        await Task.Delay(1000);
                        if (_snackbar != null && IsAdded)
                        {
                            _snackbar = Snackbar.Make(_refresher, GetString(Resource.String.no_entries), Snackbar.LengthIndefinite);

                            _snackbar.Show();
                        }

                    }
                }
                else
                {
                    // With no project behind the current item, the list goes back one breadcrumb
                    // level.
                    OnBackPressed();
                }
                // Re-applies the active query to the freshly loaded items so the filter persists
                // across navigation and reloads.
                if (_searchView?.IsShown ?? false)
                {
                    (_adapter as IFilterable).Filter.InvokeFilter(_searchView.Query);
                }

                _refresher.Refreshing = false;
                // The breadcrumb bar is hidden at the project root and shown at any deeper level.
                if (_navigator.CurrentItem.TypeId == TypeId.Project)
                {
                    _breadcrumbLayout.Visibility = ViewStates.Gone;
                }
                else
                {
                    _breadcrumbLayout.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                _breadcrumbLayout.Visibility = ViewStates.Visible;
            }

        }

        /// <summary>
        /// The contract the hosting activity implements to receive the clicked item id, scroll
        /// events and the number of removed items.
        /// </summary>
        public interface ICallback
        {
            void OnListItemClick(ObjectId objectId);
            void OnListViewScroll(AbsListView.ScrollEventArgs e);
            void OnDeviceDeleted(int deleteCount);
        }

        /// <summary>
        /// Keeping the mode lets the check-state callback update its title and lets navigation and
        /// the dialogs finish it; returning true starts the mode.
        /// </summary>
        bool Android.Views.ActionMode.ICallback.OnCreateActionMode(Android.Views.ActionMode mode, IMenu menu)
        {
            _actionMode = mode;
            mode.MenuInflater.Inflate(Resource.Menu.project_contextual, menu);
            return true;
        }

        /// <summary>
        /// Returning false tells the framework the menu was not changed.
        /// </summary>
        bool Android.Views.ActionMode.ICallback.OnPrepareActionMode(Android.Views.ActionMode mode, IMenu menu)
        {
            return false;
        }

        /// <summary>
        /// Returns true for the delete and share items it handles and false for any other item.
        /// </summary>
        bool Android.Views.ActionMode.ICallback.OnActionItemClicked(Android.Views.ActionMode mode, IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_delete:
                    {
                        // Both dialog buttons finish the mode, while cancelling the dialog any
                        // other way leaves the selection active.
                        var deleteDialog = new Android.App.AlertDialog.Builder(Activity)
                            .SetTitle(GetString(Resource.String.menu_delete_title))
                            .SetMessage(GetString(Resource.String.menu_delete_message))
                            .SetPositiveButton(GetString(Resource.String.menu_delete_title).ToUpper(), (s, e) =>
                            {
                                // The delete task is started but not awaited, and the action mode
                                // is finished straight after. Removal reads CheckedItemPositions
                                // before its first await, so finishing the mode does not affect it.
                                RemoveFromProjectAsync();
                                _actionMode?.Finish();
                            })
                            .SetNegativeButton(GetString(Resource.String.dismiss), (s, e) =>
                            {
                                _actionMode?.Finish();
                            })
                            .SetIcon(Resource.Mipmap.ic_delete_black_24dp)
                            .Create();

                        deleteDialog.Show();
                    }
                    return true;

                case Resource.Id.menu_share:
                    // Sharing writes a file, so storage permission is checked first.
                    if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                    {
                        // When permission is missing, sharing does not start. The user has to pick
                        // Share again after granting it, and the request code identifies the request
                        // to the activity.
                        AndroidX.Core.App.ActivityCompat.RequestPermissions(Activity as SentronA.Activities.MainActivity, new string[] { Android.Manifest.Permission.WriteExternalStorage, Android.Manifest.Permission.ReadExternalStorage }, SentronA.Activities.MainActivity.IDForFileStoragePermission);
                    }
                    else
                    {
                        // t.Result rethrows if ShareDeviceAsync faulted; otherwise MainActivity
                        // receives only the file name to share.
                        ShareDeviceAsync().ContinueWith(t =>
                        {
                            (Activity as SentronA.Activities.MainActivity).ShareProject((t.Result));
                        });
                        // The action mode is finished right away; the share has already read the
                        // checked positions before its first await.
                        _actionMode?.Finish();
                    }
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Clearing the field re-enables normal item clicks and makes the later Finish calls
        /// no-ops.
        /// </summary>
        void Android.Views.ActionMode.ICallback.OnDestroyActionMode(Android.Views.ActionMode mode)
        {
            _actionMode = null;
        }

        /// <summary>
        /// Each check or uncheck hides the keyboard and puts the count in the title, for example
        /// three checked rows give string.Format(title, 3).
        /// </summary>
        void AbsListView.IMultiChoiceModeListener.OnItemCheckedStateChanged(Android.Views.ActionMode mode, int position, long id, bool @checked)
        {
            DismissKeyboardIfOpen();
            var title = GetString(Resource.String.contextual_title);
            _actionMode.Title = string.Format(title, _listView.CheckedItemCount);
        }

        /// <summary>
        /// Outside selection mode a click is forwarded to the activity, except for rows whose
        /// TypeId is Empty.
        /// </summary>
        private void OnListViewItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (_actionMode == null)
            {
                if (!_adapter[e.Position].TypeId.Equals(TypeId.Empty))
                {
                    (this.Activity as ICallback).OnListItemClick(_adapter[e.Position].ObjectId);

                }
            }
        }

        /// <summary>
        /// Scroll events go straight to the activity.
        /// </summary>
        private void OnListViewScroll(object sender, AbsListView.ScrollEventArgs e)
        {
            (this.Activity as ICallback).OnListViewScroll(e);
        }

        /// <summary>
        /// Uses the list's window token, so the keyboard is hidden from whichever view currently
        /// holds focus in that window.
        /// </summary>
        private void DismissKeyboardIfOpen()
        {
            var inputManager = Activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
            if (inputManager.IsAcceptingText)
            {
                inputManager.HideSoftInputFromWindow(_listView.WindowToken, HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// Returns the navigator's result; OnRefresh also calls this when the current item has no
        /// project.
        /// </summary>
        public bool OnBackPressed()
        {
            return _navigator.RemoveLastBreadCrumb();
        }

        /// <summary>
        /// Only stores the id; it takes effect only if it is set before InitAsync checks it once
        /// the project has loaded.
        /// </summary>
        public void SetCurrent(ObjectId currentObjectId)
        {
            _currentObjectId = currentObjectId;
        }

        /// <summary>
        /// The only call site is OnCreateView, so the project is loaded once per view creation.
        /// </summary>
        private async Task InitAsync()
        {
            var project = await ProjectHandler.GetProjectAsync();
            _navigator.SetRootItem(project.MasterData);

            if (!_currentObjectId.IsEmpty)
            {
                await GoToAsync(_currentObjectId);
            }
        }

        /// <summary>
        /// Walks from the target item up through its parent links until GetParentAsync returns
        /// null, collecting every item except the project itself, then adds them root first. For
        /// example, D under C under B under project P collects D, C, B, which after reversing gives
        /// breadcrumbs B, C, D.
        /// </summary>
        private async Task GoToAsync(ObjectId objectId)
        {
            var projectItem = await (await ProjectHandler.GetProjectAsync()).Items.GetAsync<IProjectItem>(objectId);

            var nestedProjectItems = new List<IProjectItem>();
            do
            {
                if (projectItem.TypeId != TypeId.Project)
                {
                    nestedProjectItems.Add(projectItem);
                }

                // The rest of this walk, including AddBreadCrumb, resumes on the UI thread.
                var links = await projectItem.GetLinksAsync();
                var parent = await links.GetParentAsync();
                projectItem = parent;
            }
            while (projectItem != null);

            // The walk collects items from the deepest one upwards, so reversing puts them in
            // root-to-leaf order for the breadcrumbs.
            nestedProjectItems.Reverse();
            foreach (var item in nestedProjectItems)
            {
                _navigator.AddBreadCrumb(item, item.Name);
            }

        }

        private async Task RemoveFromProjectAsync()
        {
            // The spinner stays on through removal and saving until the final refresh resets it.
            _refresher.Refreshing = true;
            // The checked rows are taken before any await, while the selection is still active.
            var selectedItems = _listView.CheckedItemPositions.GetTrueKeys().Select(position => _adapter[position]).ToList();

            // The finally block reloads the list even when loading, removal or saving throws; the
            // exception then stays in the returned task, which the dialog handler does not await.
            try
            {
                var project = await ProjectHandler.GetProjectAsync();
                // The activity is told how many items RemoveAsync returned before the project is
                // saved.
                var projectItems = await project.Items.RemoveAsync(selectedItems);
                (Activity as ICallback).OnDeviceDeleted(projectItems.Count);
                await project.SaveAsync();
                // Hack: we need to show that the refreshing is complete otherwise the progress
                // indicator disappears.
                await Task.Delay(1000);
            }
            finally
            {
                (this as SwipeRefreshLayout.IOnRefreshListener).OnRefresh();
            }

        }

        private async Task<string> ShareDeviceAsync()
        {
            // The name carries local day, month, four-digit year, hours, minutes and seconds, so
            // two shares started within the same second get the same name.
            var fileName = "Project_device_" + System.DateTime.Now.ToString("ddMMyyyyHHmmss") + ".splx";
            // The checked rows are taken before any await, on the UI thread, while the selection is
            // still active.
            var selectedItems = _listView.CheckedItemPositions.GetTrueKeys().Select(position => _adapter[position]).ToList();
            // ConfigureAwait(false) lets the rest of this method run off the UI thread, which is
            // why the final refresh is posted back with RunOnUiThread.
            var newproject = await SentronA._Helper.SplxFileUtility.CreateProjectAsync(fileName).ConfigureAwait(continueOnCapturedContext: false);
            try
            {

                // Device errors are logged and swallowed, so the new project is still saved and
                // the file name returned even when adding devices fails.
                try
                {
                    var shareHandler = new ShareProjectHandler();

                    // The device factory comes from MainActivity's container, not from this
                    // class's Container property.
                    var component = Autofac.ResolutionExtensions.Resolve<Siemens.Automation.PMC.IDeviceFactory>(SentronA.Activities.MainActivity.Container);
                    // The checked rows were read at the start, before the awaits above, so a later
                    // refresh that clears the adapter does not change what gets shared.
                    await shareHandler.AddDevicesToProject(selectedItems, newproject, component).ConfigureAwait(continueOnCapturedContext: false);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception while creating device splx ::" + e.Message);
                }
            }
            finally
            {
                // Always saves the new project with default options, then reloads the list on the
                // UI thread; the null-conditional skips the reload if the fragment has been
                // detached.
                var saveOptions = new SaveOptions();
                await newproject.SaveAsync(saveOptions).ConfigureAwait(continueOnCapturedContext: false);
                Activity?.RunOnUiThread(() => (this as SwipeRefreshLayout.IOnRefreshListener).OnRefresh());
            }

            // Only the file name is returned; MainActivity.ShareProject receives it through the
            // continuation.
            return fileName;
        }


    }
}
