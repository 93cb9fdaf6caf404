/*
 * The base class for cockpit tabs, holding the project and object ids of the shown item and
 * fetching the device from the hosting CockpitsActivity. OnCreate restores the ids from saved
 * state when present, otherwise from the arguments set by the subclasses' NewInstance methods.
 * OnSaveInstanceState writes them back under the same keys.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.SwipeRefreshLayout.Widget;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using SentronA.Activities;

namespace SentronA.Fragments
{
	public abstract class CockpitFragment : Fragment
	{
		public interface ICallback
		{
			Task OnCommunicationError(Exception exception);
		}

		public abstract string Title { get; protected set; }

		protected ObjectId _projectObjectId;
		protected ObjectId _objectId;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Saved state takes precedence over Arguments, so the ids survive when the fragment is
			// recreated.
			if (savedInstanceState != null)
			{
				_projectObjectId = ObjectId.Parse(savedInstanceState.GetString("ProjectObjectId"));
				_objectId = ObjectId.Parse(savedInstanceState.GetString("ObjectId"));
			}
			else
			{
				_projectObjectId = ObjectId.Parse(Arguments.GetString("ProjectObjectId"));
				_objectId = ObjectId.Parse(Arguments.GetString("ObjectId"));
			}
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			outState.PutString("ProjectObjectId", _projectObjectId.ToString());
			outState.PutString("ObjectId", _objectId.ToString());
			base.OnSaveInstanceState(outState);
		}

		protected async Task<IDevice> GetDeviceAsync(bool actualCommunication = false)
		{
			// It throws instead of returning null when the fragment is detached, so callers must
			// handle OperationCanceledException. The actualCommunication flag is passed through to
			// the activity unchanged.
			if (Activity == null)
			{
				throw new OperationCanceledException("Activity is null");
			}

			return await ((CockpitsActivity)Activity).GetDeviceAsync(actualCommunication);
		}
	}
}
