/*
 * Shows a device's message log in an expandable list, filling it as data arrives from the device.
 * OnShowAsync resets the list, pulls trip data first for one device kind, then subscribes to the
 * LAST_MESSAGES_OID channel so each new value triggers another message read through
 * CockpitDataHandler, which reports back through the IReceiveMessagesData callbacks. OnHideAsync
 * ends the subscription and cancels the shared token source, so OnShowAsync must run again before
 * more data flows. The callbacks may arrive off the UI thread, so they move every view change onto
 * it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using SentronA.Adapter;
using SentronA.ViewModels;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC._Interfaces;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA;
using static System.Reactive.Linq.Observable;

namespace SentronA.Fragments;

public class MessagesCockpitFragment: CockpitFragment, IViewPagerTab, IReceiveMessagesData
{
	private string _title = "messages";
	private MessagesCockpitItemAdapter _adapter;
	private ExpandableListView _listView;
	/// <summary>
	/// Shared by every read started from OnShowAsync; replaced on each show and cancelled on hide.
	/// </summary>
	private CancellationTokenSource _cancellationTokenSource;
	private IDisposable _messagesSubscription;
	private ProgressBar _progressBar;
	private FrameLayout _progressBarFrameLayout;

	public override string Title
	{
		get => _title;
		protected set => _title = value; 
	}

	public static MessagesCockpitFragment NewInstance(ObjectId projectObjectId, ObjectId objectId)
	{
		var args = new Bundle();
		args.PutString("ProjectObjectId", projectObjectId.ToString());
		args.PutString("ObjectId", objectId.ToString());

		return new MessagesCockpitFragment
			   {
				   Arguments = args
			   };
	}

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		base.OnCreateView(inflater, container, savedInstanceState);

		var view = inflater.Inflate(Resource.Layout.Cockpit_Messages, null);

		_adapter      = new MessagesCockpitItemAdapter(Activity);
		_listView     = view.FindViewById<ExpandableListView>(Resource.Id.expandableListView);
		_listView.SetAdapter(_adapter);
		_listView.NestedScrollingEnabled = true;
		_listView.SetOnGroupClickListener(new OnGroupClickListener());
		_progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
		_progressBarFrameLayout = view.FindViewById<FrameLayout>(Resource.Id.progressBarFrameLayout);
		return view;
	}
	
	async Task IViewPagerTab.OnShowAsync()
	{
		_listView.Visibility                 = ViewStates.Gone;
		_progressBar.Visibility              = ViewStates.Visible;
		_progressBarFrameLayout.Alpha        = 1.0F;
		_cancellationTokenSource?.Dispose();
		_cancellationTokenSource = new CancellationTokenSource();
		
		_adapter.Clear();

		var device = await GetDeviceAsync(false);
		await _adapter.SetDeviceAsync(device);

		// Trip data is read only for a Sentron3VA reached over Bluetooth, and it is awaited before
		// the messages subscription starts.
		if (device.TypeId == Sentron3VA.TypeId && await device.GetComInterfaceAsync() is IBluetoothComInterface)
		{
			await CockpitDataHandler.ReceiveTripDataFromDeviceAsync(device, _cancellationTokenSource, this);
		}

		var channels = await device.GetChannelsAsync();
		var lastMessageOidChannel = await channels.GetByUniformNameAsync<IPollable>("LAST_MESSAGES_OID");

		// Disposing any earlier subscription first keeps repeated shows from stacking handlers on
		// the same channel.
		_messagesSubscription?.Dispose();
		// Each data notification becomes a deferred async read, and Concat runs them one after
		// another, so a read starts only after the previous one has finished and reads never
		// overlap.
		_messagesSubscription = device.Runtime.WhenDataAvailable(new[] {lastMessageOidChannel}, TimeSpan.Zero).Select(x => FromAsync(async () =>
			   {
				   await CockpitDataHandler.ReceiveMessagesDataFromDeviceAsync(lastMessageOidChannel, device, x, _cancellationTokenSource, this);
			   }))
				.Concat()
				.Subscribe();
	}
    
	Task IViewPagerTab.OnHideAsync()
	{
		_messagesSubscription?.Dispose();
		_messagesSubscription = null;
		_cancellationTokenSource?.Cancel();
		_cancellationTokenSource = null;
		return Task.CompletedTask;
	}
	
	public void OnMessagesDataReceived(IList<IMessageLogEntry> entries)
	{
		// Activity is null once the fragment is detached, in which case the batch is dropped.
		Activity?.RunOnUiThread(() =>
		{
			// An empty batch keeps the spinner showing; only a batch with entries reveals the
			// list, while OnCompletedReceivingMessages reveals it in any case.
			if (entries.Count > 0)
			{
				_listView.Visibility              = ViewStates.Visible;
				_progressBar.Visibility           = ViewStates.Gone;
				_progressBarFrameLayout.Alpha     = 0.0F;

			}

			_adapter.AddRange(entries);
			if (_adapter.GroupCount > 0)
			{
				// The first group is expanded again after every batch.
				_listView.ExpandGroup(0, true);
			}
		});
	}

	public void OnCompletedReceivingMessages()
	{
		Activity?.RunOnUiThread(() =>
		{
			_listView.Visibility          = ViewStates.Visible;
			_progressBar.Visibility       = ViewStates.Gone;
			_progressBarFrameLayout.Alpha = 0.0F;
		});
	}
	
	public void OnErrorToReceiveMessageData(Exception e)
	{
		// Errors are only logged; the spinner and list keep whatever state they had.
		Console.WriteLine("Exception in OnErrorToReceiveMessageData :: " + e.Message);
	}

	/// <summary>
	/// Tints a group header by its state before the click takes effect; returning false lets the
	/// list expand or collapse the group as usual, so an expanded group, about to collapse, turns
	/// light gray and a collapsed one, about to expand, turns white.
	/// </summary>
	private class OnGroupClickListener: Java.Lang.Object, ExpandableListView.IOnGroupClickListener
	{
		bool ExpandableListView.IOnGroupClickListener.OnGroupClick(ExpandableListView parent, View clickedView, int groupPosition, long id)
		{
			var groupRelativeLayout = clickedView.FindViewById<RelativeLayout>(Resource.Id.groupTitle);
			if (parent.IsGroupExpanded(groupPosition))
			{
				groupRelativeLayout.SetBackgroundColor(parent.Resources.GetColor(Resource.Color.lightLightGray));
			}

			else
			{
				groupRelativeLayout.SetBackgroundColor(parent.Resources.GetColor(Resource.Color.white));
			}
			return false;
		}
	}
}
