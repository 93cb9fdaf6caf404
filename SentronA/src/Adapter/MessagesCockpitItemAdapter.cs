/*
 * Shows device message log entries in an expandable list grouped by local calendar day. AddRange
 * puts each entry into a bucket for the date of its timestamp in the system time zone, and the
 * group and child view methods read those buckets by position. SetDeviceAsync must run before
 * child views are bound, because InitChildViewAsync builds a text resolver from the device, and
 * its Bluetooth check decides whether times and day headers are shown. Child text and the details
 * button are filled in asynchronously, and the details button hands the chosen entry to the
 * hosting activity through ICallback.
 */
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using NodaTime;
using NodaTime.Calendars;
using NodaTime.TimeZones;
using SentronA.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.TD400;

using Object = Java.Lang.Object;


namespace SentronA.Adapter
{
    public class MessagesCockpitItemAdapter : BaseExpandableListAdapter, IMessageLogEntries
    {
        private class GroupMessagesViewHolder : Object
        {
            public ImageView ImageIndicator { get; set; }
            public RelativeLayout RelativeMessageheader { get; set; }
            public TextView TextSortDate { get; set; }
            public TextView TextDayOfWeek { get; set; }
            public TextView TextWeek { get; set; }
            public TextView TextNumberOfMessages { get; set; }
        }

        private class ChildMessageViewHolder : Object
        {
            public ImageView ImageType { get; set; }
            public TextView Time { get; set; }
            public TextView Message { get; set; }
            public ImageView DetailsButton { get; set; }
        }

        /// <summary>
        /// Must be implemented by the activity passed to the constructor, because
        /// OnDetailsButtonClick casts that activity to this interface when a details button is
        /// tapped.
        /// </summary>
        public interface ICallback
        {
            void OnListItemClick(IMessageLogEntries entries, IMessageLogEntry entry);
        }

        private readonly Activity _activity;

        /// <summary>
        /// True for a Sentron3VA reached over a Bluetooth interface. In that case child rows hide
        /// their time, and group headers hide the date, weekday, week and count fields.
        /// </summary>
        private bool _noTimeInfo;
         
        /// <summary>
        /// Passed to every DeviceMessageTextResolver created in InitChildViewAsync, and stays null
        /// until SetDeviceAsync is called.
        /// </summary>
        private IDevice _device;

        public override int GroupCount
        {
            get { return _entries.Keys.Count; }
        }

        public override bool HasStableIds
        {
            get { return true; }
        }

        public async Task SetDeviceAsync(IDevice device)
        {
            _device = device;
            // Because && short-circuits, the com interface is only fetched when the type is
            // Sentron3VA. Any other type or interface leaves the flag false.
            _noTimeInfo = _device.TypeId == Sentron3VA.TypeId && (await device.GetComInterfaceAsync()) is BluetoothComInterface;
        }

