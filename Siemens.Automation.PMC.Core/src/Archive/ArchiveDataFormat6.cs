/*
 * Holds one archive row of active and reactive energy readings (import and export, sum and two
 * tariffs, plus two unsigned totals) and writes it out as comma-separated text. Fill walks the
 * channels of an ArchiveValues and copies each recognised channel's value into the matching
 * property. ObjectId, Archive and TimestampInS are not touched by Fill and must be set by the
 * caller. FillColumnNames writes a header, and FillColumnValues writes the matching single-quoted
 * values in the same order, so the two lists have to be changed together.
 */
using System;
using System.Text;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Archive
{
    /// <summary>
    /// Online-Datenbank Archivspaltenformat 6.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{ObjectId},{Archive},{TimestampInS}")]
    public class ArchiveDataFormat6 : IArchiveData
    {

        /// <summary>
        /// Gets or sets the object identifier.
        /// </summary>
        /// <value>
        /// The object identifier.
        /// </value>
        public ObjectId ObjectId { get; set; }
        /// <summary>
        /// Gets or sets the archive.
        /// </summary>
        /// <value>
        /// The archive.
        /// </value>
        public byte Archive { get; set; }
        /// <summary>
        /// Gets or sets the timestamp in s.
        /// </summary>
        /// <value>
        /// The timestamp in s.
        /// </value>
        public long TimestampInS { get; set; }

        /// <summary>
        /// No constructor sets these doubles, so a column whose channel never appears in Fill keeps
        /// the default 0.0 rather than NaN.
        /// </summary>
        public double energy_kwh_import_sum { get; set; }
        public double energy_kwh_import_tariff1_value { get; set; }
        public double energy_kwh_import_tariff2_value { get; set; }
        public double energy_kwh_export_sum { get; set; }
        public double energy_kwh_export_tariff1_value { get; set; }
        public double energy_kwh_export_tariff2_value { get; set; }
        /// <summary>
        /// Unsigned total read with GetUIntValue and a 0u fallback; it is written as a whole number
        /// with no decimal part.
        /// </summary>
        public UInt32 energy_kwh_sum { get; set; }
        public double energy_kvarh_import_sum { get; set; }
        public double energy_kvarh_import_tariff1_value { get; set; }
        public double energy_kvarh_import_tariff2_value { get; set; }
        public double energy_kvarh_export_sum { get; set; }
        public double energy_kvarh_export_tariff1_value { get; set; }
        public double energy_kvarh_export_tariff2_value { get; set; }
        public UInt32 energy_kvarh_sum { get; set; }

        /// <summary>
        /// Reuses whatever is already in the properties: calling Fill twice on one instance leaves
        /// values from the first call in any column whose channel is absent the second time.
        /// </summary>
        void IArchiveData.Fill(ArchiveValues values)
        {
            // Channel order matters only when a name and its "_2" twin both appear, because both
            // write the same property.
            foreach (var channel in values.Channels)
            {
                // The string switch is an exact, case-sensitive match; channel names not listed
                // fall through with no default branch and are ignored.
                switch (channel.Name)
                {
                    // The plain and "_2" names feed one property, so with both present the later
                    // channel wins; e.g. Sum = 10.0 then Sum_2 = 12.5 leaves energy_kwh_import_sum
                    // at 12.5.
                    case "Energy/kWh/Import/Sum":
                    case "Energy/kWh/Import/Sum_2":
                        energy_kwh_import_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/kWh/Import/Tariff1/Value":
                    case "Energy/kWh/Import/Tariff1/Value_2":
                        energy_kwh_import_tariff1_value = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/kWh/Import/Tariff2/Value":
                    case "Energy/kWh/Import/Tariff2/Value_2":
                        energy_kwh_import_tariff2_value = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/kWh/Export/Sum":
                    case "Energy/kWh/Export/Sum_2":
                        energy_kwh_export_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/kWh/Export/Tariff1/Value":
                    case "Energy/kWh/Export/Tariff1/Value_2":
                        energy_kwh_export_tariff1_value = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/kWh/Export/Tariff2/Value":
                    case "Energy/kWh/Export/Tariff2/Value_2":
                        energy_kwh_export_tariff2_value = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    // The two Sum channels have no "_2" variant and are read with the unsigned
                    // reader, with 0u as the fallback instead of NaN.
                    case "Energy/kWh/Sum":
                        energy_kwh_sum = values.Values.Values.GetUIntValue(channel, 0u);
                        break;
                    case "Energy/kvarh/Import/Sum":
                    case "Energy/kvarh/Import/Sum_2":
                        energy_kvarh_import_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/kvarh/Import/Tariff1/Value":
                    case "Energy/kvarh/Import/Tariff1/Value_2":
                        energy_kvarh_import_tariff1_value = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/kvarh/Import/Tariff2/Value":
                    case "Energy/kvarh/Import/Tariff2/Value_2":
                        energy_kvarh_import_tariff2_value = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/kvarh/Export/Sum":
                    case "Energy/kvarh/Export/Sum_2":
                        energy_kvarh_export_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/kvarh/Export/Tariff1/Value":
                    case "Energy/kvarh/Export/Tariff1/Value_2":
                        energy_kvarh_export_tariff1_value = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/kvarh/Export/Tariff2/Value":
                    case "Energy/kvarh/Export/Tariff2/Value_2":
                        energy_kvarh_export_tariff2_value = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/kvarh/Sum":
                        energy_kvarh_sum = values.Values.Values.GetUIntValue(channel, 0u);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes 17 names (3 key columns plus 14 energy columns) with no trailing comma or line
        /// break; the position of each name must match its value in FillColumnValues.
        /// </summary>
        void IArchiveData.FillColumnNames(StringBuilder builder)
        {
            builder.Append(@"ObjectId,Archive,TimestampInS,energy_kwh_import_sum,energy_kwh_import_tariff1_value,energy_kwh_import_tariff2_value,energy_kwh_export_sum,energy_kwh_export_tariff1_value,energy_kwh_export_tariff2_value,energy_kwh_sum,energy_kvarh_import_sum,energy_kvarh_import_tariff1_value,energy_kvarh_import_tariff2_value,energy_kvarh_export_sum,energy_kvarh_export_tariff1_value,energy_kvarh_export_tariff2_value,energy_kvarh_sum");
        }

        /// <summary>
        /// Appends one quoted value per header column, separated by commas, with no comma after the
        /// last, so any surrounding separators or row delimiters come from the caller.
        /// </summary>
        void IArchiveData.FillColumnValues(StringBuilder builder)
        {
            // The three key columns go through string.Format with no culture argument, unlike the
            // energy values below, which use the invariant culture.
            builder.Append(string.Format(@"'{0}','{1}','{2}',", ObjectId, Archive, TimestampInS));
            // Invariant culture keeps a dot as the decimal separator on any machine locale; e.g.
            // 1234.5 appends '1234.5', and a NaN value appends 'NaN'.
            builder.Append("'" + energy_kwh_import_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_kwh_import_tariff1_value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_kwh_import_tariff2_value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_kwh_export_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_kwh_export_tariff1_value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_kwh_export_tariff2_value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_kwh_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_kvarh_import_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_kvarh_import_tariff1_value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_kvarh_import_tariff2_value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_kvarh_export_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_kvarh_export_tariff1_value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_kvarh_export_tariff2_value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            // Final column, written without the trailing comma the earlier columns carry.
            builder.Append("'" + energy_kvarh_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "'");
        }

    }
}
