/*
 * Builds the converter chain for a type id by walking release versions whose format version lies
 * in the requested range. It yields the converter registered under each (type id, release version)
 * pair and skips pairs that have none. Both methods are lazy iterators, so nothing runs and
 * nothing throws until the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using static Siemens.Automation.PMC.Core.Project.Project;

namespace Siemens.Automation.PMC.Storage.Splx.Conversion
{
    public class ProjectConverterFactory : IProjectConverterFactory
    {
        private readonly IKeyed<Tuple<TypeId, ReleaseVersion>, IProjectConverter> _projectConverterFactory;

        public ProjectConverterFactory(IKeyed<Tuple<TypeId, ReleaseVersion>, IProjectConverter> projectConverterFactory)
        {
            _projectConverterFactory = projectConverterFactory;
        }

        IEnumerable<IProjectConverter> IProjectConverterFactory.Create(TypeId typeId,
                                                                       Version fromVersion,
                                                                       Version toVersion)
        {
            foreach (var releaseVersion in GetReleaseVersions(fromVersion, toVersion))
            {
                if (_projectConverterFactory.TryGetValue(Tuple.Create(typeId, releaseVersion), out var converter))
                {
                    yield return converter;
                }
            }
        }

        private IEnumerable<ReleaseVersion> GetReleaseVersions(Version fromVersion, Version toVersion)
        {
            // Distinct drops enum names that share a value, so each value is looked up once.
            // Enum.GetValues lists values in ascending numeric order, which sets the order the
            // converters come back in.
            var releaseVersions = ((ReleaseVersion[])Enum.GetValues(typeof(ReleaseVersion))).Distinct();
            foreach (var releaseVersion in releaseVersions)
            {
                var currentVersion = releaseVersion.GetProjectFormatVersion();
                // The window is exclusive below and inclusive above. For example, from 2.0 to 4.0
                // selects releases mapping to 3.0 or 4.0 but not 2.0.
                if (currentVersion > fromVersion && currentVersion <= toVersion)
                {
                    yield return releaseVersion;
                }
            }
        }
    }
}