        /// <summary>
        /// Day buckets are ordered by the ObjectHolderComparer. Inside each day, entries are keyed
        /// by EventOid, so a repeated event is stored once. Group and child positions map onto
        /// enumeration order through ElementAt, so each lookup walks the collections from the
        /// start.
        /// </summary>
        private readonly SortedDictionary<ObjectHolder<LocalDate>, Dictionary<EventOid, ObjectHolder<IMessageLogEntry>>> _entries = new SortedDictionary<ObjectHolder<LocalDate>, Dictionary<EventOid, ObjectHolder<IMessageLogEntry>>>(new ObjectHolderComparer<LocalDate>(false));
        public MessagesCockpitItemAdapter(Activity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// Runs unawaited from GetChildView, so text and the details button are filled in after the
        /// view is returned, and are skipped once the view has been recycled for another entry.
        /// </summary>
        private async Task InitChildViewAsync(ObjectHolder<IMessageLogEntry> item, ChildMessageViewHolder view)
        {
            var culture = System.Globalization.CultureInfo.CurrentUICulture;
            var timezone = DateTimeZoneProviders.Tzdb.GetSystemDefault();
            // Passing this adapter as the IMessageLogEntries argument gives the resolver access to
            // GetEntryAsync below.
            var resolver = new DeviceMessageTextResolver(_device, this, culture, timezone);
            // The button is tagged with the entry before any await, so later checks can detect
            // that the row was rebound to a different entry while text was loading.
            view.DetailsButton.Tag = item;

            if (_noTimeInfo == false)
            {
                view.Time.Visibility = ViewStates.Visible;
                // The timestamp is converted into the system default zone, the same zone AddRange
                // uses to pick the day group, so the time shown agrees with the header date.
                view.Time.Text = item.Value.Timestamp.InZone(timezone).ToString("HH:mm:ss", culture);
            }
            else
            {
                view.Time.Visibility = ViewStates.Gone;
            }

            view.ImageType.SetImageResource(item.Value.Severity.GetImageId());
            var text = await item.Value.GetTextAsync(resolver);
            // If GetChildView rebound this recycled view to another entry during the await, its
            // tag now holds that entry, and this stale text is dropped.
            if (!ReferenceEquals(view.DetailsButton.Tag, item))
            {
                return;
            }
            view.Message.Text = text;


            var details = view.DetailsButton;
            details.Tag = item;
            // Detaching first keeps a recycled view from gaining a second handler each time it is
            // bound. The handler is added back only when details exist.
            details.Click -= OnDetailsButtonClick;

            // Any() only asks whether at least one detail exists, and that alone decides whether
            // the button is shown.
            var detailAny = (await item.Value.GetDetailsAsync(resolver)).Any();
            if (!ReferenceEquals(details.Tag, item))
            {
                return;
            }
            if (detailAny == true)
            {
                details.Visibility = ViewStates.Visible;
                details.Click += OnDetailsButtonClick;
            }
            else
            {
                details.Visibility = ViewStates.Gone;
            }
        }

        #region Implementation of IExpandableListAdapter

        public override Object GetGroup(int groupPosition)
        {
            // The holder key itself is returned as the group object, in the comparer's order.
            return _entries.Keys.ElementAt(groupPosition);
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var view = convertView;
            GroupMessagesViewHolder holder;
            if (view == null)
            {
                view = _activity.LayoutInflater.Inflate(Resource.Layout.cockpit_messages_group, null);

                holder = new GroupMessagesViewHolder
                {
                    ImageIndicator = view.FindViewById<ImageView>(Resource.Id.image_indicator),
                    RelativeMessageheader = view.FindViewById<RelativeLayout>(Resource.Id.message_header),
                    TextSortDate = view.FindViewById<TextView>(Resource.Id.text_sort_date),
                    TextDayOfWeek = view.FindViewById<TextView>(Resource.Id.text_day_of_week),
                    TextWeek = view.FindViewById<TextView>(Resource.Id.text_week),
                    TextNumberOfMessages = view.FindViewById<TextView>(Resource.Id.text_number_of_messages)
                };
                view.Tag = holder;
            }
            else
            {
                // A reused view carries the holder created when it was inflated, so the
                // FindViewById lookups are not repeated.
                holder = view.Tag as GroupMessagesViewHolder;
            }

            // The arrow and header colour are set on every bind, because a recycled view may come
            // from a group in the other expansion state.
            holder.ImageIndicator.SetImageResource(isExpanded ? Resource.Drawable.ic_arrow_drop_down_18dp : Resource.Drawable.ic_arrow_right_18dp);
            holder.RelativeMessageheader.SetBackgroundColor(isExpanded ? parent.Resources.GetColor(Resource.Color.cyan) : parent.Resources.GetColor(Resource.Color.light_gray));

            var h = _entries.Keys.ElementAt(groupPosition);
            var date = h.Value;
            if (_noTimeInfo == true)
            {

                holder.TextSortDate.Visibility = ViewStates.Gone;
                holder.TextDayOfWeek.Visibility = ViewStates.Gone;
                holder.TextWeek.Visibility = ViewStates.Gone;
                holder.TextNumberOfMessages.Visibility = ViewStates.Gone;
                // Without time information, only the indicator and header colour are updated. The
                // fields are hidden and their text is left unset.
                return view;
            }

            holder.TextSortDate.Visibility = ViewStates.Visible;
            holder.TextDayOfWeek.Visibility = ViewStates.Visible;
            holder.TextWeek.Visibility = ViewStates.Visible;
            holder.TextNumberOfMessages.Visibility = ViewStates.Visible;

            holder.TextSortDate.Text = date.ToString("d MMM yyyy", System.Globalization.CultureInfo.CurrentUICulture);
            holder.TextDayOfWeek.Text = date.ToString("dddd", System.Globalization.CultureInfo.CurrentUICulture);
            // Uses ISO week rules, so a date in early January can belong to week 52 or 53 of the
            // previous week-year.
            holder.TextWeek.Text = _activity.Resources.GetString(Resource.String.week_syntax,WeekYearRules.Iso.GetWeekOfWeekYear(date));
            // Counts the distinct EventOids stored for that day, which can be fewer than the
            // entries passed to AddRange.
            holder.TextNumberOfMessages.Text = _entries[h].Count.ToString();
            return view;
        }

        public override Object GetChild(int groupPosition, int childPosition)
        {
            return _entries.ElementAt(groupPosition).Value.Values.ElementAt(childPosition);
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return groupPosition + childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return _entries.ElementAt(groupPosition).Value.Count;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var item = _entries.ElementAt(groupPosition).Value.Values.ElementAt(childPosition);

            ChildMessageViewHolder holder;
            var view = convertView;
            if (view == null)
            {
                view = _activity.LayoutInflater.Inflate(Resource.Layout.cockpit_messages_child, null);

                holder = new ChildMessageViewHolder
                {
                    ImageType = view.FindViewById<ImageView>(Resource.Id.image_type),
                    Time = view.FindViewById<TextView>(Resource.Id.time),
                    Message = view.FindViewById<TextView>(Resource.Id.message),
                    DetailsButton = view.FindViewById<ImageView>(Resource.Id.details)
                };
                view.Tag = holder;
            }
            else
            {
                holder = view.Tag as ChildMessageViewHolder;
            }

            // Hiding the details button before the asynchronous fill keeps a recycled row from
            // showing the previous entry's button until InitChildViewAsync decides.
            view.FindViewById<ImageView>(Resource.Id.details).Visibility = ViewStates.Gone;

            // The task is not awaited, so the row is returned at once. Faults are only logged,
            // through a continuation that runs just when the task faults.
            InitChildViewAsync(item, holder).ContinueWith(t => Android.Util.Log.Error(nameof(MessagesCockpitItemAdapter), t.Exception.ToString()), TaskContinuationOptions.OnlyOnFaulted);
            return view;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        #endregion

        #region Implementation of IMessageLogEntries

        Task<IMessageLogEntry> IMessageLogEntries.GetEntryAsync(EventOid eventOid)
        {
            // Searches every day bucket in order and returns the first entry with a matching
            // EventOid, or null when none matches. The lookup is synchronous and wrapped in a
            // completed task.
            return Task.FromResult(_entries.SelectMany(x => x.Value).Select(x => x.Value.Value).FirstOrDefault(x => x.EventOid == eventOid));
        }

        #endregion

        #region Public API

        public void AddRange(IEnumerable<IMessageLogEntry> entries)
        {
            // Each timestamp is put into the system default zone before its date is taken, so the
            // same instant can land in different day groups on devices set to different zones.
            var timezone = DateTimeZoneProviders.Tzdb.GetSystemDefault();
            foreach (var entry in entries)
            {
                var timestamp = entry.Timestamp.InZone(timezone);
                var date = new ObjectHolder<LocalDate>(timestamp.Date);
                var datePerCode = _entries.GetOrAdd(date, _ => new Dictionary<EventOid, ObjectHolder<IMessageLogEntry>>());
                // If that day already holds the EventOid, the existing entry is kept and the new
                // one skipped. The same EventOid on a different day is stored in both groups.
                if (datePerCode.ContainsKey(entry.EventOid) == false)
                {
                    datePerCode.Add(entry.EventOid, new ObjectHolder<IMessageLogEntry>(entry));
                }
            }

            foreach (var entry in _entries)
            {
                // Sorts the day's pairs by EventOid, reverses them, then clears and re-adds them
                // so insertion order is descending. For example, keys a < b < c added as b, c, a
                // are re-added as c, b, a. ToArray takes a snapshot, which is needed because the
                // dictionary is cleared before the pairs are re-added.
                var keyValuePairs = entry.Value.OrderBy(x => x.Key).Reverse().ToArray();
                entry.Value.Clear();
                keyValuePairs.ForEach(x => entry.Value.Add(x.Key, x.Value));
            }

            // A single notification after the whole batch makes the list re-read its groups and
            // children.
            NotifyDataSetChanged();
        }

        public void Clear()
        {
            _entries.Clear();
            NotifyDataSetChanged();
        }

        #endregion

        private void OnDetailsButtonClick(object sender, EventArgs e)
        {
            // The tag set in InitChildViewAsync carries the entry, so the sender alone identifies
            // which message was tapped.
            var messageEntry = ((ObjectHolder<IMessageLogEntry>)((ImageView)sender).Tag).Value;
            ((ICallback)_activity).OnListItemClick(this, messageEntry);
        }
    }
}
