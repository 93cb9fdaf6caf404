/*
 * Holds two UI helpers. One shows a simple alert with an OK button that hides it. The other sizes
 * an ExpandableListView to fit its content by adding up the measured heights of group rows, the
 * child rows to be counted and the dividers, then applying that height to the list's layout
 * parameters.
 */
using Android.App;
using Android.Widget;
using Android.Views;

namespace SentronA._Helper
{
    internal static class Alerts
    {
        internal static void ShowAlert(string title, string message ,int icon, Android.Content.Context context)
        {
            var builder = new AlertDialog.Builder(context);
            AlertDialog alert = builder.Create();
            alert.SetTitle(title);
            alert.SetMessage(message);
            alert.SetButton("OK", (c, ev) =>
            {
                alert.Hide();
            });
            alert.SetIcon(icon);
            alert.Show();
        }
    }
    // Helper class for fixing expanded ListView height
    public static class ListViewHeight
    {
        /// <summary>
        /// Children are counted for groups that are expanded other than `group`. For `group`
        /// itself, they are counted when it is collapsed, or when it is expanded and `listener` is
        /// false. With `listener` true, the expansion state of `group` is therefore treated as
        /// flipped.
        /// </summary>
        public static void SetListViewHeight(ExpandableListView listView, int group, bool isOverview = true, bool listener = false)
        {
            var listAdapter = listView.ExpandableListAdapter as BaseExpandableListAdapter;

            int totalHeight = 0;

            // The overview case measures with an unspecified width mode; the other case fixes the
            // width to the list's width.
            int width = isOverview ? View.MeasureSpec.MakeMeasureSpec(listView.Width, MeasureSpecMode.Unspecified) :
                View.MeasureSpec.MakeMeasureSpec(listView.Width, MeasureSpecMode.Exactly);

            for (int i = 0; i < listAdapter.GroupCount; i++)
            {
                View groupItem = listAdapter.GetGroupView(i, false, null, listView);
                groupItem.Measure(width, totalHeight);
                totalHeight += groupItem.MeasuredHeight;

                if ((listView.IsGroupExpanded(i) && i != group) ||
                    (!listView.IsGroupExpanded(i) && i == group) ||
                    (listView.IsGroupExpanded(i) && i == group && !listener)
                    )
                {
                    for (int j = 0; j < listAdapter.GetChildrenCount(i); j++)
                    {
                        View listItem = listAdapter.GetChildView(i, j, false, null, listView);
                        listItem.Measure(width, totalHeight);
                        totalHeight += listItem.MeasuredHeight;

                    }
                }
            }

            var params_ = listView.LayoutParameters;
            // Adds one divider between each pair of groups; for example, 3 groups of 50 with a
            // 2-pixel divider give 150 + 2×2 = 154.
            int height = totalHeight + (listView.DividerHeight * (listAdapter.GroupCount - 1));

            // Any total under 10 is replaced by a fixed 200.
            if (height < 10)
                height = 200;

            params_.Height = height;
            listView.LayoutParameters = params_;
            listView.RequestLayout();
        }
    }
}
