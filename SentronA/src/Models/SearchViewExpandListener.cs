/*
 * Responds to a menu item's action view expanding and collapsing. Both events report the new
 * visibility to the optional callback, and collapsing also clears the adapter's filter by
 * filtering with an empty string.
 */
using System;
using AndroidX.Core.View;
using Android.Views;
using Android.Widget;

namespace SentronA.Models
{
    public class SearchViewExpandListener : Java.Lang.Object, MenuItemCompat.IOnActionExpandListener
    {
        private readonly IFilterable _adapter;
        private readonly Action<bool> _onVisibilityChanged;

        public SearchViewExpandListener(IFilterable adapter, Action<bool> onVisibilityChanged = null)
        {
            _adapter = adapter;
            _onVisibilityChanged = onVisibilityChanged;
        }

        public bool OnMenuItemActionCollapse(IMenuItem item)
        {
            _onVisibilityChanged?.Invoke(false);
            _adapter.Filter.InvokeFilter("");
            // Returning true lets the collapse go ahead.
            return true;
        }

        public bool OnMenuItemActionExpand(IMenuItem item)
        {
            _onVisibilityChanged?.Invoke(true);
            return true;
        }
    }
}
