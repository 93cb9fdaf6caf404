/*
 * Serves a fixed array of cockpit tabs to a view pager and tells tabs when they become visible or
 * hidden. SetPrimaryItem tracks the last primary position in _oldPosition. When the position
 * changes, it hides the old tab at once and shows the new one after a short delay on the UI
 * thread. OnDestroy hides whichever tab was last recorded, and GetPageTitleFormatted maps each
 * tab's title key to a display string.
 */
using System;
using System.Threading;
using Android.App;
using Android.Views;
using AndroidX.Fragment.App;
using Java.Lang;
using SentronA.Activities;
using SentronA.Fragments;
using SentronA.ViewModels;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;

namespace SentronA.Adapter
{
    public class TabsFragmentPagerAdapter : FragmentPagerAdapter
    {
        private readonly CockpitFragment[] _fragments;
        private readonly Activity _activity;
        
        public override int Count => _fragments.Length;

        public TabsFragmentPagerAdapter(FragmentManager fm, CockpitFragment[] fragments,
            Activity activity) : base(fm)
        {
            _activity = activity;
            _fragments = fragments;
        }

        public override Fragment GetItem(int position)
        {
            return _fragments[position];
        }

        /// <summary>
        /// -1 means no tab has been made primary yet, so there is nothing to hide.
        /// </summary>
        private int _oldPosition = -1;
        private Timer _showTimer;
        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // In Xamarin Android SetUserVisibleHint is never called hence we will use the SetPrimaryItem & handle the old position

            base.SetPrimaryItem(container, position, @object);

            // The pager calls this repeatedly for the same page, so tabs are hidden and shown only
            // when the position changes.
            if (position != _oldPosition)
            {
                if (_oldPosition != -1)
                {
                    ((IViewPagerTab)_fragments[_oldPosition]).OnHideAsync();
                }
                // Showing the new tab is delayed 100 ms and posted to the UI thread, so the
                // previous tab's hide starts first; the timer fires once because its period is
                // zero.
                // Kept in a field: a timer nothing references may be collected before it fires.
                _showTimer = new Timer((state) =>
                {
                    // The position travels as the Post state and is cast back from s, so the
                    // callback shows the tab that was chosen when the timer was created.
                    Application.SynchronizationContext.Post((s) =>
                    {
                        // The new tab is shown only if there are tabs and the activity is a
                        // CockpitsActivity when the timer fires. Otherwise the recorded position
                        // is reset.
                        if (_fragments.Length > 0 && (_activity is CockpitsActivity))
                        {
                            ((IViewPagerTab)_fragments[(int)s]).OnShowAsync();
                        }
                        else
                        {
                            _oldPosition = -1;
                            this.OnDestroy();
                        }
                    }, position);
                }, null, TimeSpan.FromMilliseconds(100), TimeSpan.Zero);

                // The position is recorded before the delayed show runs, so the next change of tab
                // hides this one.
                _oldPosition = position;
                
            }
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            // Title is a key. Known keys map to localized strings, except "Details", which stays
            // as written, and any other key gives "---". StringBuilder here is Java's, which is an
            // ICharSequence.
            switch (_fragments[position].Title)
            {
                case "messages":
                    return new StringBuilder(_activity.GetString(Resource.String.messages));
                case "overview":
                    return new StringBuilder(_activity.GetString(Resource.String.overview));
                case "info":
                    return new StringBuilder(_activity.GetString(Resource.String.info));
                case "Details":
                    return new StringBuilder("Details");
                case "Parameter":
                    return new StringBuilder(_activity.GetString(Resource.String.parameter));
                case "devices":
                    return new StringBuilder(_activity.GetString(Resource.String.devices));
                case "breaker":
                    return new StringBuilder(_activity.GetString(Resource.String.breaker));
                default:
                    return new StringBuilder("---");
            }
        }

        /// <summary>
        /// Hides the tab recorded as primary, if there is one.
        /// </summary>
        public void OnDestroy()
        {
            if (_oldPosition != -1)
            {
                ((IViewPagerTab)_fragments[_oldPosition]).OnHideAsync();
            }
        }
    }
}
