/*
 * Turns one archived record of measurement channels into a flat set of typed properties, then
 * writes those properties out as a header line and a matching line of quoted, comma-separated
 * values. The caller sets ObjectId, Archive and TimestampInS itself and then calls Fill. Fill
 * walks the record's channels and copies each recognised channel's value into its property.
 * FillColumnValues then writes the properties in a fixed order, and FillColumnNames mirrors that
 * order with a literal header. FillColumnNames reads no instance state. The property declarations,
 * the switch cases in Fill, the header literal and the value lines are four parallel lists, so a
 * change to one must be made to all four.
 */
using System;
using System.Text;
using NodaTime;
using Siemens.Automation.PMC.Core.Project;
using System.Diagnostics;
using Siemens.Automation.PMC.Core.Com;
using System.Globalization;

namespace Siemens.Automation.PMC.Core.Archive
{
    /// <summary>
    /// The debugger attribute only changes how an instance appears in a debugger window, as its
    /// ObjectId, Archive and TimestampInS separated by commas. It has no effect on Fill or on the
    /// text that the two FillColumn methods produce.
    /// </summary>
    [DebuggerDisplay("{ObjectId},{Archive},{TimestampInS}")]
    public class ArchiveDataFormat2 : IArchiveData
    {
        /// <summary>
        /// Fill never assigns ObjectId, Archive or TimestampInS. FillColumnValues writes them
        /// first, so the caller must set them before that call, or they are written from their
        /// default values. ObjectId is turned into text by its own ToString inside an interpolated
        /// string.
        /// </summary>
        public ObjectId ObjectId { get; set; }
        /// <summary>
        /// Archive is a byte, so it holds 0 to 255. It is written as the second column, directly
        /// after ObjectId.
        /// </summary>
        public byte Archive { get; set; }
        /// <summary>
        /// TimestampInS is a long written as the third column. It is formatted by string
        /// interpolation with the current culture, not with the invariant culture used for every
        /// measurement column.
        /// </summary>
        public long TimestampInS { get; set; }

