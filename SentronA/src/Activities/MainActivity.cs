using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Clans.Fab;
using Google.Android.Material.Navigation;
using Google.Android.Material.Snackbar;
using SentronA._Helper;
using SentronA.Fragments;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Helper;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using static Android.Widget.AbsListView;
using static AndroidX.AppCompat.App.ActionBarDrawerToggle;
using Autofac;
using AndroidX.AppCompat.App;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.SwipeRefreshLayout.Widget;
using DetailedException = Siemens.Automation.PMC.Core.DetailedException;
using Log = Siemens.Automation.PMC.Core.Logging.Log;
using Process = Android.App.Process;
using String = System.String;
using Thread = System.Threading.Thread;

namespace SentronA.Activities
{
    // ReSharper disable once ClassNeverInstantiated.Global
    [Activity(Label = "@string/project_menu",
        MainLauncher = false,
        ConfigurationChanges = ConfigChanges.LayoutDirection | ConfigChanges.Orientation | ConfigChanges.Locale | ConfigChanges.ScreenSize, // https://stackoverflow.com/questions/10615276/why-does-my-activity-restart-twice-when-changing-orientation
        LaunchMode = LaunchMode.SingleTop,
        Icon = "@drawable/Icon")]
    public class MainActivity : AppCompatActivity,
        ProjectFragment.ICallback, QuickInstallationFragment.ICallback,
        IGettingStarted
    {
        #region Constants / Fields
        private int _oldItemId = -1;

        public static FloatingActionMenu Fab { get; private set; }

        internal static IContainer Container { get; set; }

        private static IIpLessClient _ipLess;

        internal static IIpLessClient IpLess => _ipLess ?? (_ipLess = Container.Resolve<IIpLessClient>());

        private static FeatureToggle _featureToggle;

        private DrawerLayout _drawerLayout;
        private NavigationView _navigationView;

        private int _backPressCounter = 1;

        private int _previousVisibleListViewItem;

        private ProgressDialog _progress;

        // ReSharper disable MemberCanBePrivate.Global
        public const int IDForAddDeviceManually = 1;
        public const int IDForAddDeviceFromSearch = 2;
        public const int IDForImportDevice = 3;
        public const int IDForFileStoragePermission = 4;
        public const int IDForAddBlueToothDevice = 5;
        public const int IDForCockpitsActivity = 6;
        // ReSharper restore MemberCanBePrivate.Global
        #endregion
        #region Properties

        internal static string DefaultProjectFileName => Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
            "Project.splx");

        internal static string ProjectName { get; private set; }

        private readonly ISharedPreferences _pref = Application.Context.GetSharedPreferences("GettingStartedinfo", FileCreationMode.Private);

        long _currentVersionCode;

        #endregion

