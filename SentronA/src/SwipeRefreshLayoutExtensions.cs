/*
 * Wires a pull-to-refresh layout to a list: it sets the listener and adapter, allows pulling only
 * while the first row is visible, and optionally triggers one initial refresh. It returns a
 * disposable that detaches the scroll handler and the listener.
 */
using System;
using System.Reactive.Disposables;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;

namespace SentronA
{
    public static class SwipeRefreshLayoutExtensions
    {
        public static IDisposable Connect(
            this SwipeRefreshLayout refresher,
            ListView listView,
            IListAdapter adapter,
            SwipeRefreshLayout.IOnRefreshListener listener,
            Activity activity,
            bool start = true)
        {
            refresher.SetOnRefreshListener(listener);
            listView.Adapter = adapter;

            // Re-evaluated on every scroll, so a pull inside a scrolled list cannot start a
            // refresh.
            EventHandler<View.ScrollChangeEventArgs> listViewOnScrollChange = (s, e) => { refresher.Enabled = listView.FirstVisiblePosition == 0; };
            listView.ScrollChange += listViewOnScrollChange;

            if (start)
            {
                // After 100 ms the first refresh runs once on the UI thread.
                refresher.PostDelayed(() => { refresher.Refreshing = true; listener.OnRefresh(); }, 100);
            }

            // Disposing leaves the adapter and the last Enabled value as they are.
            return Disposable.Create(() =>
            {
                listView.ScrollChange -= listViewOnScrollChange;
                refresher.SetOnRefreshListener(null);
            });
        }
    }
}
