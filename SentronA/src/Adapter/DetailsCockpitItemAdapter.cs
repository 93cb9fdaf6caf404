/*
 * Feeds an Android expandable list with categories of pollable device values and keeps the rows on
 * screen updated live. AddItem builds the data: it adds a category entry the first time a category
 * name appears, then an item entry under that category. The view methods bind rows and reuse
 * recycled views. While the adapter is shown, each bound row subscribes to the device runtime for
 * its pollable and writes each value into its text view on the UI thread. Subscriptions are tagged
 * on the row view and kept in one shared CompositeDisposable, so rebinding a recycled row or
 * calling Hide disposes the old ones.
 */
namespace SentronA.Adapter
{
    using Android.App;
    using Android.Views;
    using Android.Widget;
    using Siemens.Automation.PMC.Core;
    using Siemens.Automation.PMC.Core.Com;
    using Siemens.Automation.PMC.Core.Logging;
    using Siemens.Automation.PMC.Core.ParameterSet;
    using Siemens.Automation.PMC.Core.Project;
    using SentronA.Fragments;
    using SentronA.Models;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using Resource = SentronA.Resource;

    public class DetailsCockpitItemAdapter : global::Android.Widget.BaseExpandableListAdapter
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(DetailsCockpitItemAdapter), "");

        private readonly Activity _activity;

        /// <summary>
        /// Group positions index this list and _entries alike, so the two must grow together.
        /// AddItem appends a category here only when _entries lacks that key, and Clear empties
        /// both.
        /// </summary>
        private readonly List<CategoryEntry> _categories = new List<CategoryEntry>();

        private readonly Dictionary<string, List<ItemEntry>> _entries = new Dictionary<string, List<ItemEntry>>();

        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        private bool _isShown;

        /// <summary>
        /// Set to false after the first polling error is passed to the activity and never reset
        /// here, so the activity hears of at most one error per adapter.
        /// </summary>
        private bool _isFirstError = true;

        public DetailsCockpitItemAdapter(Activity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// Must be set before Show, because every subscription reads Device.Runtime.
        /// </summary>
        public IDevice Device { get; set; }

        public override int GroupCount
        {
            get { return _entries.Keys.Count; }
        }

        public override bool HasStableIds
        {
            get { return true; }
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return _entries.Keys.ElementAt(groupPosition);
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var category = _categories.ElementAt(groupPosition);

            // A category named "Energy" or "Energie" is replaced with the localized string. The
            // entry itself is changed, so later binds already see the localized text.
            if (category.Text == "Energy" || category.Text == "Energie")
            {
                category.Text = parent.Context.GetString(Resource.String.energy);
            }

            // convertView is a recycled row that may still carry another group's tags, which the
            // steps below dispose or compare.
            View view = convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.list_group, null);

            var imageView = view.FindViewById<ImageView>(Resource.Id.arrow);
            imageView.SetImageResource(isExpanded ? Resource.Drawable.arrow_up : Resource.Drawable.arrow_down);

            var title = view.FindViewById<LinearLayout>(Resource.Id.listGroup);
            title.SetBackgroundColor(isExpanded ?
                parent.Resources.GetColor(Resource.Color.cockpit_list_group_header) :
                parent.Resources.GetColor(Resource.Color.cockpit_list_group_default));

            view.FindViewById<TextView>(Resource.Id.category).Text = category.Text;

            // CompositeDisposable.Remove disposes the subscription it removes, so the recycled row
            // stops receiving values for the group it showed before.
            var subscription = view.GetTag(Resource.Id.disposable) as ObjectHolder<IDisposable>;
            if (subscription != null) _disposables.Remove(subscription.Value);

            var progressBar = view.FindViewById<ProgressBar>(Resource.Id.category_progress);
            var valueView = view.FindViewById<TextView>(Resource.Id.categoryValue);

            if (category.Pollable == null)
            {
                progressBar.Visibility = ViewStates.Gone;
                valueView.Visibility = ViewStates.Gone;
                valueView.Text = "";
            }
            else
            {
                // This is the pollable name last bound to this text view. If it differs, the view
                // showed another value, so it goes back to the spinner with empty text instead of
                // showing a stale number. On a freshly inflated view the tag is null and the
                // layout's own state stays.
                var name = valueView.GetTag(Resource.Id.pollable) as ObjectHolder<String>;

                if (name != null && name.Value != category.Pollable.Name)
                {
                    progressBar.Visibility = ViewStates.Visible;
                    valueView.Visibility = ViewStates.Gone;
                    valueView.Text = "";
                }

                valueView.SetTag(Resource.Id.pollable, new ObjectHolder<String>(category.Pollable.Name));
            }

            // While hidden, rows are bound without polling. Show triggers a rebind that subscribes
            // them.
            if (_isShown && category.Pollable != null)
            {
                SubscribeToGetDataPoint(category, valueView, progressBar, view);
            }

            return view;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return _entries.ElementAt(groupPosition).Value[childPosition];
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return (groupPosition + childPosition);
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // An out-of-range group makes ElementAt throw; that is logged and reported as zero
            // children.
            try
            {
                var entry = _entries.ElementAt(groupPosition);
                return (entry.Value.Count);
            }
            catch (Exception e)
            {
                Console.WriteLine("error while fetching child items : " + e.Message);
                return 0;
            }
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var item = _entries.ElementAt(groupPosition).Value[childPosition];

            View view = convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.list_item, null);
            var value = view.FindViewById<TextView>(Resource.Id.itemName);
            // An empty abbreviation falls back to the parameter's text in the current UI culture,
            // which requires the pollable to be an IParameterSetItem. Otherwise the abbreviation
            // is shown as HTML-formatted text.
            if (item.Abbreviation.ToString().IsNullOrEmpty())
            {
                value.Text = ((IParameterSetItem)item.Pollable).GetText(CultureInfo.CurrentUICulture);
            }
            else
            {
                value.TextFormatted = item.Abbreviation;
            }

            var subscription = view.GetTag(Resource.Id.disposable) as ObjectHolder<IDisposable>;
            if (subscription != null) _disposables.Remove(subscription.Value);

            var progressBar = view.FindViewById<ProgressBar>(Resource.Id.item_progress);
            var valueView = view.FindViewById<TextView>(Resource.Id.itemValue);
            var name = valueView.GetTag(Resource.Id.pollable) as ObjectHolder<String>;

            // Same stale-value reset as for groups: a recycled row that showed another pollable
            // returns to the spinner with empty text.
            if (name != null && name.Value != item.Pollable.Name)
            {
                progressBar.Visibility = ViewStates.Visible;
                valueView.Visibility = ViewStates.Gone;
                valueView.Text = "";
            }

            valueView.SetTag(Resource.Id.pollable, new ObjectHolder<String>(item.Pollable.Name));

            if (_isShown)
            {
                SubscribeToGetDataPoint(item, valueView, progressBar, view);
            }

            return view;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public void AddItem(IPollable item, string abbreviation, string category, IPollable categoryPollable)
        {
            // A null item is dropped, together with any new category it would have created. Only
            // the first call for a category sets that category's pollable; later categoryPollable
            // values are ignored.
            if (item != null)
            {
                if (!_entries.ContainsKey(category))
                {
                    var body = new CategoryEntry { Text = category, Pollable = categoryPollable};
                    _categories.Add(body);
                }

                var entry = new ItemEntry(abbreviation) { Pollable = item };
                _entries.GetOrAdd(category, _ => new List<ItemEntry>()).Add(entry);
            }
        }

        /// <summary>
        /// Empties the data and unsets Device without notifying the list or disposing
        /// subscriptions. Views change only on Show, Hide or Refresh.
        /// </summary>
        public void Clear()
        {
            _entries.Clear();
            _categories.Clear();
            Device = null;
        }

        public void Show()
        {
            _isShown = true;
            NotifyDataSetChanged();
        }

        public void Hide()
        {
            _isShown = false;
            // Clearing disposes every live subscription, so no row keeps polling. The notify then
            // rebinds rows with _isShown false, which subscribes none.
            _disposables.Clear();
            NotifyDataSetChanged();
        }

        public void Refresh()
        {
            NotifyDataSetChanged();
        }

        private void SubscribeToGetDataPoint(EntryBase item, TextView valueView, ProgressBar imageView, View view)
        {
            // The spinner starts only when no value is displayed yet, so a rebound row keeps its
            // last value until a new one arrives.
            if (valueView.Text.IsNullOrEmpty())
            {
                ProgressHelper.StartProgress(imageView);
            }

            // ObserveOn moves the callbacks onto the UI thread because they touch views. The
            // one-second TimeSpan is passed to the runtime as given.
            var disposable = Device.Runtime.WhenDataAvailable(new[] { item.Pollable }, TimeSpan.FromSeconds(1))
                .ObserveOn(Application.SynchronizationContext)
                .Subscribe(c =>
                {
                    try
                    {
                        // The row updates only when the result holds a value for this pollable.
                        // Exceptions while formatting are caught and logged here, so one bad value
                        // does not end the subscription.
                        if (c.Values.HasValue(item.Pollable))
                        {
                            imageView.ClearAnimation();
                            imageView.Visibility = ViewStates.Gone;
                            valueView.Visibility = ViewStates.Visible;
                            valueView.Text = c.Values.GetLocalValue(item.Pollable).ToDisplayString();
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.Error("Error while polling item: ", e);
                    }
                },
                    ex =>
                    {
                        _logger.Error("Error while polling ", ex);
                        // The activity must implement CockpitFragment.ICallback. Only the first
                        // error that arrives while the list is shown is passed on.
                        if (_isShown && _isFirstError)
                        {
                            ((CockpitFragment.ICallback)_activity).OnCommunicationError(ex);
                            _isFirstError = false;
                        }
                    });

            // The tag lets the next bind of this recycled view find and dispose this subscription.
            view.SetTag(Resource.Id.disposable, new ObjectHolder<IDisposable>(disposable));
            _disposables.Add(disposable);
        }

        #region Types
        private class EntryBase : Java.Lang.Object
        {
            internal IPollable Pollable { get; set; }
        }

        private class CategoryEntry : EntryBase
        {
            internal string Text { get; set; }
        }

        private class ItemEntry : EntryBase
        {
            private readonly string _abbreviation;

            internal Java.Lang.ICharSequence Abbreviation
            {
                // The HTML conversion runs again on every read.
                get { return _abbreviation.ToHtmlCharSequence(); }
            }
            internal ItemEntry(string abbreviation)
            {
                _abbreviation = abbreviation;
            }
        }
        #endregion
    }
}