        private void GetFileReadWritePermission()
        {
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(Application.Context, Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
            {
                AndroidX.Core.App.ActivityCompat.RequestPermissions(this,
                    new[] { Android.Manifest.Permission.WriteExternalStorage,
                    Android.Manifest.Permission.ReadExternalStorage }, IDForFileStoragePermission);
            }

            else
            {
                FileReadWrite();
            }
        }

        private void FileReadWrite()
        {
            SplxFileUtility.DeleteFiles();
            var filePath = SplxFileUtility.GetErrorLogPath("Fatal.log");
            if (!File.Exists(filePath)) File.Create(filePath).Dispose();
        }

        [SuppressMessage("ReSharper", "InconsistentlySynchronizedField")]
        public static FeatureToggle FeatureToggle
        {
            get
            {
                if (_featureToggle == null)
                {
                    _featureToggle = Container.Resolve<FeatureToggle>();
                }

                return _featureToggle;
            }
        }

        public static bool ShowFeatureToggle => false;

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {

            base.OnConfigurationChanged(newConfig);

            string p = newConfig.Locale.Language;

            if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == p) return;

            LanguageHandler.CurrentUiCulture = (p == "de") ? Language.DE.CultureInfoUi : Language.EN.CultureInfoUi;

            Finish();
            StartActivity(GetType());
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            _currentVersionCode = Application.Context.ApplicationContext.PackageManager.GetPackageInfo(
                        Application.Context.ApplicationContext.PackageName, 0).VersionCode;
            SaveCurrentVersionCode();
            #region Features

            FeatureToggle.AddEditDevice();
            FeatureToggle.AddContactHealth();
            FeatureToggle.AddPowercenter1000();
            FeatureToggle.SkipValidateProductName().IsActive = true;
            if (ShowFeatureToggle)
            {
                new FeatureToggleHandler(FeatureToggle).LoadFeatureToggleSettingsFromFile();
            }
            #endregion

            GetFileReadWritePermission();

            if (Resources.Configuration.Locale.Language == "de")
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = Language.DE.CultureInfoUi;
                System.Threading.Thread.CurrentThread.CurrentUICulture = Language.DE.CultureInfoUi;
            }
            else
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = Language.EN.CultureInfoUi;
                System.Threading.Thread.CurrentThread.CurrentUICulture = Language.EN.CultureInfoUi;
            }

            ProjectName = GetString(Resource.String.main_default_project_name);

            Log.LogHandler = new ConsoleLogger(LogLevel.Debug);

            SetContentView(Resource.Layout.activity_main);

            _drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar.SetTitleTextAppearance(this, Resource.Style.Toolbar_TitleText);
            toolbar.PopupTheme = Resource.Style.PopupToolbarStyle;
            SetSupportActionBar(toolbar);

            _navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);

            Fab = FindViewById<FloatingActionMenu>(Resource.Id.menu);
            Fab.HideMenu(false);
            Fab.Touch += (s, e) =>
            {
                e.Handled = Fab.IsOpened;
            };

            FindViewById<FloatingActionButton>(Resource.Id.fonImport).Click += OnFabImportClick;
            FindViewById<FloatingActionButton>(Resource.Id.fonScan).Click += OnFabAddViaSearchClick;
            FindViewById<FloatingActionButton>(Resource.Id.fonOnline).Click += OnFabAddManuallyClick;
            FindViewById<FloatingActionButton>(Resource.Id.fonBluetooth).Click += OnFabAddBlueToothDeviceClick;

            _navigationView.NavigationItemSelected += (sender, e) =>
            {
                e.MenuItem.SetChecked(true);
                SupportActionBar.Title = e.MenuItem.TitleFormatted.ToString();
                NavigateTo(e.MenuItem.ItemId);
                _drawerLayout.CloseDrawers();
            };

            var aboutLayout = FindViewById<LinearLayout>(Resource.Id.about_layout);
            aboutLayout.Click += (s, e) =>
            {
                var intent = new Intent(this, typeof(AboutActivity));
                intent.SetFlags(ActivityFlags.SingleTop);
                intent.PutExtra("Title", Resource.String.menu_main_link_about);
                StartActivity(intent);
                CloseFABIfOpen();
                _drawerLayout.CloseDrawers();
            };

            FindViewById<LinearLayout>(Resource.Id.link_suggestion).Click += (s, e) =>
            {
                CloseFABIfOpen();
                _drawerLayout.CloseDrawers();
                ShowDetails(Resource.String.menu_main_link_suggestion);
            };

            FindViewById<LinearLayout>(Resource.Id.link_legal).Click += (s, e) =>
            {
                CloseFABIfOpen();
                ShowDetails(Resource.String.menu_main_link_legal_notice);
                _drawerLayout.CloseDrawers();
            };

            FindViewById<LinearLayout>(Resource.Id.link_dataprotection).Click += (s, e) =>
            {
                CloseFABIfOpen();
                ShowDetails(Resource.String.menu_main_link_dataprotection);
                _drawerLayout.CloseDrawers();
            };

            var featureLayout = FindViewById<LinearLayout>(Resource.Id.feature_layout);
            if (!ShowFeatureToggle)
            {
                var mainLayout = FindViewById<LinearLayout>(Resource.Id.dynamicLink);
                mainLayout.RemoveView(featureLayout);
            }
            else
            {
                featureLayout.Click += (s, e) =>
                {
                    var intent = new Intent(this, typeof(FeatureToggleActivity));
                    intent.SetFlags(ActivityFlags.SingleTop);
                    intent.PutExtra("Title", Resource.String.menu_main_link_about);
                    StartActivity(intent);
                    CloseFABIfOpen();
                    _drawerLayout.CloseDrawers();
                };
            }

            var drawerToggle = new ActionBarDrawerToggle(this, _drawerLayout, toolbar,
                Resource.String.navigation_drawer_open,
                Resource.String.navigation_drawer_close);

            _drawerLayout.AddDrawerListener(drawerToggle);
            drawerToggle.SyncState();

            if (bundle == null)
            {
                NavigateTo(Resource.Id.nav_item_projects);
            }
            else
            {
                var fragment = SupportFragmentManager.FindFragmentById(Resource.Id.container) as ProjectFragment;
                if (fragment != null)
                {
                    var objectId = ObjectId.Parse(bundle.GetString("CurrentObjectId"));
                    fragment.SetCurrent(objectId);
                    UpdateProjectInfoAsync();
                }
            }

            Container.Resolve<IBluetoothImplementation>(new TypedParameter(typeof(MainActivity), this));
            Container.Resolve<IDeviceFactory>().SetContainer(Container);
            Container.Resolve<TD400MonitorFactory>();
        }

        protected override
