/*
 * Presents breaker parameters as an expandable list with one group per category key and one child
 * per parameter, all read from a ParameterCockpitAdapter created here. Callers change the data
 * through AddOrUpdateItem and RemoveItem and must call Refresh afterwards, because those methods
 * do not notify the list view. Group and child positions are resolved each time by walking the
 * Entries dictionary in its enumeration order. Child rows show online value, project value and
 * both display texts as HTML.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Models;

namespace SentronA.Adapter
{
    public class BreakerParameterAdapter : BaseExpandableListAdapter
    {
        private readonly Activity _context;
        private readonly ParameterCockpitAdapter _parameterCockpitAdapter;

        /// <summary>
        /// The group count is the number of category keys in Entries.
        /// </summary>
        public override int GroupCount => _parameterCockpitAdapter.Entries.Keys.Count;

        public override bool HasStableIds => true;

        public bool IsDifference => _parameterCockpitAdapter.IsDifference;

        public bool IsDifferenceToWrite => _parameterCockpitAdapter.IsDifferenceToWrite;

        public IEnumerable<string> Items => _parameterCockpitAdapter.Items;

        public BreakerParameterAdapter(Activity context)
        {
            _context = context;
            _parameterCockpitAdapter = new ParameterCockpitAdapter();
        }        

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            // ElementAt walks the keys from the start on each call, so group order is the
            // dictionary's enumeration order.
            return _parameterCockpitAdapter.Entries.Keys.ElementAt(groupPosition);
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpandable, View convertView, ViewGroup parent)
        {
            ParametersViewHolder holder;
            if (convertView == null)
            {
                holder = new ParametersViewHolder();
                convertView = _context.LayoutInflater.Inflate(Resource.Layout.ParameterListGroup, null);
                holder.Text = convertView.FindViewById<TextView>(Resource.Id.textView);
                holder.Indicator = convertView.FindViewById<ImageView>(Resource.Id.cockpitIndicatorView);
                holder.CockpitHeader = convertView.FindViewById<LinearLayout>(Resource.Id.cockpitHeader);
                // The holder is stored under a dedicated tag id, which lets a reused group view
                // skip the FindViewById lookups.
                convertView.SetTag(Resource.Id.tag_parameterViewHolder, holder); //Set the holder as Tag to the the convertView!
            }
            else
            {
                holder = convertView.GetTag(Resource.Id.tag_parameterViewHolder) as ParametersViewHolder;
            }

            // When the flag is true the header gets the down arrow and the highlight colour,
            // otherwise the up arrow and the normal header colour.
            holder.Indicator.SetImageResource(isExpandable ? Resource.Drawable.ic_arrow_drop_down_black_36dp : Resource.Drawable.ic_arrow_drop_up_black_36dp);
            holder.CockpitHeader.SetBackgroundColor(isExpandable ? parent.Resources.GetColor(Resource.Color.cockpitHighlight) : parent.Resources.GetColor(Resource.Color.cockpitHeader));

            string categoryKey = _parameterCockpitAdapter.Entries.Keys.ElementAt(groupPosition);
            // The category text is looked up by the key at this position, so the header shows the
            // category's own text rather than the raw key.
            ParameterCategoryEntry ps = _parameterCockpitAdapter.Categories.FirstOrDefault(x => x.CategoryKey == categoryKey);
            holder.Text.TextFormatted = ps.CategoryText.ToHtmlCharSequence();

            return convertView;
        }        

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // The child object is the parameter's display text, not the entry itself.
            return _parameterCockpitAdapter.Entries.ElementAt(groupPosition).Value[childPosition].DisplayText;

        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // The id is the sum of both positions, for example group 2, child 3 gives 5.
            return groupPosition + childPosition;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // Any exception, such as a group position past the last key, is swallowed and the
            // group reports 0 children.
            try 
            {
                KeyValuePair<string, List<ParameterEntry>> x = _parameterCockpitAdapter.Entries.ElementAt(groupPosition);                
                return x.Value.Count;
            }
            catch (Exception)
            { 
            }
            return 0;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            TextView textViewOnline;
            TextView textViewProject;
            TextView textTitle;
            TextView textUnit;

            // No holder is kept for child views, so both branches look up the four text views on
            // each call.
            if (convertView == null)
            {
                convertView = _context.LayoutInflater.Inflate(Resource.Layout.ParameterListItem, null);
                textViewOnline = convertView.FindViewById<TextView>(Resource.Id.textViewOnline);
                textViewProject = convertView.FindViewById<TextView>(Resource.Id.textViewProject);
                textTitle = convertView.FindViewById<TextView>(Resource.Id.textView1);
                textUnit = convertView.FindViewById<TextView>(Resource.Id.textView2);
            }
            else
            {
                textViewOnline = convertView.FindViewById<TextView>(Resource.Id.textViewOnline);
                textViewProject = convertView.FindViewById<TextView>(Resource.Id.textViewProject);
                textTitle = convertView.FindViewById<TextView>(Resource.Id.textView1);
                textUnit = convertView.FindViewById<TextView>(Resource.Id.textView2);
            }

            // The entry is found by walking Entries to the group and then indexing its list by
            // child position.
            ParameterEntry parameterDetail = _parameterCockpitAdapter.Entries.ElementAt(groupPosition).Value[childPosition];

            textViewOnline.TextFormatted = parameterDetail.OnlineValue.ToHtmlCharSequence();
            textViewProject.TextFormatted = parameterDetail.ProjectValue.ToHtmlCharSequence();
            textTitle.TextFormatted = parameterDetail.DisplayText.ToHtmlCharSequence();
            textUnit.TextFormatted = parameterDetail.DisplayTextFull.ToHtmlCharSequence();

            return convertView;
        }

        internal bool IsRuntimeActive
        {
            get; set;
        }

        internal void AddOrUpdateItem(ParameterDataItem dataItem)
        {
            _parameterCockpitAdapter.AddOrUpdateItem(dataItem);
        }

        internal void RemoveItem(string name)
        {
            _parameterCockpitAdapter.RemoveItem(name);
        }

        /// <summary>
        /// Data changes made through AddOrUpdateItem or RemoveItem appear only after this call.
        /// </summary>
        internal void Refresh()
        {
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Returns the cockpit adapter's details for a group and child position unchanged.
        /// </summary>
        internal (string title, string description, string valueInProject, string value, bool isReadOnly, IParameterSetItem itemParam) GetParameterDetails(int groupNr, int childNr)
        {
            return _parameterCockpitAdapter.GetParameterDetails(groupNr, childNr);
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored as a view tag.
        /// </summary>
        class ParametersViewHolder : Java.Lang.Object
        {
            public ImageView Indicator { get; set; }
            public LinearLayout CockpitHeader { get; set; }
            public TextView Text { get; set; }
        }
    }
}
