/*
 * Holds one row of basic energy readings (active and reactive import/export for two tariffs plus
 * two unsigned counters) and writes it out as comma-separated text. Its Fill method throws, so the
 * properties are set directly by other code before FillColumnNames and FillColumnValues are
 * called. Those two methods emit names and quoted values in the same fixed order and must be
 * edited in step.
 */
using System;
using System.Text;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Archive
{
    /// <summary>
    /// Basic archive data format that includes basic energy info suitable to host UM_COUNTER_2 filter function.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{ObjectId},{Archive},{TimestampInS}")]
    public class ArchiveDataFormatBasicEnergy : IArchiveData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveDataFormatBasicEnergy"/> class.
        /// </summary>
        public ArchiveDataFormatBasicEnergy()
        {
            // Starts the eight energy doubles at NaN, so a column nobody assigns is written as
            // 'NaN' rather than '0'; the two counters are not in this list and start at 0.
            active_energy_export_tariff1 = double.NaN;
            active_energy_import_tariff1 = double.NaN;
            active_energy_export_tariff2 = double.NaN;
            active_energy_import_tariff2 = double.NaN;
            reactive_energy_export_tariff1 = double.NaN;
            reactive_energy_import_tariff1 = double.NaN;
            reactive_energy_export_tariff2 = double.NaN;
            reactive_energy_import_tariff2 = double.NaN;
        }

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

        public double active_energy_import_tariff1 { get; set; }
        public double active_energy_export_tariff1 { get; set; }
        /// <summary>
        /// Unsigned counters with a default of 0; they are written as whole numbers.
        /// </summary>
        public UInt32 counter_universal1 { get; set; }
        public UInt32 counter_universal2 { get; set; }
        public double active_energy_import_tariff2 { get; set; }
        public double active_energy_export_tariff2 { get; set; }
        public double reactive_energy_import_tariff1 { get; set; }
        public double reactive_energy_export_tariff1 { get; set; }
        public double reactive_energy_import_tariff2 { get; set; }
        public double reactive_energy_export_tariff2 { get; set; }

        /// <summary>
        /// Any call through IArchiveData.Fill throws NotSupportedException, so this type cannot be
        /// filled from ArchiveValues and its properties must be assigned one by one.
        /// </summary>
        void IArchiveData.Fill(ArchiveValues values)
        {
            // no data here, but values need to be supplied appropriately.
            throw new NotSupportedException();
        }

        void IArchiveData.FillColumnNames(StringBuilder builder)
        {
            // Writes 13 names (3 key columns plus 10 data columns). The order follows the property
            // declarations, not the constructor's assignment order.
            builder.Append(@"ObjectId,Archive,TimestampInS,active_energy_import_tariff1,active_energy_export_tariff1,counter_universal1,counter_universal2,active_energy_import_tariff2,active_energy_export_tariff2,reactive_energy_import_tariff1,reactive_energy_export_tariff1,reactive_energy_import_tariff2,reactive_energy_export_tariff2");
        }

        void IArchiveData.FillColumnValues(StringBuilder builder)
        {
            // Same layout as the energy values that follow: each value is wrapped in single quotes
            // and followed by a comma.
            builder.Append(string.Format(@"'{0}','{1}','{2}',", ObjectId, Archive, TimestampInS));
            builder.Append("'" + active_energy_import_tariff1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + active_energy_export_tariff1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            // The two counters sit between the tariff 1 and tariff 2 active energy columns,
            // matching their place in the header.
            builder.Append("'" + counter_universal1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + counter_universal2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + active_energy_import_tariff2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + active_energy_export_tariff2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + reactive_energy_import_tariff1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + reactive_energy_export_tariff1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + reactive_energy_import_tariff2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            // Final column, written without a trailing comma.
            builder.Append("'" + reactive_energy_export_tariff2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "'");
        }
    }
}
