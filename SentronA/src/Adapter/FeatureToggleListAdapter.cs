/*
 * Shows each feature from the app's FeatureToggle as a row with its text and a checkbox for its
 * active state. Ticking a checkbox looks the feature up by the name stored in the checkbox tag,
 * sets it and saves all toggle settings to file when the state actually changed. Tapping the text
 * shows the feature's description in a snackbar.
 */
using System;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Autofac;
using Google.Android.Material.Snackbar;
using SentronA.Activities;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core;
using View = Android.Views.View;

namespace SentronA.Adapter
{
    internal class FeatureToggleListAdapter : BaseAdapter<Feature>
    {
        private readonly FeatureToggle _featureToggle;
        private readonly Activity _activity;
        private readonly FeatureToggleHandler _handler;

        public FeatureToggleListAdapter(Activity activity)
        {
            _featureToggle = MainActivity.Container.Resolve<FeatureToggle>();
            _handler = new FeatureToggleHandler(_featureToggle);
            _activity = activity;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // convertView is ignored, so each call inflates a fresh row and its handlers start
            // empty.
            var item = _activity.LayoutInflater.Inflate(Resource.Layout.RowFeature, null);
            // Position indexes an array built from the toggle collection on each call, so the
            // order must match the one used by Count and the indexer.
            var features = _featureToggle.ToArray();
            var feature = features[position];
            var textView = item.FindViewById<TextView>(Resource.Id.textView12);
            textView.Text = feature.Text;
            textView.Tag = feature.Description;
            // Removing before adding keeps exactly one click handler on the text view.
            textView.Click -= Text_Click;
            textView.Click += Text_Click;
            var checkbox = item.FindViewById<CheckBox>(Resource.Id.checkBox11);
            checkbox.Checked = feature.IsActive;
            checkbox.Tag = feature.Name;

            // The handler is attached after Checked is set, so setting the initial state does not
            // trigger a save.
            checkbox.CheckedChange += Check_CheckedChange;

            return item;
        }

        private void Check_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var checkbox = (CheckBox)sender;
            var item = _featureToggle.GetFeature((string)checkbox.Tag);
            // Skipping equal states avoids writing the settings file when nothing changed.
            if (item.IsActive != e.IsChecked)
            {
                item.IsActive = e.IsChecked;
                _handler.SaveFeatureToggleSettingsToFile();
            }
        }

        private void Text_Click(object sender, EventArgs e)
        {
            var text = (TextView)sender;
            // The description kept in the tag is shown for 5000 milliseconds.
            Snackbar.Make(text, (string)text.Tag, 5000).Show();
        }

        public override int Count => _featureToggle.Count();

        public override Feature this[int position] => _featureToggle.ToArray()[position];
    }
}
