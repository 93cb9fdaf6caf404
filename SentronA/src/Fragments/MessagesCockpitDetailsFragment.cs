/*
 * Shows one message with its severity icon, timestamp and text, followed by a list of name and
 * value details. NewInstance packs everything into the arguments as strings. OnCreateView parses
 * them back, splits the details and connects the swipe refresh layout to the list and adapter.
 * OnRefresh rebuilds the list from the parsed details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using SentronA.Adapter;

namespace SentronA.Fragments
{
	public class MessagesCockpitDetailsFragment : AndroidX.Fragment.App.Fragment, SwipeRefreshLayout.IOnRefreshListener
	{
		public static MessagesCockpitDetailsFragment NewInstance(EventSeverity severity, string timestamp, string message, IList<string> nameValuePairs)
		{
			var bundle = new Bundle();
			bundle.PutString("Severity", severity.ToString());
			bundle.PutString("Timestamp", timestamp);
			bundle.PutString("Message", message);
			bundle.PutStringArrayList("Details", nameValuePairs);
			return new MessagesCockpitDetailsFragment { Arguments = bundle };
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Enum.Parse reverses the ToString in NewInstance, so the stored text must name an
			// EventSeverity member.
			var severity = (EventSeverity)Enum.Parse(typeof(EventSeverity), Arguments.GetString("Severity"));
			var timestamp = Arguments.GetString("Timestamp");
			var message = Arguments.GetString("Message");
			// Each entry must contain '=' and is split on it: "Ir=100" yields the name "Ir",
			// passed through Expand and AddSmallToSubTag, and the value "100". An entry without
			// '=' makes x[1] throw, and for "a=b=c" only "b" is kept as the value.
			_details = Arguments
			              .GetStringArrayList("Details")
			              .Select(x => x.Split('='))
			              .Select(x => Tuple.Create(
				              x[0].Expand().AddSmallToSubTag(),
				              x[1]))
			              .ToArray();
			// Render view
			base.OnCreateView(inflater, container, savedInstanceState);
			var view = inflater.Inflate(Resource.Layout.fragment_messages_cockpit_details, null);

			// Hook up controls
			_refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.refresher);
			_adapter = new QuickInstallationDetailsItemAdapter(Activity);
			_listView = view.FindViewById<ListView>(Resource.Id.list_view);
			_refresher.Connect(_listView, _adapter, this, Activity, true);
			
			view.FindViewById<ImageView>(Resource.Id.severity).SetImageResource(severity.GetImageId());
			view.FindViewById<TextView>(Resource.Id.time).Text = timestamp;
			view.FindViewById<TextView>(Resource.Id.message).Text = message;

			return view;
		}

		void SwipeRefreshLayout.IOnRefreshListener.OnRefresh()
		{
			// The adapter is cleared before the rows are added again, so repeated refreshes do not
			// stack rows. Every detail is added with Configdata.Undefined.
			_refresher.Refreshing = true;
			_adapter.Clear();
			foreach (var detail in _details)
			{
				_adapter.Add(detail.Item1, detail.Item2, Configdata.Undefined);
			}

			_refresher.Refreshing = false;
		}

		#region Fields

		private SwipeRefreshLayout _refresher;

		private QuickInstallationDetailsItemAdapter _adapter;

		private ListView _listView;

		private Tuple<string, string>[] _details;

		#endregion Fields
	}
}