#if !SilverLight
 void
#endif
            OnResume()
        {
            _backPressCounter = 1;
            base.OnResume();
        }

        protected override
#if !SilverLight
 void
#endif
            OnRestart()
        {
            base.OnRestart();
            var swipeLayout = GetFragment<SwipeRefreshLayout.IOnRefreshListener>();
            swipeLayout?.OnRefresh();
        }

        protected override
#if !SilverLight
 void
#endif
            OnSaveInstanceState(Bundle outState)
        {
            var current = GetFragment<ProjectFragment>();
            if (current?.CurrentItem != null)
            {
                outState.PutString("CurrentObjectId", GetFragment<ProjectFragment>()?.CurrentItem.ObjectId.ToString() ?? ObjectId.Empty.ToString());
            }
            base.OnSaveInstanceState(outState);
        }

        protected override
#if !SilverLight
 async
#endif
            void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            switch (requestCode)
            {
                case IDForAddDeviceManually:
                    HandleAddDeviceManually(resultCode, data);
                    break;
                case IDForAddDeviceFromSearch:
                    HandleAddDeviceFromSearch(resultCode, data);
                    break;
                case IDForImportDevice:
                    await HandleImportDeviceAsync(data).ConfigureAwait(false);
                    break;
                case IDForCockpitsActivity:
                    HandleCockpitsActivity(resultCode, data);
                    break;
            }
        }

        public override void OnBackPressed()
        {
            var fragment = SupportFragmentManager.FindFragmentById(Resource.Id.container);
            var projectFragment = fragment as ProjectFragment;

            if (fragment.GetType() == typeof(ProjectFragment) && MainActivity.Fab.IsOpened)
            {
                MainActivity.Fab.Close(true);
                return;
            }
            if (_drawerLayout != null && _drawerLayout.IsDrawerOpen(AndroidX.Core.View.GravityCompat.Start))
            {
                _drawerLayout.CloseDrawers();
                return;
            }
            if (projectFragment?.OnBackPressed() == true)
            {
                return;
            }
            _backPressCounter--;
            if (_backPressCounter >= 0)
            {
                Toast.MakeText(this, GetString(Resource.String.back_button_press_message), ToastLength.Short).Show();
                return;
            }
            _backPressCounter = 1;
            base.OnBackPressed();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    _drawerLayout.OpenDrawer(AndroidX.Core.View.GravityCompat.Start); return true;
                case Resource.Id.action_share_project_main:
                    CloseFABIfOpen();
                    ShareProject(); return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        void ProjectFragment.ICallback.OnListItemClick(ObjectId objectId)
        {
            MainActivity.Fab.Close(true);
            var intent = new Intent(this, typeof(CockpitsActivity));
            intent.SetFlags(ActivityFlags.SingleTop);
            intent.PutExtra("ObjectId", objectId.ToString());
            StartActivityForResult(intent, IDForCockpitsActivity);
        }

        void ProjectFragment.ICallback.OnListViewScroll(AbsListView.ScrollEventArgs e)
        {
            if (e.FirstVisibleItem > _previousVisibleListViewItem)
            {
                Fab.HideMenu(true);
            }
            else if (e.FirstVisibleItem < _previousVisibleListViewItem)
            {
                Fab.ShowMenu(true);
            }
            _previousVisibleListViewItem = e.FirstVisibleItem;
        }

        public override
#if !SilverLight
 void
#endif
            OnRequestPermissionsResult(int requestCode, String[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (requestCode == IDForFileStoragePermission)
            {
                if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                {
                    FileReadWrite();
                }
                else
                {
                    Toast.MakeText(this, GetString(Resource.String.main_file_read_store_permission), ToastLength.Short).Show();
                }
            }
            else
            {
                System.Console.WriteLine("Unhandled option : " + requestCode);
            }

        }

        void QuickInstallationFragment.ICallback.OnListItemClick(
            (
            MacAddress mac,
            IPAddress ip,
            IPAddress subnetMask,
            IPAddress gateway,
            string deviceName,
            TypeId typeId) ethernetInterface)
        {
            StartActivity(QuickInstallationDetailsActivity.NewIntent(this, ethernetInterface));
        }
        void QuickInstallationFragment.ICallback.OnNavToClick(ObjectId parentObjectId, QuickInstallationItem item)
        {
            StartActivity(QuickInstallationBreakerActivity.NewIntent(this, parentObjectId, item));
        }

        #region Event handling
        private void OnFabImportClick(object sender, EventArgs e)
        {
            if (ContextCompat.CheckSelfPermission(Application.Context, Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this,
                   new[] { Android.Manifest.Permission.WriteExternalStorage,
                    Android.Manifest.Permission.ReadExternalStorage }, IDForFileStoragePermission);
            }
            else
            {
                Fab.Close(true);

                var intent = new Intent(Intent.ActionGetContent);
                intent.PutExtra(Intent.ExtraAllowMultiple, false);

                var manager = (ConnectivityManager)GetSystemService(ConnectivityService);
                var isOnline = manager.ActiveNetworkInfo != null && manager.ActiveNetworkInfo.IsConnected;

                if (!isOnline)
                    intent.PutExtra(Intent.ExtraLocalOnly, true);

                intent.AddCategory(Intent.CategoryOpenable);
                intent.SetType("*/*");
                try
                {
                    StartActivityForResult(Intent.CreateChooser(intent, GetString(Resource.String.main_action_import_project_from)), IDForImportDevice);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex);
                }
            }
        }

        private void OnFabAddViaSearchClick(object sender, EventArgs e)
        {
            Fab.Close(true);
            var intent = new Intent(this, typeof(SearchActivity));
            intent.SetFlags(ActivityFlags.SingleTop);
            var parentObjectId = GetFragment<ProjectFragment>()?.CurrentItem?.ObjectId.ToString();
            intent.PutExtra("ParentObjectId", parentObjectId);
            StartActivityForResult(intent, IDForAddDeviceFromSearch);
        }

        private void OnFabAddManuallyClick(object sender, EventArgs e)
        {
            Fab.Close(true);
            var intent = new Intent(this, typeof(DeviceActivity));
            intent.SetFlags(ActivityFlags.SingleTop);
            var parentObjectId = GetFragment<ProjectFragment>()?.CurrentItem?.ObjectId.ToString();
            intent.PutExtra("ParentObjectId", parentObjectId);
            var parentItem = GetFragment<ProjectFragment>()?.CurrentItem;
            if (parentItem != null)
            {
                int parentObjectTypeId = parentItem.TypeId.ToInt();
                intent.PutExtra("ParentObjectTypeId", parentObjectTypeId);
            }
            StartActivityForResult(intent, IDForAddDeviceManually);
        }

        private void OnFabAddBlueToothDeviceClick(object sender, EventArgs e)
        {
            Fab.Close(true);
            var intent = new Intent(this, typeof(BluetoothSearchActivity));
            intent.SetFlags(ActivityFlags.SingleTop);
            StartActivityForResult(intent, IDForAddBlueToothDevice);
        }
        #endregion

        #region Import-Export
        private static string GetStoragePath(Context context, Android.Net.Uri uri, string selection, string[] selectionArgs)
        {
            ICursor cursor = null;
            const string column = "_data";
            try
            {
                cursor = context.ContentResolver.Query(uri, new[] { column }, selection, selectionArgs, null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    int index = cursor.GetColumnIndexOrThrow(column);
                    return cursor.GetString(index);
                }
            }
            finally
            {
                cursor?.Close();
            }
            return null;
        }

        private async Task<string> GetPath(Android.Net.Uri uri)
        {
            try
            {
                SplxFileUtility.DeleteFiles();
                if (ContentResolver.GetType(uri) != null)
                {
                    var cursor = ContentResolver.Query(uri, null, null, null, null);
                    int nameIndex = cursor.GetColumnIndex(IOpenableColumns.DisplayName);
                    cursor.MoveToFirst();
                    string name = Path.GetFileName(cursor.GetString(nameIndex));
                    if (String.IsNullOrEmpty(name) || name == "." || name == "..")
                    {
                        return null;
                    }
                    string destinationPath = (SplxFileUtility.DefaultPath + "/" + name);
                    await CopyFileStream(destinationPath, uri);
                    return destinationPath;
                }
                else if (IsExternalStorageDocument(uri))
                {
                    string[] split = DocumentsContract.GetDocumentId(uri).Split(':');
                    string type = split[0];
                    if ("primary".Equals(type))
                    {
                        return Application.Context.GetExternalFilesDir(null).AbsolutePath + "/" + split[1];
                    }
                    return "/storage/" + split[0] + "/" + split[1];
                }
                else if (IsDownloadsDocument(uri))
                {
                    string id = DocumentsContract.GetDocumentId(uri);
                    Android.Net.Uri contentUri = ContentUris.WithAppendedId(
                        Android.Net.Uri.Parse("content://downloads/public_downloads"),
                        (long)Java.Lang.Long.ValueOf(id));
                    return GetStoragePath(this, contentUri, null, null);
                }
                else if (StringExtensions.EqualsNoCase("content", uri.Scheme))
                {
                    if (IsDriveStorageDocument(uri))
                    {
                        return uri.LastPathSegment;
                    }
                    return GetStoragePath(this, uri, null, null);
                }
                else if ("file".Equals(uri.Scheme))
                {
                    return uri.Path;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return null;
        }

        private async Task CopyFileStream(string destinationPath, Android.Net.Uri uri)
        {
            try
            {
                using var inputStream = ContentResolver.OpenInputStream(uri);
                using Stream outputStream = new FileStream(destinationPath, System.IO.FileMode.Create);
                await inputStream.CopyToAsync(outputStream);
            }
            catch (Exception e)
            {
                Console.WriteLine("error while Read/Write stream: " + e);
            }
        }

        private static bool IsDriveStorageDocument(Android.Net.Uri uri)
        {
            return "com.google.android.apps.docs.storage".Equals(uri.Authority);
        }

        private static bool IsExternalStorageDocument(Android.Net.Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }

        public static bool IsDownloadsDocument(Android.Net.Uri uri) => "com.android.providers.downloads.documents".Equals(uri.Authority);
        #endregion
        #region Handle Events

        private void CloseFABIfOpen()
        {
            if (Fab != null && Fab.IsOpened) Fab.Close(true);
        }

        private void HandleAddDeviceManually(Android.App.Result resultCode, Intent data)
        {
            if (resultCode == Android.App.Result.Ok)
            {
                var deviceName = data.GetStringExtra("DeviceName");
                Snackbar.Make(Fab, GetString(Resource.String.main_device_added, deviceName), Snackbar.LengthLong).Show();
            }
        }

        private void HandleAddDeviceFromSearch(Android.App.Result resultCode, Intent data)
        {
            if (resultCode == Android.App.Result.Ok)
            {
                var addedDevice = data.GetStringExtra("ActionCounter");

                Snackbar.Make(Fab, addedDevice, Snackbar.LengthLong).Show();

                RunOnUiThread(() =>
                {
                    var handler = new Handler();
                    Action myAction = () =>
                    {
                        var swipeLayout = GetFragment<SwipeRefreshLayout.IOnRefreshListener>();
                        swipeLayout?.OnRefresh();

                    };
                    handler.PostDelayed(myAction, 500);
                });
            }
        }

        private async Task HandleImportDeviceAsync(Intent data)
        {
            if (data is null) return;
            ShowProgressDialog();
            var uri = data.Data;

            var path = await GetPath(uri);
            if (path is null || Path.GetExtension(path) != ".splx")
            {
                Alerts.ShowAlert(GetString(Resource.String.main_warning_title), GetString(Resource.String.main_import_failed_otherissue), Resource.Drawable.WarningBar, this);
                HideProgressDialog();
                return;
            }
            await ValidateAndImportDevices(path);
            HideProgressDialog();
        }

        private void HandleCockpitsActivity(Android.App.Result resultCode, Intent data)
        {
            if (resultCode == Android.App.Result.Ok)
            {
                var objectIdToOpen = data.GetStringExtra("DeviceToOpen");
                if (!String.IsNullOrEmpty(objectIdToOpen))
                {
                    Fab.Close(true);
                    var intent = new Intent(this, typeof(CockpitsActivity));
                    intent.SetFlags(ActivityFlags.SingleTop);
                    intent.PutExtra("ObjectId", objectIdToOpen);
                    intent.PutExtra("TD400ObjectID", data.GetStringExtra("TD400ObjectID"));

                    StartActivityForResult(intent, IDForCockpitsActivity);
                }
            }
        }

        internal void ShareProject(string fileName = null)
        {
            try
            {
                if (ContextCompat.CheckSelfPermission(Application.Context, Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(this,
                        new[] { Android.Manifest.Permission.WriteExternalStorage,
                        Android.Manifest.Permission.ReadExternalStorage }, IDForFileStoragePermission);
                }
                else
                {
                    var filePath = SplxFileUtility.GetFilePath(fileName);
                    if (String.IsNullOrEmpty(fileName))
                    {
                        File.Copy(DefaultProjectFileName, filePath);
                    }
                    if (File.Exists(filePath))
                    {
                        var uriPath = FileProvider.GetUriForFile(this, this.ApplicationContext.PackageName + ".fileprovider", new Java.IO.File(filePath)); var sharingIntent = new Intent(Intent.ActionSend);
                        sharingIntent.SetType("application/splx");
                        sharingIntent.PutExtra(Intent.ExtraStream, uriPath);
                        sharingIntent.SetFlags(ActivityFlags.GrantReadUriPermission);
                        sharingIntent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                        this.StartActivity(Intent.CreateChooser(sharingIntent, GetString(Resource.String.main_select_application)));
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("error while file share : " + ex);
            }
        }
        #endregion
        #region Fragment / Activity / UI event callbacks

        internal void OnShowSearchView(bool isVisible)
        {
            if (isVisible)
                Fab.HideMenu(true);
            else
                Fab.ShowMenu(true);
        }
        #endregion
        async Task ValidateAndImportDevices(string path)
        {
            try
            {

                var tempProject = await ProjectHandler.GetProjectAsync(Container, path);

                if (tempProject == null ||
                         tempProject.Items.All(data => data.TypeId == TypeId.Project))
                {
                    Alerts.ShowAlert(GetString(Resource.String.main_warning_title), GetString(Resource.String.main_import_project_invalid_projectfile), Resource.Drawable.WarningBar, this);
                    return;
                }
                if (tempProject.Items.All(x => !x.TypeId.IsUnknown))
                {
                    await ImportDevices(tempProject);
                }
                else
                {

                    ImportDevicesWithConfirmation(tempProject);
                }
            }
            catch (DetailedException de)
            {
                string messageToDisplay = GetString(Resource.String.main_import_failed_otherissue);
                if (de is IErrorDetails error)
                {
                    messageToDisplay = error.GetExplanation(CultureInfo.CurrentUICulture);
                }

                Alerts.ShowAlert(GetString(Resource.String.main_warning_title), messageToDisplay, Resource.Drawable.WarningBar, this);
            }
            catch (Exception ex)
            {
                Alerts.ShowAlert(GetString(Resource.String.main_warning_title), GetString(Resource.String.main_import_failed_otherissue), Resource.Drawable.WarningBar, this);
                Console.WriteLine("error while import :" + ex.Message);
            }

        }
        void ImportDevicesWithConfirmation(IProject tempProject)
        {
            var dialog = new Android.App.AlertDialog.Builder(this);

            dialog.SetMessage(GetString(Resource.String.main_dialog_question_import));
            dialog.SetPositiveButton(GetString(Resource.String.set_yes_message), (senderAlert, args) =>
            {
                ShowProgressDialog();
                new Thread(async () =>
                {
                    try
                    {
                        await ImportDevices(tempProject);
                    }
                    catch (Exception ex)
                    {
                        HideProgressDialog();
                        RunOnUiThread(() => Alerts.ShowAlert(GetString(Resource.String.main_warning_title), GetString(Resource.String.main_import_failed_otherissue), Resource.Drawable.WarningBar, this));
                        Console.WriteLine("error while import :" + ex.Message);
                    }
                }).Start();
            });

            dialog.SetNegativeButton(GetString(Resource.String.common_menu_cancel), (senderAlert, args) =>
            {
                return;
            });

            var alert = dialog.Create();
            alert.SetCancelable(false);
            alert.Show();
        }

        private async Task ImportDevices(IProject tempProject)
        {
            //Pass the temp project path to import from temp project to this project.
            IProject project = await ProjectHandler.CreateOrGetProjectAsync(Container, DefaultProjectFileName, ProjectName).ConfigureAwait(false);
            var listItem = await ImportFunctionality.GetFirstLevelDevicesInProjectTree(tempProject);
            var helper = new ShareProjectHandler();
            var container = Container.Resolve<IDeviceFactory>();
            await helper.AddDevicesToProject(listItem, project, container, project.Items.Single(x => x.ObjectId == GetFragment<ProjectFragment>()?.CurrentItem?.ObjectId)).ConfigureAwait(false);

            // save current project (includes devices) 
            await project.SaveAsync();

            RunOnUiThread(() =>
            {
                var handler = new Handler();
                Action myAction = () => {

                    HideProgressDialog();
                    var swipeLayout = GetFragment<SwipeRefreshLayout.IOnRefreshListener>();
                    swipeLayout?.OnRefresh();
                    Snackbar.Make(Fab, GetString(Resource.String.main_import_succcess), Snackbar.LengthLong).Show();
                };
                handler.PostDelayed(myAction, 1000);

            });
        }

        void ShowProgressDialog()
        {

            _progress = new ProgressDialog(this)
            {
                Indeterminate = true
            };

            _progress.SetProgressStyle(ProgressDialogStyle.Spinner);
            _progress.SetMessage(GetString(Resource.String.Progress_Message));
            _progress.SetCancelable(false);
            _progress.Show();
        }

        void HideProgressDialog()
        {
            RunOnUiThread(() =>
            {
                _progress.Hide();
                _progress.Dismiss();
            });
        }

        T GetFragment<T>()
            where T : class
        {
            return (SupportFragmentManager.FindFragmentById(Resource.Id.container) as T);
        }

        private void NavigateTo(int itemId)
        {
            if (itemId == _oldItemId)
                return;
            _oldItemId = itemId;

            AndroidX.Fragment.App.Fragment fragment = null;
            if (itemId == Resource.Id.nav_item_projects)
            {
                UpdateProjectInfoAsync();
                fragment = ProjectFragment.NewInstance();
            }
            else
            {
                System.Console.WriteLine("Unhandled option : " + itemId);
            }
            if (fragment != null)
            {
                SupportFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.container, fragment)
                    .Commit();
            }
        }

        private void ShowDetails(int titleId)
        {
            var intent = new Intent(this, typeof(AboutDetailsActivity));
            intent.SetFlags(ActivityFlags.SingleTop);
            intent.PutExtra("Title", titleId);
            StartActivity(intent);
        }

        private async Task UpdateProjectInfoAsync()
        {
            Fab.PostDelayed(() =>
            {
                Fab.ShowMenu(true);
                Fab.SetMenuButtonShowAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.fab_rotation));
                Fab.SetMenuButtonHideAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(this, Resource.Animation.hide_fab_rotation));
            }, 300);

            var project = await ProjectHandler.CreateOrGetProjectAsync(Container, DefaultProjectFileName, ProjectName);
            await project.MasterData.GetPropertiesAsync();
        }
        public void OnDeviceDeleted(int deleteCount)
        {
            Snackbar.Make(Fab, GetString(Resource.String.delete_devices_alert, deleteCount), Snackbar.LengthLong).Show();
        }


        public void SaveCurrentVersionCode()
        {
            var editor = _pref.Edit();
            editor.PutLong("VersionCode", _currentVersionCode);
            editor.Apply();
        }
    }
}
