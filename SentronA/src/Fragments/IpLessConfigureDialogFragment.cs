/*
 * Shows a dialog for editing one network setting of a device addressed by MAC, and sends the new
 * value through MainActivity.IpLess when the user confirms. NewInstance stores every input as a
 * string in the fragment arguments, and OnCreateView parses them back, so the dialog can be
 * rebuilt from its Bundle alone.
 */
using System;
using System.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using SentronA.Activities;
using Siemens.Automation.PMC.Core;

namespace SentronA.Fragments;

public class IpLessConfigureDialogFragment: AppCompatDialogFragment
{
	public static IpLessConfigureDialogFragment NewInstance(MacAddress macAddress, string title, IPAddress ipAddress, Configdata configData)
	{
		var args = new Bundle();
		args.PutString("MacAddress", macAddress.ToString());
		args.PutString("Title", title);
		args.PutString("IpAddress", ipAddress.ToString());
		// The enum name written by ToString is what Enum.Parse in OnCreateView reads back, so the
		// two must stay in step.
		args.PutString("Configdata", configData.ToString());

		return new IpLessConfigureDialogFragment
			   {
				   Arguments = args
			   };
	}

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		var macAddress = MacAddress.Parse(Arguments.GetString("MacAddress"));
		var title = Arguments.GetString("Title");
		var ipAddress = IPAddress.Parse(Arguments.GetString("IpAddress"));
		var configData = (Configdata)Enum.Parse(typeof(Configdata), Arguments.GetString("Configdata"));

		base.OnCreateView(inflater, container, savedInstanceState);

		var view = inflater.Inflate(Resource.Layout.Dialog_IpLess_Configure, container, false);
		view.FindViewById<TextView>(Resource.Id.name).Text = GetString(Resource.String.Changevalue) + title;
		var ipAddressEditText = view.FindViewById<EditText>(Resource.Id.editText);
		ipAddressEditText.Hint = title;
		ipAddressEditText.Text = ipAddress.ToString();

		var resetButton = view.FindViewById<Button>(Resource.Id.reset_button);

		resetButton.Click += async (s, e) =>
			{
				// Text that is not a valid IP address does nothing, and the dialog stays open.
				if (IPAddress.TryParse(ipAddressEditText.Text, out var newIpAddress))
				{
					if (!newIpAddress.Equals(ipAddress))
					{
						// Only the slot matching configData carries the new address and the other
						// two get null; for Configdata.Netmask the call is (mac, null, address,
						// null).
						await MainActivity.IpLess.ConfigdataAsync(macAddress, configData == Configdata.IpAddress ? newIpAddress : null, configData == Configdata.Netmask ? newIpAddress : null, configData == Configdata.Gateway ? newIpAddress : null);

						// Reports back to the fragment set with SetTargetFragment, which refreshes
						// its device details; an unchanged value skips both the send and this
						// report but still closes the dialog.
						TargetFragment?.OnActivityResult(TargetRequestCode, 2, Activity.Intent);
					}

					Dismiss();
				}
			};

		return view;
	}
}
