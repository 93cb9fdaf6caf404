/*
 * Groups Tag and TagReadOnly children under a group condition. When that condition holds,
 * EvaluateAsync first clears every tag name the group manages from the device's Tags and
 * ReadOnlyTags. It then lets each tag whose own condition is true re-apply itself, so tags with
 * false conditions end up removed. Read-only tags are handled after ordinary tags.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    internal class ParameterDependencyTagGroup
    {
        internal ParameterDependencyTag[] Tags { get; set; }
        internal ParameterDependencyTag[] TagsReadOnly { get; set; }
        internal ParameterDependencyIfExpression If { get; set; }

        internal ParameterDependencyTagGroup(IParameterDependencyItem item, XElement element)
        {
            Tags = element.GetElements(ParameterDependencies.Namespace + "Tag").Select(x => new ParameterDependencyTag(item, Project.Tags.TagsType.Tags, x)).ToArray();
            TagsReadOnly = element.GetElements(ParameterDependencies.Namespace + "TagReadOnly").Select(x => new ParameterDependencyTag(item, Project.Tags.TagsType.ReadOnlyTags, x)).ToArray();
            If = ParameterDependencyIfExpression.Create(item, element).First();
        }

        internal async Task EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
        {
            bool evaluate = If == null ? true : await If.EvaluateAsync(device).ConfigureAwait(false);

            if (evaluate)
            {
                await EvaluateTagsAsync(device, device.Tags, Tags).ConfigureAwait(false);
                await EvaluateTagsAsync(device, device.ReadOnlyTags, TagsReadOnly).ConfigureAwait(false);
            }
        }

         private async Task EvaluateTagsAsync(IParameterSetContainerParameterDependenciesFacade device, Project.Tags deviceTags, ParameterDependencyTag[] parameterDependencyTags)
        {
            // Removing every name first resets the group, so only tags whose conditions currently
            // hold remain. For example, names "A|B" and "C" remove A, B and C before
            // re-evaluation.
            deviceTags.Remove(parameterDependencyTags.SelectMany(x => x.Name.Split('|')).ToArray());
            foreach (var tag in parameterDependencyTags)
            {
                 // tag.EvaluateAsync evaluates the same condition again and passes its result to
                 // Update.
                 if (await tag.If.EvaluateAsync(device).ConfigureAwait(false))
                {
                    await tag.EvaluateAsync(device).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Duplicates are removed within Tags and within TagsReadOnly, but not between them.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<string> GetReferencedNames()
        {
            foreach (var name in Tags.SelectMany(x => x.GetReferencedNames()).Distinct())
            {
                yield return name;
            }
            foreach (var name in TagsReadOnly.SelectMany(x => x.GetReferencedNames()).Distinct())
            {
                yield return name;
            }
            // A group condition contributes a name only when it is a ParameterDependencyIf,
            // through its Name property; other expression types add nothing.
            var ifSpecification = If as ParameterDependencyIf;
            if (ifSpecification != null)
            {
                yield return ifSpecification.Name;
            }
        }
    }
}
