/*
 * Maps firmware versions to data set versions, loaded from pairs that each hold one data set
 * version and a semicolon-separated list of firmware versions. Load walks every
 * Map/PairOfStringString element and hands each pair to ElementCollection.Add. Add parses the
 * strings into Version values and fills two lookups: one data set per firmware version, and a set
 * of accepted data sets per firmware version. GetFirstDataSetVersion reads the first lookup for
 * the lowest firmware version given, and IsCompatible tests membership in the second. Because Add
 * builds each set from the mappings already present, results depend on the order of the pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class CopacabanaDataSetFirmwareMapping
	{
		/// <summary>
		/// Contains element information.
		/// </summary>
		public struct Element
		{
			private readonly string _dataSetVersion;

			private readonly string _firmwareVersions;

			public Element(string dataSetVersion, string firmwareVersions)
			{
				_dataSetVersion = dataSetVersion;
				_firmwareVersions = firmwareVersions;
			}
		}

		/// <summary>
		/// Nested class to hold elements.
		/// </summary>
		public class ElementCollection
		{
			private readonly List<Element> _elements = new List<Element>();
			/// <summary>
			/// Later Adds win: a firmware version listed in two pairs maps to the data set of the
			/// later pair.
			/// </summary>
			private readonly Dictionary<Version, Version> _firmwareToDataSet = new Dictionary<Version, Version>();
			/// <summary>
			/// Each set holds the data set versions mapped to any firmware version at the time that
			/// firmware version was added, not only its own.
			/// </summary>
			private readonly Dictionary<Version, HashSet<Version>> _firmwareDataSets = new Dictionary<Version, HashSet<Version>>();

			public int Count => _elements.Count;

			public void Add(string dataSetVersion, string firmwareVersions)
			{
				var element = new Element(dataSetVersion, firmwareVersions);

				_elements.Add(element);

				// Version.Parse throws on a malformed entry, leaving the element and any earlier
				// firmware entries recorded. The data set string is parsed once per firmware
				// entry, so with no firmware entries it is never parsed.
				foreach (var firmwareVersion in firmwareVersions.SplitTrim(";").Select(Version.Parse))
				{
					_firmwareToDataSet[firmwareVersion] = Version.Parse(dataSetVersion);

					if (!_firmwareDataSets.TryGetValue(firmwareVersion, out var versions))
					{
						versions = new HashSet<Version>();
						_firmwareDataSets.Add(firmwareVersion, versions);
					}

					// Copies every data set currently mapped, so order matters: after Add("1.0",
					// "2.0") and Add("1.1", "2.1"), firmware 2.0 accepts {1.0} while firmware 2.1
					// accepts {1.0, 1.1}. A firmware version seen again keeps its old set and
					// gains the current values.
					foreach (var newSetVersion in _firmwareToDataSet.Values)
					{
						versions.Add(newSetVersion);
					}
				}
			}

			/// <summary>
			/// Returns null, not an empty set, for an unmapped firmware version.
			/// </summary>
			public HashSet<Version> GetAllDataSetVersions(Version firmwareVersion)
			{
				_firmwareDataSets.TryGetValue(firmwareVersion, out var versions);
				return versions;
			}

			/// <summary>
			/// Returns null for an unmapped firmware version.
			/// </summary>
			public Version GetDataSetVersion(Version firmwareVersion)
			{
				_firmwareToDataSet.TryGetValue(firmwareVersion, out var version);
				return version;
			}
		}

		private ElementCollection _elements;

		/// <summary>
		/// Reads zero without creating the collection, whereas Elements creates it on first use.
		/// </summary>
		public int Count => _elements?.Count ?? 0;

		public ElementCollection Elements => _elements ?? (_elements = new ElementCollection());

		public static CopacabanaDataSetFirmwareMapping Load(XElement mappingElement)
		{
			var mapping = new CopacabanaDataSetFirmwareMapping();

			// A null element gives an empty mapping.
			if (mappingElement != null)
			{
				// A path starting with // searches from the root of the tree that holds
				// mappingElement, not only below it. First holds the data set version and Second
				// the firmware version list.
				foreach (var el in mappingElement.XPathSelectElements("//Map/PairOfStringString"))
				{
					mapping.Elements.Add(el.GetElement("First").GetValue((string)null), el.GetElement("Second").GetValue((string)null));
				}
			}

			return mapping;
		}

		/// <summary>
		/// Returns the data set version mapped to the lowest of the provided
		/// firmware versions; null if that version is not mapped.
		/// </summary>
		public Version GetFirstDataSetVersion(HashSet<Version> firmwareVersions)
		{
			// For an empty set, firmwareVersion is null and so is the result.
			var firmwareVersion = firmwareVersions.OrderBy(x => x).FirstOrDefault();
			// Version compares component by component, so from {2.10, 2.9} the lowest is 2.9.
			var version = firmwareVersion == null ? null : Elements.GetDataSetVersion(firmwareVersion);

			return version;
		}

		public bool IsCompatible(Version firmwareVersion, Version dataSetVersion)
		{
			var allDataSets = Elements.GetAllDataSetVersions(firmwareVersion);
			// False when the firmware version has no set or the data set version is not in it.
			var result = allDataSets?.Contains(dataSetVersion) ?? false;
			return result;
		}
	}
}
