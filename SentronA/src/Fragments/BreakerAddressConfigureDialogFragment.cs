/*
 * A dialog for editing a byte-sized address that reports a changed value to its target fragment.
 * NewInstance stores the title and the current address as strings in the arguments. OnCreateView
 * reads them back, fills in the title, hint and input field, and wires up the OK button.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;

namespace SentronA.Fragments
{
	public class BreakerAddressConfigureDialogFragment : AppCompatDialogFragment
	{
		public static BreakerAddressConfigureDialogFragment NewInstance(string title, byte breakerAddress)
		{
			var bundle = new Bundle();

			bundle.PutString("Title", title);
			// The byte is stored as text and turned back into a byte with Byte.Parse in
			// OnCreateView, so this string is always a valid byte.
			bundle.PutString("BreakerAddress", breakerAddress.ToString());

			return new BreakerAddressConfigureDialogFragment { Arguments = bundle };
		}


		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var title    = Arguments.GetString("Title");
			var breakerAddress = Byte.Parse(Arguments.GetString("BreakerAddress"));
			base.OnCreateView(inflater, container, savedInstanceState);

			var view              = inflater.Inflate(Resource.Layout.fragment_breakeraddress_configure, container, false);
			var fragment_title    = view.FindViewById<TextView>(Resource.Id.userNameDialog_Txtview);
			var ipAddressEditText = view.FindViewById<EditText>(Resource.Id.brakerAddress_EditText);
			var buttonOk          = view.FindViewById<Button>(Resource.Id.button_Ok);
			fragment_title.Text   = $"Enter new {title}";
			ipAddressEditText.Hint   = $"{title}";
			ipAddressEditText.Text   = $"{breakerAddress}";
			
			buttonOk.Click += (s, e) => 
			{
				// Text that is not a byte, such as "256" or "abc", leaves the dialog open.
				// Entering the same value closes it without sending a result.
				if (Byte.TryParse(ipAddressEditText.Text, out var newAddress))
				{
					if (!newAddress.Equals(breakerAddress))
					{
						var intent = new Intent(Activity, Activity.Intent.Class);
						// A new value, for example 12 replacing 5, goes to the target fragment as
						// the string "12" under "NewBreakerAddress", with result code 2.
						intent.PutExtra("NewBreakerAddress", $"{newAddress}");
						TargetFragment?.OnActivityResult(TargetRequestCode, 2, intent);
					}

					Dismiss();
				}
			};

			return view;
		}
	}
}
