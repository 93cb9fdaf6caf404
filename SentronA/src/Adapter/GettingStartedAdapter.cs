/*
 * Builds the onboarding pages, one fragment per entry in the given list of page keys. Each known
 * key such as "search" or "td400" maps to a new instance of its fragment, in list order.
 */
using System.Collections.Generic;
using AndroidX.Fragment.App;
using SentronA.Fragments;

namespace SentronA.Adapter
{
    public class GettingStartedAdapter : FragmentPagerAdapter
    {
        private readonly IList<string> _onboardingList;        

        public GettingStartedAdapter(FragmentManager fm, IList<string> onboardinglist) : base(fm)
        {
            _onboardingList = onboardinglist;
        }

        public override int Count => _onboardingList.Count;

        public override Fragment GetItem(int position)
        {
            // A position at or past Count or an unrecognised key returns null, for example a list
            // of 3 entries asked for position 3.
            if (position < this.Count)
            {
                switch (_onboardingList[position])
                {
                    case "search":
                        return GettingStartedSearchFragment.NewInstance();
                    case "add":
                        return GettingStartedAddFragment.NewInstance();
                    case "import":
                        return GettingStartedImportFragment.NewInstance();
                    case "share":
                        return GettingStartedShareFragment.NewInstance();
                    case "parameter":
                        return GettingStartedParameterFragment.NewInstance();
                    case "td400":
                        return GettingStartedTD400Fragment.NewInstance();
                    default:
                        break;
                }
            }
            return null;
        }        

    }
}