        /// <summary>
        /// From here through the power factor group, the float properties come in groups of twelve.
        /// Each quantity has a Value, a Greatest and a Lowest triple, and each triple has three
        /// per-phase members plus an avg or sum member. A float property starts at 0 and changes
        /// only when Fill meets its channel, so a channel missing from the record is written as 0,
        /// not as NaN.
        /// </summary>
        public float v_ln_aggregation_value_l1n { get; set; }
        public float v_ln_aggregation_value_l2n { get; set; }
        public float v_ln_aggregation_value_l3n { get; set; }
        public float v_ln_aggregation_value_avg { get; set; }
        public float v_ln_aggregation_greatest_l1n { get; set; }
        public float v_ln_aggregation_greatest_l2n { get; set; }
        public float v_ln_aggregation_greatest_l3n { get; set; }
        public float v_ln_aggregation_greatest_avg { get; set; }
        public float v_ln_aggregation_lowest_l1n { get; set; }
        public float v_ln_aggregation_lowest_l2n { get; set; }
        public float v_ln_aggregation_lowest_l3n { get; set; }
        public float v_ln_aggregation_lowest_avg { get; set; }
        /// <summary>
        /// The V_LL group uses phase-pair suffixes (l1l2, l2l3, l3l1) instead of the single-phase
        /// suffixes of the other groups. This matches the L1L2, L2L3 and L3L1 segments of its
        /// channel names in Fill.
        /// </summary>
        public float v_ll_aggregation_value_l1l2 { get; set; }
        public float v_ll_aggregation_value_l2l3 { get; set; }
        public float v_ll_aggregation_value_l3l1 { get; set; }
        public float v_ll_aggregation_value_avg { get; set; }
        public float v_ll_aggregation_greatest_l1l2 { get; set; }
        public float v_ll_aggregation_greatest_l2l3 { get; set; }
        public float v_ll_aggregation_greatest_l3l1 { get; set; }
        public float v_ll_aggregation_greatest_avg { get; set; }
        public float v_ll_aggregation_lowest_l1l2 { get; set; }
        public float v_ll_aggregation_lowest_l2l3 { get; set; }
        public float v_ll_aggregation_lowest_l3l1 { get; set; }
        public float v_ll_aggregation_lowest_avg { get; set; }
        public float i_aggregation_value_l1 { get; set; }
        public float i_aggregation_value_l2 { get; set; }
        public float i_aggregation_value_l3 { get; set; }
        public float i_aggregation_value_avg { get; set; }
        public float i_aggregation_greatest_l1 { get; set; }
        public float i_aggregation_greatest_l2 { get; set; }
        public float i_aggregation_greatest_l3 { get; set; }
        public float i_aggregation_greatest_avg { get; set; }
        public float i_aggregation_lowest_l1 { get; set; }
        public float i_aggregation_lowest_l2 { get; set; }
        public float i_aggregation_lowest_l3 { get; set; }
        public float i_aggregation_lowest_avg { get; set; }
        /// <summary>
        /// From the Power/W group onward, the fourth member of each triple is sum rather than avg,
        /// mirroring the Sum segment in the channel names that Fill matches.
        /// </summary>
        public float power_w_aggregation_value_l1 { get; set; }
        public float power_w_aggregation_value_l2 { get; set; }
        public float power_w_aggregation_value_l3 { get; set; }
        public float power_w_aggregation_value_sum { get; set; }
        public float power_w_aggregation_greatest_l1 { get; set; }
        public float power_w_aggregation_greatest_l2 { get; set; }
        public float power_w_aggregation_greatest_l3 { get; set; }
        public float power_w_aggregation_greatest_sum { get; set; }
        public float power_w_aggregation_lowest_l1 { get; set; }
        public float power_w_aggregation_lowest_l2 { get; set; }
        public float power_w_aggregation_lowest_l3 { get; set; }
        public float power_w_aggregation_lowest_sum { get; set; }
        /// <summary>
        /// Each property name is its channel path lower-cased, with slashes turned into underscores
        /// and the Aggregation1/Aggregation2 segment collapsed to aggregation. For example,
        /// Power/var/Qn/Aggregation2/Lowest/L3 lands in power_var_qn_aggregation_lowest_l3.
        /// </summary>
        public float power_var_qn_aggregation_value_l1 { get; set; }
        public float power_var_qn_aggregation_value_l2 { get; set; }
        public float power_var_qn_aggregation_value_l3 { get; set; }
        public float power_var_qn_aggregation_value_sum { get; set; }
        public float power_var_qn_aggregation_greatest_l1 { get; set; }
        public float power_var_qn_aggregation_greatest_l2 { get; set; }
        public float power_var_qn_aggregation_greatest_l3 { get; set; }
        public float power_var_qn_aggregation_greatest_sum { get; set; }
        public float power_var_qn_aggregation_lowest_l1 { get; set; }
        public float power_var_qn_aggregation_lowest_l2 { get; set; }
        public float power_var_qn_aggregation_lowest_l3 { get; set; }
        public float power_var_qn_aggregation_lowest_sum { get; set; }
        /// <summary>
        /// The VA group repeats the twelve-member layout of the Power/W group: Value, Greatest and
        /// Lowest, each with l1, l2, l3 and sum.
        /// </summary>
        public float power_va_aggregation_value_l1 { get; set; }
        public float power_va_aggregation_value_l2 { get; set; }
        public float power_va_aggregation_value_l3 { get; set; }
        public float power_va_aggregation_value_sum { get; set; }
        public float power_va_aggregation_greatest_l1 { get; set; }
        public float power_va_aggregation_greatest_l2 { get; set; }
        public float power_va_aggregation_greatest_l3 { get; set; }
        public float power_va_aggregation_greatest_sum { get; set; }
        public float power_va_aggregation_lowest_l1 { get; set; }
        public float power_va_aggregation_lowest_l2 { get; set; }
        public float power_va_aggregation_lowest_l3 { get; set; }
        public float power_va_aggregation_lowest_sum { get; set; }
        /// <summary>
        /// The power factor group is the last twelve-member float group. Its fields default to 0
        /// like the others, so an absent channel reads 0 here as well.
        /// </summary>
        public float power_factor_aggregation_value_l1 { get; set; }
        public float power_factor_aggregation_value_l2 { get; set; }
        public float power_factor_aggregation_value_l3 { get; set; }
        public float power_factor_aggregation_value_sum { get; set; }
        public float power_factor_aggregation_greatest_l1 { get; set; }
        public float power_factor_aggregation_greatest_l2 { get; set; }
        public float power_factor_aggregation_greatest_l3 { get; set; }
        public float power_factor_aggregation_greatest_sum { get; set; }
        public float power_factor_aggregation_lowest_l1 { get; set; }
        public float power_factor_aggregation_lowest_l2 { get; set; }
        public float power_factor_aggregation_lowest_l3 { get; set; }
        public float power_factor_aggregation_lowest_sum { get; set; }
        /// <summary>
        /// The three frequency properties break the twelve-member pattern: there is one Value, one
        /// Greatest and one lowest member, each with a common suffix. The lowest member carries
        /// value in its name because its channel path in Fill is
        /// Frequency/AggregationN/Value/Lowest/Common.
        /// </summary>
        public float frequency_aggregation_value_common { get; set; }
        public float frequency_aggregation_greatest_common { get; set; }
        public float frequency_aggregation_value_lowest_common { get; set; }
        /// <summary>
        /// The energy totals are doubles, read in Fill with GetDoubleValue and double.NaN as the
        /// second argument. Unlike the float groups, each has a single channel name, with no
        /// Aggregation1/Aggregation2 pair.
        /// </summary>
        public double energy_wh_import_onpeaktariff_sum { get; set; }
        public double energy_wh_export_onpeaktariff_sum { get; set; }
        /// <summary>
        /// counter_universal is the only unsigned integer property. It sits between the on-peak and
        /// off-peak energy pairs, and that position is repeated in the header literal and in
        /// FillColumnValues. Moving it in one place alone would shift every later column.
        /// </summary>
        public UInt32 counter_universal { get; set; }
        public double energy_wh_import_offpeaktariff_sum { get; set; }
        public double energy_wh_export_offpeaktariff_sum { get; set; }
        public double energy_varh_import_onpeaktariff_sum { get; set; }
        public double energy_varh_export_onpeaktariff_sum { get; set; }
        public double energy_varh_import_offpeaktariff_sum { get; set; }
        public double energy_varh_export_offpeaktariff_sum { get; set; }

