using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.TD400;
using Siemens.Automation.PMC.Device.PowerCenter1000;

namespace SentronA
{
    internal static class TypeIdExtensions
    {
        internal static int GetBlinkAnimationId(this TypeId typeId)
        {
            // The type id is formatted with two digits, so type 5 looks up blink_animation_05.
            var resource = typeof(Resource.Animation).GetField($"blink_animation_{typeId.ToString("00")}");
            if (resource != null)
                return (int)resource.GetValue(null);

            return Resource.Animation.blink_animation_default;
        }

        internal static int GetImageId(this TypeId typeId)
        {
            // Empty or unmatched types fall back to the device_type_71 image.
            if (typeId != TypeId.Empty)
            {
                var resource = typeof(Resource.Drawable).GetField($"device_type_{typeId.ToString("00")}");
                if (resource != null)
                    return (int)resource.GetValue(null);
            }

            return Resource.Drawable.device_type_71;
        }

        internal static int GetPromotionImageId(this TypeId typeId)
        {
            if (typeId != TypeId.Empty)
            {
                // Missing promotion images fall back to the plain device_type_71 image, not to the
                // type's own image.
                var resource = typeof(Resource.Drawable).GetField($"device_type_{typeId.ToString("00")}_promotion");
                if (resource != null)
                    return (int)resource.GetValue(null);
            }

            return Resource.Drawable.device_type_71;
        }

        public static bool IsOfflineCockpitEnabled(this TypeId typeId)
        {
            return typeId == Sentron3VA.TypeId || typeId == Sentron3WL.TypeId;
        }

        public static bool HasBLInterface(this TypeId typeId)
        {
            return typeId == TD400.TypeId || typeId == PowerCenter1000.TypeId;
        }
    }
}
