/*
 * Keeps a horizontal trail of breadcrumb views for items of type T, with a root button in front of
 * them, and reports the current item through CurrentItemChanged. Wire it with SetScrollView,
 * SetLayout and SetRootButton before calling SetRootItem or AddBreadCrumb, because those methods
 * use the views found there. Each crumb's label stores its item in an ObjectHolder tag. Adding,
 * removing or clicking a crumb trims the trail back to the chosen crumb and then calls NavigateTo,
 * which sets the current item, schedules a scroll to the right end and raises the event.
 */
using System;
using Android.Views;
using Android.Widget;
using EventArgs = System.EventArgs;
using TimeSpan = System.TimeSpan;

namespace SentronA.Models
{
    public class BreadCrumbNavigator<T> where T : class
    {
        private readonly View _view;
        private HorizontalScrollView _breadcrumbScrollView;
        private LinearLayout _breadcrumbLayout;
        private ImageButton _breadcrumbRoot;
        private T _currentItem;
        public event EventHandler<EventArgs> CurrentItemChanged;

        public T CurrentItem
        {
            get
            {
                return _currentItem;
            }
        }

        public BreadCrumbNavigator(View view)
        {
            _view = view;
        }

        public void AddBreadCrumb(T item, string text)
        {
            View breadCrumb = LayoutInflater.From(_view.Context).Inflate(Resource.Xml.breadcrumb_item, null);
            TextView breadCrumbLabel = breadCrumb.FindViewById<TextView>(Resource.Id.breadcrumbText);
            // The item is wrapped in an ObjectHolder because a view Tag must be a Java object; the
            // click handler and RemoveLastBreadCrumb read the item back from this tag.
            breadCrumbLabel.Tag = new ObjectHolder<T>(item);
            breadCrumbLabel.Text = text;
            breadCrumbLabel.Click += BreadcrumbLabel_Click;
            _breadcrumbLayout.AddView(breadCrumb);
            NavigateTo(item);
        }

        /// <summary>
        /// Returns false only when there are no crumbs. Otherwise it returns true, even when the
        /// previous crumb yields no item and nothing is removed.
        /// </summary>
        public bool RemoveLastBreadCrumb()
        {
            if (_breadcrumbLayout.ChildCount == 0)
                return false;

            if (_breadcrumbLayout.ChildCount == 1)
            {
                _breadcrumbLayout.RemoveAllViews();
                var item = (_breadcrumbRoot.Tag as ObjectHolder<T>)?.Value;
                if (item != null)
                {
                    NavigateTo(item);
                }
            }
            else
            {
                // With three crumbs this index is 1, so the removal below starts at index 2 with a
                // count of 1 and leaves crumb 1 as the last and current crumb.
                var breadcrumbItemIndex = _breadcrumbLayout.ChildCount - 2;
                var breadcrumbItemText = _breadcrumbLayout.GetChildAt(breadcrumbItemIndex)?.FindViewById(Resource.Id.breadcrumbText);
                var newItem = (breadcrumbItemText?.Tag as ObjectHolder<T>)?.Value;
                if (newItem != null)
                {
                    _breadcrumbLayout.RemoveViews(breadcrumbItemIndex + 1, _breadcrumbLayout.ChildCount - breadcrumbItemIndex - 1);
                    NavigateTo(newItem);
                }
            }

            return true;
        }

        public BreadCrumbNavigator<T> SetScrollView(int id)
        {
            _breadcrumbScrollView = _view.FindViewById<HorizontalScrollView>(id);
            return this;
        }

        public BreadCrumbNavigator<T> SetLayout(int id)
        {
            _breadcrumbLayout = _view.FindViewById<LinearLayout>(id);
            return this;
        }

        public BreadCrumbNavigator<T> SetRootButton(int id)
        {
            _breadcrumbRoot = _view.FindViewById<ImageButton>(id);
            _breadcrumbRoot.Click += BreadcrumbRoot_Click;
            return this;
        }

        /// <summary>
        /// Call SetRootButton first. This method raises CurrentItemChanged directly rather than
        /// through NavigateTo, so no scroll is scheduled.
        /// </summary>
        public BreadCrumbNavigator<T> SetRootItem(T item)
        {
            _breadcrumbRoot.Tag = new ObjectHolder<T>(item);
            _currentItem = item;
            CurrentItemChanged?.Invoke(this, EventArgs.Empty);
            return this;
        }

        private void NavigateTo(T item)
        {
            _currentItem = item;
            // The scroll to the right end is delayed 100 ms and posted to the UI thread so it runs
            // after the new crumb is laid out.
            _view.PostDelayed(() => { _breadcrumbScrollView.FullScroll(FocusSearchDirection.Right); }, 100);

            CurrentItemChanged?.Invoke(this, EventArgs.Empty);
        }

        private void BreadcrumbLabel_Click(object s, EventArgs e)
        {
            TextView bc = (TextView)s;
            T newItem = (bc.Tag as ObjectHolder<T>)?.Value;
            // Looks up the label's parent view among the layout's children; an index of -1 means
            // it is not one of them, and the click does nothing.
            int parentItemIndex = _breadcrumbLayout.IndexOfChild(bc.Parent as View);
            if (parentItemIndex != -1)
            {
                // Clicking crumb 1 of four removes two views starting at index 2, so the clicked
                // crumb becomes the last one.
                _breadcrumbLayout.RemoveViews(parentItemIndex + 1, _breadcrumbLayout.ChildCount - parentItemIndex - 1);
                NavigateTo(newItem);
            }
        }

        private void BreadcrumbRoot_Click(object s, EventArgs e)
        {
            var newItem = (_breadcrumbRoot.Tag as ObjectHolder<T>)?.Value;
            // Clearing every crumb returns the trail to the root item stored by SetRootItem.
            _breadcrumbLayout.RemoveAllViews();
            NavigateTo(newItem);
        }
    }
}
