using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.TD400;
using Siemens.Automation.PMC.Device.PowerCenter1000;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.PAC2200;
using Siemens.Automation.PMC.Device.PAC3100;
using Siemens.Automation.PMC.Device.PAC3120;
using Siemens.Automation.PMC.Device.PAC3200;
using Siemens.Automation.PMC.Device.PAC3200T;
using Siemens.Automation.PMC.Device.PAC3220;
using Siemens.Automation.PMC.Device.PAC4200;
using Siemens.Automation.PMC.Device.Sentron3WA;
using Siemens.Automation.PMC.Helper;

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

        /// <summary>
        /// The types a user can add by hand, in the order the type list shows them; the types that
        /// can be linked under the parent (serial meters under a PAC4200, a 3VA under a
        /// COM100/COM800) come first. The PowerCenter1000 is listed only while its feature is on;
        /// types the app reaches only through a gateway (end devices and the like) are left out, and
        /// the PAC3100, whose only interface is RS485, is offered only under a PAC4200.
        /// </summary>
        internal static IEnumerable<TypeId> ReorderAndFilterDeviceList(this IEnumerable<TypeId> typeIds, TypeId parentTypeId, FeatureToggle featureToggle)
        {
            var order = new[]
            {
                PAC2200.TypeId, PAC3100.TypeId, PAC3120.TypeId, PAC3200.TypeId, PAC3200T.TypeId, PAC3220.TypeId, PAC4200.TypeId,
                COM100.TypeId, COM800.TypeId, Sentron3VA.TypeId, Sentron3WL.TypeId, Sentron3WA.TypeId, TD400.TypeId, PowerCenter1000.TypeId
            };
            var available = typeIds.ToList();
            return order
                .Where(x => available.Contains(x))
                .Where(x => x != PowerCenter1000.TypeId || featureToggle.Powercenter1000().IsActive)
                .Where(x => x != PAC3100.TypeId || DeviceHelper.CanCreateGatewayLink(x, parentTypeId))
                .OrderBy(x => DeviceHelper.CanCreateGatewayLink(x, parentTypeId) ? 0 : 1)
                .ToList();
        }
    }
}
