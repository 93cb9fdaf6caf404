/*
 * Adds named accessors and one-time registration helpers to FeatureToggle for three features: edit
 * device, contact health and Powercenter1000. Each getter looks its feature up by a fixed name, so
 * that string must match the one used in the paired Add method.
 */
using System.Linq;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.App.Common
{
   public static class FeatureToggleExtensions
   {

      public static Feature EditDevice(this FeatureToggle featureToggle)
      {
         return featureToggle.GetFeature("EditDeviceFeature");
      }

      public static void AddEditDevice(this FeatureToggle featureToggle)
      {
         // Registration is idempotent: the feature is added only when no existing feature has that
         // name. Repeated calls therefore leave a single entry and keep the settings of any entry
         // already present.
         var doesNotExist = featureToggle.All(x => x.Name != "EditDeviceFeature");
         if (doesNotExist)
         {
            featureToggle.AddFeature(new Feature("EditDeviceFeature", false, null, "Set device IP setting via IPLess "));
         }
      }

      public static Feature ContactHealth(this FeatureToggle featureToggle)
      {
         return featureToggle.GetFeature("ContactHealthFeature");
      }

      public static void AddContactHealth(this FeatureToggle featureToggle)
      {
         var doesNotExist = featureToggle.All(x => x.Name != "ContactHealthFeature");
         if (doesNotExist)
         {
            featureToggle.AddFeature(new Feature("ContactHealthFeature", false, null, "Display Contact health information"));
         }
      }

      public static Feature Powercenter1000(this FeatureToggle featureToggle)
      {
         return featureToggle.GetFeature("Powercenter1000");
      }

      public static void AddPowercenter1000(this FeatureToggle featureToggle)
      {
         var doesNotExist = featureToggle.All(x => x.Name != "Powercenter1000");
         if (doesNotExist)
         {
            featureToggle.AddFeature(new Feature("Powercenter1000", false, null, "Enable Powercenter1000 support"));
         }

      }
   }
}
