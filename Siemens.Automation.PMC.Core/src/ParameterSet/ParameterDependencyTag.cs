/*
 * Adds or removes device tags according to a condition. The constructor derives the tag name from
 * the item's name. EvaluateAsync passes the condition result and the '|'-separated parts of that
 * name to either Tags or ReadOnlyTags, as chosen at construction.
 */
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Collections.Generic;
using static Siemens.Automation.PMC.Core.Project.Tags;
using System.Diagnostics;
using System.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    [DebuggerDisplay("Name = {Name}")]
    internal class ParameterDependencyTag
    {
        private readonly TagsType _tagsType;

        internal string Name { get; set; }
        internal ParameterDependencyIfExpression If { get; set; }

        internal ParameterDependencyTag(IParameterDependencyItem item, TagsType tagsType, XElement element)
        {
            _tagsType = tagsType;
            Name = element.GetAttributeValue("name", "");
            if (Name.IsNotNullOrEmpty())
            {
                // A non-empty name attribute is used as a regex replacement string on the item
                // name. For example, item name "Ch3" with pattern "Ch(\d)" and name "Tag$1" gives
                // the tag name "Tag3".
                Name = new Regex(item.NamePattern).Replace(item.Name, Name);
            }
            If = ParameterDependencyIfExpression.Create(item, element).First();
        }

        internal async Task EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
        {
            var evaluation = await If.EvaluateAsync(device).ConfigureAwait(false);
            // A combined name such as "A|B" updates both A and B with the same evaluation result.
            var tagsComponents = Name.Split('|');
            switch (_tagsType)
            {
                case TagsType.Tags:
                    device.Tags.Update(evaluation, tagsComponents);
                    break;
                case TagsType.ReadOnlyTags:
                    device.ReadOnlyTags.Update(evaluation, tagsComponents);
                    break;
            }
        }
	
	    internal IEnumerable<string> GetReferencedNames()
        {
            return If.GetReferencedNames();
        }
    }
}
