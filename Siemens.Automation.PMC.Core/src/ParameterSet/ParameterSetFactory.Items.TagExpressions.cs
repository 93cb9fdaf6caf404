/*
 * Defines Compound, a data point whose formats are reset to Undefined and whose elements are the
 * CompoundElement items in the tree that point back to it, plus an extension that orders them by
 * byte offset, then bit offset.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Security;
using System.Xml.Linq;
using NodaTime;
using NodaTime.Text;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project.MasterData.ParameterSet;
namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class Compound : DataPoint
    {
        private CompoundElement[] _elements;

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);
            // Set after base.Init, so Undefined overrides any values the base assigned.
            DisplayFormat = DisplayFormat.Undefined;
            ValueFormat = ValueFormat.Undefined;
            SupportedFunctionCodes = ConvertSupportedModbusFunctionCodesSavedValueToFunctionCode(elementItem.GetAttributeValue("SupportedModbusFunctionCodesString"));
            return this;
        }

        /// <summary>
        /// The first call scans the whole tree and caches the matches; later calls return that
        /// array even if the tree has changed.
        /// </summary>
        public IEnumerable<CompoundElement> GetElements() =>
            _elements ??= ItemTree
                .GetAllItems<CompoundElement>()
                .Where(x => x.Compound == this)
                .ToArray();
    }

    public static class CompoundExtensions
    {
        /// <summary>
        /// Sorts anew on each call; for example, (byte 2, bit 0) comes before (2, 3) and after (1,
        /// 7).
        /// </summary>
        public static IEnumerable<CompoundElement> GetSortedElements(this Compound compound) =>
            compound.GetElements().OrderBy(x => x.ByteOffset).ThenBy(x => x.BitOffset);
    }
}
