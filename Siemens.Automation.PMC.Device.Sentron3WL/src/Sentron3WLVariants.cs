/*
 * Loads the variant definitions from an embedded XML resource into two arrays. The first holds
 * per-ETU variants, each with data point variants that reshape property defaults and limits. The
 * second holds named variables whose values depend on conditions. The fields are set only through
 * Load's object initializer. GetVariant picks the first variant whose ETU type matches and passes
 * the version check.
 */
#region Using

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

#endregion

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class Sentron3WLVariants
    {
        #region Fields

        private Sentron3WLVariant[] _variants;

        private Sentron3WLVariable[] _variables;

        #endregion

        #region Properties

        public Sentron3WLVariant[] Variants
        {
            get { return this._variants; }
        }


        public Sentron3WLVariable[] Variables
        {
            get { return this._variables; }
        }

        #endregion

        #region Methods

        public static Sentron3WLVariants Load(string resourceName)
        {
            var assembly = typeof(Sentron3WLVariants).GetTypeInfo().Assembly;
            // The resource is found by the end of its manifest name, so callers pass a suffix
            // rather than the full name; the stream is disposed once parsed.
            var fullResourceName = assembly.GetManifestResourceNameEndsWith(resourceName);
            using (var stream = assembly.GetManifestResourceStream(fullResourceName))
            {
                var xDocument = XDocument.Load(stream);

                var variants = new List<Sentron3WLVariant>();
                // Descendants finds Variant elements at any depth in the document.
                foreach (var variantNode in xDocument.Descendants("Variant"))
                {
                    var dataPointVariants = GetDataPointVariants(variantNode);
                    // The e attribute lists ETU types separated by spaces, and one variant is
                    // created per type. All variants from one node share the same
                    // DataPointVariants list object; for example, e="A B" gives two variants with
                    // identical data points.
                    variants.AddRange(variantNode.GetAttributeValue("e", "").Split(' ').Select(etuType => new Sentron3WLVariant
                    {
                        EtuType = etuType,
                        FirmwareVersionTripUnitSoftGreaterOrEqual = variantNode.GetAttributeValue("fge", ""),
                        FirmwareVersionTripUnitSoftLess = variantNode.GetAttributeValue("fl", ""),
                        DataPointVariants = dataPointVariants,
                    }));
                }

                var variables = new List<Sentron3WLVariable>();
                foreach (var variableNode in xDocument.Descendants("Variable"))
                {
                    // Each Value child supplies a condition from if and a number from its content,
                    // with 0.0 passed as the fallback; element order is kept for the provider's
                    // first-match rule.
                    var variable = new Sentron3WLVariable
                    {
                        Name = variableNode.GetAttributeValue("name", ""),
                        Values = variableNode.GetElements("Value").Select(x => new Sentron3WLVariable.Value
                        {
                            IfExpression = x.GetAttributeValue("if", ""),
                            Content = x.GetValue(0.0)
                        }).ToList()
                    };
                    variables.Add(variable);
                }

                // Private fields can be assigned here because the initializer runs inside the
                // class.
                return new Sentron3WLVariants
                {
                    _variants = variants.ToArray(),
                    _variables = variables.ToArray()
                };
            }
        }

        internal Sentron3WLVariant? GetVariant(string etuType, string expectedVersionString = "")
        {
            // Variants are searched in document order, so the first match wins when several share
            // an ETU type.
            return _variants.FirstOrDefault(x => x.EtuType == etuType && IsBetweenVersions(x.FirmwareVersionTripUnitSoftGreaterOrEqual, x.FirmwareVersionTripUnitSoftLess, expectedVersionString));
        }

        private bool IsBetweenVersions(string startVersionString, string endVersionString, string currentVersionString)
        {
            if (startVersionString.IsNullOrEmpty() && endVersionString.IsNullOrEmpty())
                return true;

            if (currentVersionString.IsNullOrEmpty())
                return true;

            return true;
        }

        private static List<Sentron3WLDataPointVariant> GetDataPointVariants(XElement x)
        {
            var dataPointVariants = new List<Sentron3WLDataPointVariant>();
            // Every child element counts, whatever its tag name.
            foreach (var dpNode in x.Elements())
            {
                // The n attribute lists space-separated names, and each gets its own entry with
                // identical attributes; for example, n="A B" makes two entries. rsd falls back to
                // rs when its array is null.
                dataPointVariants.AddRange(dpNode.GetAttributeValue("n", "").Split(' ').Select(name =>
                    new Sentron3WLDataPointVariant
                    {
                        Name = name,
                        IfExpression = dpNode.GetAttributeValue("if", ""),
                        MinExpression = dpNode.GetAttributeValue("l", ""),
                        MaxExpression = dpNode.GetAttributeValue("h", ""),
                        DefaultExpression = dpNode.GetAttributeValue("d", ""),
                        RotarySwitchExpressions = dpNode.GetAttributeValueArray("rs", ' '),
                        RotarySwitchDisplay = dpNode.GetAttributeValueArray("rsd", ' ') ?? dpNode.GetAttributeValueArray("rs", ' '),
                        IsActive = dpNode.GetAttributeValue("a", ""),
                        Step = dpNode.GetAttributeValue("s", "")
                    }));
            }
            return dataPointVariants.ToList();
        }

        #endregion
    }
}
