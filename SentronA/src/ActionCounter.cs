/*
 * Builds a localized summary of how many configurations were added and removed, from the base
 * class's Added and Removed counts and the activity's string resources; each line appears only
 * when its count is above zero.
 */
using Android.App;
using Siemens.Automation.PMC.App.Common;

namespace SentronA
{
    public class ActionCounter : ActionCounterBase
    {
        private readonly Activity _ctx;

        public ActionCounter(Activity ctx)
        {
            _ctx = ctx;
        }

        public override string GetText()
        {
            Java.Lang.StringBuilder sb = new Java.Lang.StringBuilder();

            if (Added > 0)
            {
                sb.Append(_ctx.Resources.GetString(Resource.String.action_counter_headline_configuration_added, new Java.Lang.Object[] { Added }));
                // The line break is added only when both counts are positive, so a single line
                // never ends with a break.
                if (Removed > 0)
                {
                    sb.Append(System.Environment.NewLine);
                }
            }

            if (Removed > 0)
                sb.Append(_ctx.Resources.GetString(Resource.String.action_counter_headline_configuration_deleted, new Java.Lang.Object[] { Removed }));

            return sb.ToString();
        }
    }
}
