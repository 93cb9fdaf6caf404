/*
 * Supplies a spinner with the display texts of a property's visible dropdown entries, with markup
 * stripped, in the property's list order. Positions in this list match those from the
 * visible-entry filter in ParameterDetails.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Object = Java.Lang.Object;

namespace SentronA
{
    internal class PropertyDropdownValueAdapter : BaseAdapter<string>
    {
        private readonly Context _context;

        private readonly IList<string> _itemList;

        public PropertyDropdownValueAdapter(Context context, IProperty property)
        {
            _context = context;
            _itemList = new List<string>();

            // Blocks until the async visibility filter completes, keeping only entries whose
            // IsVisibleAsync is true.
            var visibleDropDowns = property.DropDownList.WhereAsync(x => x.IsVisibleAsync()).ConfigureAwait(false);
            var asyncAwaiter = visibleDropDowns.GetAwaiter();
            foreach (var text in asyncAwaiter.GetResult())
            {
                var value = text.GetText(LanguageHandler.CurrentUiCulture);
                // Markup is removed so the stored text can be matched by GetItemPositionByName
                // against plain values.
                _itemList.Add(value.ToHtmlCharSequence().ToString());
            }
        }

        public override string this[int position] => _itemList[position];

        /// <summary>
        /// The id comes from the text's hash, so entries with equal text share an id.
        /// </summary>
        public override long GetItemId(int position) => _itemList[position].GetHashCode();

        public override View GetView(int position, View? convertView, ViewGroup? parent)
        {
            var inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            // A recycled view is reused; a new item layout is inflated only when none is passed
            // in.
            var view = convertView ?? inflater.Inflate(Resource.Layout.spinner_breaker_parameter_item, parent, false);

            var textView = view.FindViewById<TextView>(Resource.Id.overviewParameterName);
            textView.Text = _itemList[position];

            return view;
        }

        public override int Count => _itemList.Count;

        /// <summary>
        /// Exact, case-sensitive match on the stored plain text; returns -1 when the value is
        /// absent.
        /// </summary>
        public int GetItemPositionByName(string item) => _itemList.IndexOf(item);
    }
}
