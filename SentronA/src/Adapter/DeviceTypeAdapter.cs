/*
 * Lists device types by their default text for selection. The given sequence is copied once in the
 * constructor, and item ids come from each type's hash code.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Siemens.Automation.PMC.Core.Project;

namespace SentronA.Adapter
{
    internal class DeviceTypeAdapter : BaseAdapter<TypeId>
    {
        private readonly Context _context;
        private readonly IList<TypeId> _itemList;
        public DeviceTypeAdapter(Context context, IEnumerable<TypeId> list)
        {
            _context = context;
            // Copying the sequence here means later changes to the caller's collection do not show
            // in the list.
            _itemList = list.ToList();
        }
        
        public override TypeId this[int position] => _itemList[position];

        public override long GetItemId(int position)
        {
            // Types with equal hash codes get the same id.
            return _itemList[position].GetHashCode();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LayoutInflater layoutInflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            // Passing parent with false applies the parent's layout parameters without attaching
            // the view, which the list does itself.
            View view = convertView ?? layoutInflater.Inflate(Resource.Layout.DeviceTypeSelectionItem, parent, false);            
            var tvName = view.FindViewById<TextView>(Resource.Id.textViewName);
            tvName.Text = _itemList[position].GetDefaultText();

            return view;
        }

        public override int Count => _itemList.Count;
    }
}