        /// <summary>
        /// Because this is an explicit interface implementation, Fill and the two FillColumn
        /// methods can only be called through an IArchiveData reference. Fill walks values.Channels
        /// once, and for each channel whose Name matches a case it overwrites one property. Nothing
        /// is reset first, so if Fill runs twice on one instance, any channel missing from the
        /// second record keeps its value from the first.
        /// </summary>
        void IArchiveData.Fill(ArchiveValues values)
        {
            // Channels are handled in the order the collection yields them. Aggregation1 and
            // Aggregation2 names share a case, so a record that carries both writes the same
            // property twice and the later channel wins. For example, if Aggregation1/Value/L1N
            // reads 229.8 and Aggregation2/Value/L1N follows with 231.0,
            // v_ln_aggregation_value_l1n ends as 231.0.
            foreach (var channel in values.Channels)
            {
                // A string switch uses ordinal, case-sensitive equality. A name that differs only
                // in letter case, has an extra or missing segment, or uses another aggregation
                // number falls through to default and is dropped without an error.
                switch (channel.Name)
                {
                    // Each V_LN case pair passes the channel object itself, not its name, to
                    // GetFloatValue on values.Values.Values, with float.NaN as the second
                    // argument. The returned float goes straight into the property, with no
                    // scaling or range check.
                    case "V_LN/Aggregation1/Value/L1N":
                    case "V_LN/Aggregation2/Value/L1N":
                        v_ln_aggregation_value_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Value/L2N":
                    case "V_LN/Aggregation2/Value/L2N":
                        v_ln_aggregation_value_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Value/L3N":
                    case "V_LN/Aggregation2/Value/L3N":
                        v_ln_aggregation_value_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Value/AVG":
                    case "V_LN/Aggregation2/Value/AVG":
                        // The AVG case is matched like the per-phase ones. The property is
                        // whatever the record holds for that channel, not an average computed from
                        // the three values above.
                        v_ln_aggregation_value_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The Greatest and Lowest cases repeat the Value pattern. The segment after
                    // the aggregation number picks which of the three triples in a group receives
                    // the value.
                    case "V_LN/Aggregation1/Greatest/L1N":
                    case "V_LN/Aggregation2/Greatest/L1N":
                        v_ln_aggregation_greatest_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Greatest/L2N":
                    case "V_LN/Aggregation2/Greatest/L2N":
                        v_ln_aggregation_greatest_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Greatest/L3N":
                    case "V_LN/Aggregation2/Greatest/L3N":
                        v_ln_aggregation_greatest_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Greatest/AVG":
                    case "V_LN/Aggregation2/Greatest/AVG":
                        v_ln_aggregation_greatest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Lowest values are stored independently of the Greatest and Value ones.
                    // Nothing checks that lowest is at or below greatest, so inconsistent inputs
                    // pass through unchanged.
                    case "V_LN/Aggregation1/Lowest/L1N":
                    case "V_LN/Aggregation2/Lowest/L1N":
                        v_ln_aggregation_lowest_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Lowest/L2N":
                    case "V_LN/Aggregation2/Lowest/L2N":
                        v_ln_aggregation_lowest_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Lowest/L3N":
                    case "V_LN/Aggregation2/Lowest/L3N":
                        v_ln_aggregation_lowest_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Lowest/AVG":
                    case "V_LN/Aggregation2/Lowest/AVG":
                        v_ln_aggregation_lowest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The V_LL channel names end in the phase pairs L1L2, L2L3 and L3L1, or AVG. A
                    // per-phase name such as L1N under V_LL has no case and is ignored.
                    case "V_LL/Aggregation1/Value/L1L2":
                    case "V_LL/Aggregation2/Value/L1L2":
                        v_ll_aggregation_value_l1l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Value/L2L3":
                    case "V_LL/Aggregation2/Value/L2L3":
                        v_ll_aggregation_value_l2l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Value/L3L1":
                    case "V_LL/Aggregation2/Value/L3L1":
                        v_ll_aggregation_value_l3l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Value/AVG":
                    case "V_LL/Aggregation2/Value/AVG":
                        v_ll_aggregation_value_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Greatest/L1L2":
                    case "V_LL/Aggregation2/Greatest/L1L2":
                        v_ll_aggregation_greatest_l1l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Greatest/L2L3":
                    case "V_LL/Aggregation2/Greatest/L2L3":
                        v_ll_aggregation_greatest_l2l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Greatest/L3L1":
                    case "V_LL/Aggregation2/Greatest/L3L1":
                        v_ll_aggregation_greatest_l3l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Greatest/AVG":
                    case "V_LL/Aggregation2/Greatest/AVG":
                        v_ll_aggregation_greatest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Lowest/L1L2":
                    case "V_LL/Aggregation2/Lowest/L1L2":
                        v_ll_aggregation_lowest_l1l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Lowest/L2L3":
                    case "V_LL/Aggregation2/Lowest/L2L3":
                        v_ll_aggregation_lowest_l2l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Lowest/L3L1":
                    case "V_LL/Aggregation2/Lowest/L3L1":
                        v_ll_aggregation_lowest_l3l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Lowest/AVG":
                    case "V_LL/Aggregation2/Lowest/AVG":
                        v_ll_aggregation_lowest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Value/L1":
                    case "I/Aggregation2/Value/L1":
                        i_aggregation_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Value/L2":
                    case "I/Aggregation2/Value/L2":
                        i_aggregation_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Value/L3":
                    case "I/Aggregation2/Value/L3":
                        i_aggregation_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Value/AVG":
                    case "I/Aggregation2/Value/AVG":
                        i_aggregation_value_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/L1":
                    case "I/Aggregation2/Greatest/L1":
                        i_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/L2":
                    case "I/Aggregation2/Greatest/L2":
                        i_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/L3":
                    case "I/Aggregation2/Greatest/L3":
                        i_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/AVG":
                    case "I/Aggregation2/Greatest/AVG":
                        i_aggregation_greatest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/L1":
                    case "I/Aggregation2/Lowest/L1":
                        i_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/L2":
                    case "I/Aggregation2/Lowest/L2":
                        i_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/L3":
                    case "I/Aggregation2/Lowest/L3":
                        i_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/AVG":
                    case "I/Aggregation2/Lowest/AVG":
                        i_aggregation_lowest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The Power/W channels end in Sum instead of AVG, and the cases are written
                    // that way. A Power/W/AggregationN/Value/AVG channel would hit default.
                    case "Power/W/Aggregation1/Value/L1":
                    case "Power/W/Aggregation2/Value/L1":
                        power_w_aggregation_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Value/L2":
                    case "Power/W/Aggregation2/Value/L2":
                        power_w_aggregation_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Value/L3":
                    case "Power/W/Aggregation2/Value/L3":
                        power_w_aggregation_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Value/Sum":
                    case "Power/W/Aggregation2/Value/Sum":
                        power_w_aggregation_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Greatest/L1":
                    case "Power/W/Aggregation2/Greatest/L1":
                        power_w_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Greatest/L2":
                    case "Power/W/Aggregation2/Greatest/L2":
                        power_w_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Greatest/L3":
                    case "Power/W/Aggregation2/Greatest/L3":
                        power_w_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Greatest/Sum":
                    case "Power/W/Aggregation2/Greatest/Sum":
                        power_w_aggregation_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Lowest/L1":
                    case "Power/W/Aggregation2/Lowest/L1":
                        power_w_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Lowest/L2":
                    case "Power/W/Aggregation2/Lowest/L2":
                        power_w_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Lowest/L3":
                    case "Power/W/Aggregation2/Lowest/L3":
                        power_w_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Lowest/Sum":
                    case "Power/W/Aggregation2/Lowest/Sum":
                        power_w_aggregation_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The var group's channel paths have an extra Qn segment between Power/var and
                    // the aggregation number. The cases must match it exactly, since a path
                    // without that segment would be ignored.
                    case "Power/var/Qn/Aggregation1/Value/L1":
                    case "Power/var/Qn/Aggregation2/Value/L1":
                        power_var_qn_aggregation_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Value/L2":
                    case "Power/var/Qn/Aggregation2/Value/L2":
                        power_var_qn_aggregation_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Value/L3":
                    case "Power/var/Qn/Aggregation2/Value/L3":
                        power_var_qn_aggregation_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Value/Sum":
                    case "Power/var/Qn/Aggregation2/Value/Sum":
                        power_var_qn_aggregation_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Greatest/L1":
                    case "Power/var/Qn/Aggregation2/Greatest/L1":
                        power_var_qn_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Greatest/L2":
                    case "Power/var/Qn/Aggregation2/Greatest/L2":
                        power_var_qn_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Greatest/L3":
                    case "Power/var/Qn/Aggregation2/Greatest/L3":
                        power_var_qn_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Greatest/Sum":
                    case "Power/var/Qn/Aggregation2/Greatest/Sum":
                        power_var_qn_aggregation_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Lowest/L1":
                    case "Power/var/Qn/Aggregation2/Lowest/L1":
                        power_var_qn_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Lowest/L2":
                    case "Power/var/Qn/Aggregation2/Lowest/L2":
                        power_var_qn_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Lowest/L3":
                    case "Power/var/Qn/Aggregation2/Lowest/L3":
                        power_var_qn_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Lowest/Sum":
                    case "Power/var/Qn/Aggregation2/Lowest/Sum":
                        power_var_qn_aggregation_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The VA cases copy the Power/W layout with VA as the second path segment. Its
                    // letter case matters, so a channel named Power/va/... would not match.
                    case "Power/VA/Aggregation1/Value/L1":
                    case "Power/VA/Aggregation2/Value/L1":
                        power_va_aggregation_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Value/L2":
                    case "Power/VA/Aggregation2/Value/L2":
                        power_va_aggregation_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Value/L3":
                    case "Power/VA/Aggregation2/Value/L3":
                        power_va_aggregation_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Value/Sum":
                    case "Power/VA/Aggregation2/Value/Sum":
                        power_va_aggregation_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Greatest/L1":
                    case "Power/VA/Aggregation2/Greatest/L1":
                        power_va_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Greatest/L2":
                    case "Power/VA/Aggregation2/Greatest/L2":
                        power_va_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Greatest/L3":
                    case "Power/VA/Aggregation2/Greatest/L3":
                        power_va_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Greatest/Sum":
                    case "Power/VA/Aggregation2/Greatest/Sum":
                        power_va_aggregation_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Lowest/L1":
                    case "Power/VA/Aggregation2/Lowest/L1":
                        power_va_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Lowest/L2":
                    case "Power/VA/Aggregation2/Lowest/L2":
                        power_va_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Lowest/L3":
                    case "Power/VA/Aggregation2/Lowest/L3":
                        power_va_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Lowest/Sum":
                    case "Power/VA/Aggregation2/Lowest/Sum":
                        power_va_aggregation_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The power factor values are stored exactly as read, with no check on range.
                    // Anything GetFloatValue returns, including NaN, is kept and later written out
                    // as text.
                    case "Power/Factor/Aggregation1/Value/L1":
                    case "Power/Factor/Aggregation2/Value/L1":
                        power_factor_aggregation_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Value/L2":
                    case "Power/Factor/Aggregation2/Value/L2":
                        power_factor_aggregation_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Value/L3":
                    case "Power/Factor/Aggregation2/Value/L3":
                        power_factor_aggregation_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Value/Sum":
                    case "Power/Factor/Aggregation2/Value/Sum":
                        power_factor_aggregation_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Greatest/L1":
                    case "Power/Factor/Aggregation2/Greatest/L1":
                        power_factor_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Greatest/L2":
                    case "Power/Factor/Aggregation2/Greatest/L2":
                        power_factor_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Greatest/L3":
                    case "Power/Factor/Aggregation2/Greatest/L3":
                        power_factor_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Greatest/Sum":
                    case "Power/Factor/Aggregation2/Greatest/Sum":
                        power_factor_aggregation_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Lowest/L1":
                    case "Power/Factor/Aggregation2/Lowest/L1":
                        power_factor_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Lowest/L2":
                    case "Power/Factor/Aggregation2/Lowest/L2":
                        power_factor_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Lowest/L3":
                    case "Power/Factor/Aggregation2/Lowest/L3":
                        power_factor_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Lowest/Sum":
                    case "Power/Factor/Aggregation2/Lowest/Sum":
                        power_factor_aggregation_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The frequency Value and Greatest cases end in Common rather than a phase or
                    // summary segment.
                    case "Frequency/Aggregation1/Value/Common":
                    case "Frequency/Aggregation2/Value/Common":
                        frequency_aggregation_value_common = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Frequency/Aggregation1/Greatest/Common":
                    case "Frequency/Aggregation2/Greatest/Common":
                        frequency_aggregation_greatest_common = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // This path has Value before Lowest, unlike the Greatest case just above, and
                    // the property name follows it. A channel named
                    // Frequency/Aggregation1/Lowest/Common has no case here and would be ignored.
                    case "Frequency/Aggregation1/Value/Lowest/Common":
                    case "Frequency/Aggregation2/Value/Lowest/Common":
                        frequency_aggregation_value_lowest_common = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The energy cases list one name each, with no Aggregation1/Aggregation2
                    // alternative. They read doubles through GetDoubleValue, so they keep more
                    // precision than the float groups.
                    case "Energy/Wh/Import/OnPeakTariff/Sum":
                        energy_wh_import_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/Wh/Export/OnPeakTariff/Sum":
                        energy_wh_export_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    // The counter is read with GetUIntValue and 0 as the second argument, because
                    // an unsigned integer has no NaN. A 0 in the output therefore cannot be told
                    // apart from the initial value of a counter whose channel never appeared.
                    case "Counter/Universal":
                        counter_universal = values.Values.Values.GetUIntValue(channel, 0);
                        break;
                    case "Energy/Wh/Import/OffPeakTariff/Sum":
                        energy_wh_import_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/Wh/Export/OffPeakTariff/Sum":
                        energy_wh_export_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/varh/Import/OnPeakTariff/Sum":
                        energy_varh_import_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/varh/Export/OnPeakTariff/Sum":
                        energy_varh_export_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/varh/Import/OffPeakTariff/Sum":
                        energy_varh_import_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/varh/Export/OffPeakTariff/Sum":
                        energy_varh_export_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    // Any other channel name is skipped. Supporting a new channel needs a new case
                    // here, a new property, a new header name and a new value line, all in
                    // matching positions.
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Appends the header as one literal, with no leading or trailing comma and no line ending.
        /// It reads no fields, so its output is the same for every instance and state, and it can
        /// be called before or after Fill.
        /// </summary>
        void IArchiveData.FillColumnNames(StringBuilder builder)
        {
            // The literal holds 99 names: ObjectId, Archive and TimestampInS, then the 96
            // measurement properties in declaration order. FillColumnValues appends values in that
            // same order. A column inserted here but not there puts every later value under the
            // wrong name.
            builder.Append("ObjectId,Archive,TimestampInS,v_ln_aggregation_value_l1n,v_ln_aggregation_value_l2n,v_ln_aggregation_value_l3n,v_ln_aggregation_value_avg,v_ln_aggregation_greatest_l1n,v_ln_aggregation_greatest_l2n,v_ln_aggregation_greatest_l3n,v_ln_aggregation_greatest_avg,v_ln_aggregation_lowest_l1n,v_ln_aggregation_lowest_l2n,v_ln_aggregation_lowest_l3n,v_ln_aggregation_lowest_avg,v_ll_aggregation_value_l1l2,v_ll_aggregation_value_l2l3,v_ll_aggregation_value_l3l1,v_ll_aggregation_value_avg,v_ll_aggregation_greatest_l1l2,v_ll_aggregation_greatest_l2l3,v_ll_aggregation_greatest_l3l1,v_ll_aggregation_greatest_avg,v_ll_aggregation_lowest_l1l2,v_ll_aggregation_lowest_l2l3,v_ll_aggregation_lowest_l3l1,v_ll_aggregation_lowest_avg,i_aggregation_value_l1,i_aggregation_value_l2,i_aggregation_value_l3,i_aggregation_value_avg,i_aggregation_greatest_l1,i_aggregation_greatest_l2,i_aggregation_greatest_l3,i_aggregation_greatest_avg,i_aggregation_lowest_l1,i_aggregation_lowest_l2,i_aggregation_lowest_l3,i_aggregation_lowest_avg,power_w_aggregation_value_l1,power_w_aggregation_value_l2,power_w_aggregation_value_l3,power_w_aggregation_value_sum,power_w_aggregation_greatest_l1,power_w_aggregation_greatest_l2,power_w_aggregation_greatest_l3,power_w_aggregation_greatest_sum,power_w_aggregation_lowest_l1,power_w_aggregation_lowest_l2,power_w_aggregation_lowest_l3,power_w_aggregation_lowest_sum,power_var_qn_aggregation_value_l1,power_var_qn_aggregation_value_l2,power_var_qn_aggregation_value_l3,power_var_qn_aggregation_value_sum,power_var_qn_aggregation_greatest_l1,power_var_qn_aggregation_greatest_l2,power_var_qn_aggregation_greatest_l3,power_var_qn_aggregation_greatest_sum,power_var_qn_aggregation_lowest_l1,power_var_qn_aggregation_lowest_l2,power_var_qn_aggregation_lowest_l3,power_var_qn_aggregation_lowest_sum,power_va_aggregation_value_l1,power_va_aggregation_value_l2,power_va_aggregation_value_l3,power_va_aggregation_value_sum,power_va_aggregation_greatest_l1,power_va_aggregation_greatest_l2,power_va_aggregation_greatest_l3,power_va_aggregation_greatest_sum,power_va_aggregation_lowest_l1,power_va_aggregation_lowest_l2,power_va_aggregation_lowest_l3,power_va_aggregation_lowest_sum,power_factor_aggregation_value_l1,power_factor_aggregation_value_l2,power_factor_aggregation_value_l3,power_factor_aggregation_value_sum,power_factor_aggregation_greatest_l1,power_factor_aggregation_greatest_l2,power_factor_aggregation_greatest_l3,power_factor_aggregation_greatest_sum,power_factor_aggregation_lowest_l1,power_factor_aggregation_lowest_l2,power_factor_aggregation_lowest_l3,power_factor_aggregation_lowest_sum,frequency_aggregation_value_common,frequency_aggregation_greatest_common,frequency_aggregation_value_lowest_common,energy_wh_import_onpeaktariff_sum,energy_wh_export_onpeaktariff_sum,counter_universal,energy_wh_import_offpeaktariff_sum,energy_wh_export_offpeaktariff_sum,energy_varh_import_onpeaktariff_sum,energy_varh_export_onpeaktariff_sum,energy_varh_import_offpeaktariff_sum,energy_varh_export_offpeaktariff_sum");
        }
        /// <summary>
        /// Appends one value per column, each wrapped in single quotes and followed by a comma
        /// except the last, so the result lines up position by position with FillColumnNames. The
        /// builder is appended to, not cleared, so the caller handles separators and line breaks
        /// between records.
        /// </summary>
        void IArchiveData.FillColumnValues(StringBuilder builder)
        {
            // The three key columns come from an interpolated string, which formats with the
            // current culture rather than the invariant one. For example, Archive 3 and
            // TimestampInS 3600 contribute '3','3600', after the quoted ObjectId text.
            builder.Append($"'{ObjectId}','{Archive}','{TimestampInS}',");
            // Every measurement goes through ToString with CultureInfo.InvariantCulture, so the
            // decimal separator is always a dot. For example, 230.5f becomes '230.5'. Under a
            // culture with a decimal comma it would be 230,5, which would blur the comma that
            // separates values. A NaN value is written as the text NaN inside the quotes.
            builder.Append("'" + v_ln_aggregation_value_l1n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_value_l2n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_value_l3n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_value_avg.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_greatest_l1n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_greatest_l2n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_greatest_l3n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_greatest_avg.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_lowest_l1n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_lowest_l2n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_lowest_l3n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_lowest_avg.ToString(CultureInfo.InvariantCulture) + "',");
            // The V_LL values follow in the same order as their declarations and header names:
            // Value, then Greatest, then Lowest, each ending with the avg member.
            builder.Append("'" + v_ll_aggregation_value_l1l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_value_l2l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_value_l3l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_value_avg.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_greatest_l1l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_greatest_l2l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_greatest_l3l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_greatest_avg.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_lowest_l1l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_lowest_l2l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_lowest_l3l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_lowest_avg.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_value_avg.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_avg.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_avg.ToString(CultureInfo.InvariantCulture) + "',");
            // The Power/W values start here. From this group on, the fourth line of each triple
            // writes the sum member instead of avg.
            builder.Append("'" + power_w_aggregation_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_value_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_greatest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_lowest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // The var group is written in Value, Greatest, Lowest order, matching the power_var_qn
            // names in the header literal.
            builder.Append("'" + power_var_qn_aggregation_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_value_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_greatest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_lowest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // The VA values follow the same twelve-line pattern as the two power groups before
            // them.
            builder.Append("'" + power_va_aggregation_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_value_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_greatest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_lowest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // The power factor lines close the run of twelve-member float groups. A value of 0
            // here may mean either a read 0 or a channel Fill never met.
            builder.Append("'" + power_factor_aggregation_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_value_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_greatest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_lowest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // The three frequency values come in declaration order, with the lowest member last,
            // as in the header literal.
            builder.Append("'" + frequency_aggregation_value_common.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + frequency_aggregation_greatest_common.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + frequency_aggregation_value_lowest_common.ToString(CultureInfo.InvariantCulture) + "',");
            // The energy doubles use the same quoting and invariant formatting as the floats.
            // Because they are doubles, they can show more significant digits than the float
            // columns.
            builder.Append("'" + energy_wh_import_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_wh_export_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // counter_universal is a UInt32. Its invariant ToString gives plain digits with no
            // group separators; for example, 4000000000 becomes '4000000000'.
            builder.Append("'" + counter_universal.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_wh_import_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_wh_export_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_varh_import_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_varh_export_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_varh_import_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // The last value ends with a closing quote but no comma, matching the header, which
            // also has no trailing comma. Adding a column after this one means adding the comma
            // here and giving the new last line the comma-free ending.
            builder.Append("'" + energy_varh_export_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "'");
        }
    }
}
