/*
 * Looks up end-device type ids by their MLFB key or by one of their MLFB variant values, both read
 * from each type's parameter set. The lookups scan the types returned by Utils.GetEndDevices in
 * order and take the first match, so when two types share a key or variant only the earlier one is
 * found.
 */
using Siemens.Automation.PMC.Core.ParameterSet;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.EndDevice;

namespace Siemens.Automation.PMC.Device
{
    public static class ITypeIdExtensions
    {
        public static string GetMlfbKey(this TypeId typeId)
        {
            // A missing parameter set, a missing MLFB_Key entry or an entry that is not a Property
            // all give an empty string rather than null.
            var property = typeId.GetParameterSet()?.PropertyTree.Get("MLFB_Key") as Property;
            return property != null ? property.Default : "";
        }

        public static IEnumerable<string> GetMlfbs(this TypeId typeId)
        {
            var variantList = typeId.GetParameterSet()?.DropDownCollectionTree.Get("VariantList") as DropDownList;
            // A missing parameter set or VariantList drop-down gives null here, not an empty
            // sequence.
            return variantList?.OfType<DropDownListItem>().Select(x => x.ValueMember);
        }

        public static IEnumerable<string> GetAllMlfbKeys()
        {
            // Types whose key is empty are left out, and the key is read a second time for each
            // type that passes the filter.
            return Utils.GetEndDevices().Where(x => GetMlfbKey(x).IsNotNullOrEmpty()).Select(x => GetMlfbKey(x));
        }

        public static TypeId GetTypeIdForMLFBKey(string mlfbkey)
        {
            return Utils.GetEndDevices().FirstOrDefault(x => GetMlfbKey(x) == mlfbkey);
        }

        public static TypeId GetTypeIdForMLFB(this string mlfb)
        {
            // Only trailing whitespace of the argument is trimmed, while the variant values are
            // compared exactly as stored, so "ABC  " matches "ABC" but " ABC" does not.
            return Utils.GetEndDevices().FirstOrDefault(x => GetMlfbs(x).Contains(mlfb.TrimEnd()));
        }
    }
}
