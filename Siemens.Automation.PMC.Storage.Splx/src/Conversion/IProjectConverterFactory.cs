/*
 * Contract for getting the sequence of converters that take one type id from one format version to
 * another.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx.Conversion
{
    public interface IProjectConverterFactory
    {
        IEnumerable<IProjectConverter> Create(TypeId typeId, Version fromVersion, Version toVersion);
    }
}
