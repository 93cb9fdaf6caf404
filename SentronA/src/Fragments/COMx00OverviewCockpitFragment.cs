/*
 * Lists overview items for one device in a view pager tab through COMx00OverviewItemAdapter.
 * OnCreate opens an Autofac lifetime scope, OnCreateView resolves the adapter's item factory from
 * it, and OnDestroy disposes the adapter and then the scope. The device is loaded asynchronously
 * after the view is built and then assigned to the adapter. Showing and hiding the tab are passed
 * on to the adapter.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Autofac;
using Google.Android.Material.Snackbar;
using Siemens.Automation.PMC.Core.Project;
using SentronA.Views;
using Object = Java.Lang.Object;
using SentronA.Activities;
using SentronA.Adapter;
using SentronA.Fragments;
using SentronA.ViewModels;
using System.Threading.Tasks;
using Android.Content;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;

namespace SentronA.Fragments
{
	public class COMx00OverviewCockpitFragment : CockpitFragment, IViewPagerTab
	{
		public override string Title
		{
			get => _title;
			protected set => _title = value;
		}

		public static COMx00OverviewCockpitFragment NewInstance(ObjectId projectObjectId, ObjectId objectId)
		{
			var bundle = new Bundle();
			bundle.PutString("ProjectObjectId", projectObjectId.ToString());
			bundle.PutString("ObjectId", objectId.ToString());
			return new COMx00OverviewCockpitFragment { Arguments = bundle };
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// The scope lives from OnCreate to OnDestroy, so it exists before OnCreateView
			// resolves from it.
			_scope = MainActivity.Container.BeginLifetimeScope();
		}

		public override void OnDestroy()
		{
			// If the view was never created _listView is null and there is no adapter to
			// dispose.
			_listView?.Adapter?.Dispose();
			// The adapter is disposed first, while the scope that supplied its item factory is
			// still alive.
			_scope?.Dispose();
			_scope = null;
			base.OnDestroy();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
			Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			var view = inflater.Inflate(Resource.Layout.fragment_COMx00_overview_cockpit, null);

			_adapter = new COMx00OverviewItemAdapter(_scope.Resolve<IProjectItemFactory>(), Activity);

			_listView = view.FindViewById<ListView>(Resource.Id.list_view);
			_listView.Adapter = _adapter;
			_listView.NestedScrollingEnabled = true;

			// This is not awaited, so the view is returned before the device has been assigned to
			// the adapter.
			InitData();

			return view;
		}

		async Task IViewPagerTab.OnShowAsync()
		{
			Feedback.UnregisterView();
			await _adapter.ShowAsync();
		}

		Task IViewPagerTab.OnHideAsync()
		{
			_adapter?.Hide();
			return Task.CompletedTask;
		}

		#region Functions

		/// <summary>
		/// Any failure, including OperationCanceledException when the fragment is detached, is
		/// logged and leaves _adapter.Device unset.
		/// </summary>
		private async Task InitData()
		{
			try
			{
				IDevice device = await GetDeviceAsync();
				_adapter.Device = device;
			}
			catch (Exception ex)
			{
				Android.Util.Log.Error(nameof(COMx00OverviewCockpitFragment), ex.ToString());
			}
		}
		#endregion Functions

		#region Fields

		private string _title = "overview";

		private COMx00OverviewItemAdapter _adapter;

		private ListView _listView;

		private ILifetimeScope _scope;

		#endregion Fields
	}
}
