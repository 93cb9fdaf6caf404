/*
 * Maps an event severity to a status icon: Warning and Error get their own drawables, and every
 * other value falls back to the info icon.
 */
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core.Com;

namespace SentronA
{
    internal static class EventSeverityExtensions
    {
        internal static int GetImageId(this EventSeverity eventType)
        {
            switch (eventType)
            {
                case EventSeverity.Warning:
                    return Resource.Drawable.warning_status_icon;
                case EventSeverity.Error:
                    return Resource.Drawable.error_status_icon;
                default:
                    return Resource.Drawable.info_status_icon;
            }
        }
    }
}
