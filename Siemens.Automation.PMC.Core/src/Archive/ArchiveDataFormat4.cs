/*
 * Turns one record of named measurement channels into a flat row of 126 values and writes that row
 * as text. ObjectId, Archive and TimestampInS are set from outside, because Fill never touches
 * them. Fill is called through IArchiveData and walks the record's channels. It copies each
 * channel whose path it recognises into the property of matching name. FillColumnNames and
 * FillColumnValues then append the header and the quoted value row to a caller's StringBuilder in
 * one fixed order, so the two lists must stay aligned property for property. The properties are
 * the only state, and it persists across calls.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Siemens.Automation.PMC.Core.Archive
{
    /// <summary>
    /// Affects only how a debugger window labels an instance. The three bracketed members are
    /// joined by commas, so an instance with Archive 2 and TimestampInS 3600 shows as its ObjectId
    /// text followed by ,2,3600. No measurement property appears in that label, so checking a
    /// reading means expanding the instance.
    /// </summary>
    [DebuggerDisplay(@"{ObjectId},{Archive},{TimestampInS}")]
    public class ArchiveDataFormat4: IArchiveData
    {
        /// <summary>
        /// Fill never assigns this, so it must be set on the instance before FillColumnValues runs,
        /// or the row carries ObjectId's default. It is the first column in both the header and the
        /// value row, written inside single quotes through its own string conversion.
        /// </summary>
        public ObjectId ObjectId { get; set; }
        /// <summary>
        /// Set from outside like ObjectId and written as the second column. As a byte it ranges
        /// from 0 to 255 and appears as plain digits, so Archive 7 becomes '7' in the value row.
        /// </summary>
        public byte Archive { get; set; }
        /// <summary>
        /// Third column in both lists. Fill leaves it untouched, so the caller decides what count
        /// it holds. A value of 3600 is written as '3600' through string interpolation, not through
        /// the invariant culture used for the readings.
        /// </summary>
        public long TimestampInS { get; set; }
        /// <summary>
        /// The float properties from here through the frequency group come from channels whose path
        /// contains Aggregation1 or Aggregation2. Each name is the channel path lowercased, with
        /// slashes turned into underscores and the aggregation number dropped. So
        /// V_LN/Aggregation1/Value/L1N and V_LN/Aggregation2/Value/L1N both land here. Until Fill
        /// meets a matching channel, a property keeps the C# default 0, not NaN.
        /// </summary>
        public float v_ln_aggregation_value_l1n { get; set; }
        public float v_ln_aggregation_value_l2n { get; set; }
        public float v_ln_aggregation_value_l3n { get; set; }
        public float v_ln_aggregation_value_avg { get; set; }
        /// <summary>
        /// The Value, Greatest and Lowest variants of a channel are separate properties with
        /// separate cases in Fill. Nothing in this class checks that a greatest reading is at least
        /// the value or lowest reading, so all three are stored exactly as delivered.
        /// </summary>
        public float v_ln_aggregation_greatest_l1n { get; set; }
        public float v_ln_aggregation_greatest_l2n { get; set; }
        public float v_ln_aggregation_greatest_l3n { get; set; }
        public float v_ln_aggregation_greatest_avg { get; set; }
        public float v_ln_aggregation_lowest_l1n { get; set; }
        public float v_ln_aggregation_lowest_l2n { get; set; }
        public float v_ln_aggregation_lowest_l3n { get; set; }
        public float v_ln_aggregation_lowest_avg { get; set; }
        /// <summary>
        /// V_LL properties end in pairs such as l1l2, not the l1n endings of the V_LN group. The
        /// suffix copies the last path segment of the channel, so L3L1 maps to l3l1, not l1l3.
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
        public float i_aggregation_value_in { get; set; }
        public float i_aggregation_greatest_l1 { get; set; }
        public float i_aggregation_greatest_l2 { get; set; }
        public float i_aggregation_greatest_l3 { get; set; }
        public float i_aggregation_greatest_avg { get; set; }
        public float i_aggregation_greatest_in { get; set; }
        public float i_aggregation_lowest_l1 { get; set; }
        public float i_aggregation_lowest_l2 { get; set; }
        public float i_aggregation_lowest_l3 { get; set; }
        public float i_aggregation_lowest_avg { get; set; }
        public float i_aggregation_lowest_in { get; set; }
        /// <summary>
        /// The four Power groups (W, var/Qn, VA and Factor) end in sum instead of avg, matching the
        /// Sum segment in their channel paths. Each group has twelve properties, forty-eight in
        /// all, and the four groups appear in the same order in Fill, the header and the value row.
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
        /// The path Power/var/Qn has three segments before the aggregation part, so the property
        /// name carries power_var_qn. A channel under Power/var without Qn has no case in Fill and
        /// is skipped.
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
        /// The Power/VA properties repeat the layout of the W group: Value, Greatest and Lowest,
        /// each with l1 to l3 and sum.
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
        /// The Power/Factor properties are plain floats like the other power groups. Nothing here
        /// limits their range; whatever GetFloatValue yields is stored.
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
        /// These six properties end in an underscore because their channel names end in #, which
        /// becomes an underscore like each slash. Their plain variant has no Value segment in its
        /// channel path, so the name has no _value_ part. The greatest and lowest names put the
        /// variant before v_amplbal_ or i_amplbal_.
        /// </summary>
        public float threephasesystem_aggregation_v_amplbal_ { get; set; }
        public float threephasesystem_aggregation_i_amplbal_ { get; set; }
        public float threephasesystem_aggregation_greatest_v_amplbal_ { get; set; }
        public float threephasesystem_aggregation_greatest_i_amplbal_ { get; set; }
        public float threephasesystem_aggregation_lowest_v_amplbal_ { get; set; }
        public float threephasesystem_aggregation_lowest_i_amplbal_ { get; set; }
        /// <summary>
        /// The THD/I and THD/V_LN groups have three entries per variant, with no avg, sum or in
        /// member, so each group holds nine properties.
        /// </summary>
        public float thd_i_aggregation_value_l1 { get; set; }
        public float thd_i_aggregation_value_l2 { get; set; }
        public float thd_i_aggregation_value_l3 { get; set; }
        public float thd_i_aggregation_greatest_l1 { get; set; }
        public float thd_i_aggregation_greatest_l2 { get; set; }
        public float thd_i_aggregation_greatest_l3 { get; set; }
        public float thd_i_aggregation_lowest_l1 { get; set; }
        public float thd_i_aggregation_lowest_l2 { get; set; }
        public float thd_i_aggregation_lowest_l3 { get; set; }
        public float thd_v_ln_aggregation_value_l1n { get; set; }
        public float thd_v_ln_aggregation_value_l2n { get; set; }
        public float thd_v_ln_aggregation_value_l3n { get; set; }
        public float thd_v_ln_aggregation_greatest_l1n { get; set; }
        public float thd_v_ln_aggregation_greatest_l2n { get; set; }
        public float thd_v_ln_aggregation_greatest_l3n { get; set; }
        public float thd_v_ln_aggregation_lowest_l1n { get; set; }
        public float thd_v_ln_aggregation_lowest_l2n { get; set; }
        public float thd_v_ln_aggregation_lowest_l3n { get; set; }
        /// <summary>
        /// Frequency has one member per variant, ending in common. The lowest property keeps the
        /// value segment in its name because its channel path is
        /// Frequency/AggregationN/Value/Lowest/Common, a shape unlike the Lowest paths of the other
        /// groups.
        /// </summary>
        public float frequency_aggregation_value_common { get; set; }
        public float frequency_aggregation_greatest_common { get; set; }
        public float frequency_aggregation_value_lowest_common { get; set; }
        /// <summary>
        /// From here the energy sums are doubles, read with GetDoubleValue and a double.NaN
        /// fallback argument. Their channels have a single name each, with no Aggregation1 or
        /// Aggregation2 variant. A double keeps about 15 to 17 significant digits, so a total such
        /// as 123456789.125 is stored as is. Stored as a float it would round to 123456792.
        /// </summary>
        public double energy_wh_import_onpeaktariff_sum { get; set; }
        public double energy_wh_export_onpeaktariff_sum { get; set; }
        /// <summary>
        /// The only integer reading, placed between the Wh on-peak sums and the Wh off-peak sums.
        /// That position is repeated in Fill, in the header and in the value row. Moving it in one
        /// list but not the others shifts every later column by one.
        /// </summary>
        public UInt32 counter_universal { get; set; }
        /// <summary>
        /// The remaining energy sums follow in this order: Wh off-peak, then varh on-peak, then
        /// varh off-peak. Each import property is followed by its export partner everywhere the
        /// properties are listed.
        /// </summary>
        public double energy_wh_import_offpeaktariff_sum { get; set; }
        public double energy_wh_export_offpeaktariff_sum { get; set; }
        public double energy_varh_import_onpeaktariff_sum { get; set; }
        public double energy_varh_export_onpeaktariff_sum { get; set; }
        public double energy_varh_import_offpeaktariff_sum { get; set; }
        public double energy_varh_export_offpeaktariff_sum { get; set; }

        /// <summary>
        /// Explicit implementation of IArchiveData.Fill, so it can be called only through an
        /// IArchiveData reference, not on a variable typed ArchiveDataFormat4. It assigns
        /// properties one channel at a time and never resets any. On a reused instance, a property
        /// whose channel is absent this time keeps the reading from the previous call. ObjectId,
        /// Archive and TimestampInS stay as they are.
        /// </summary>
        void IArchiveData.Fill(ArchiveValues values)
        {
            // Channels drives the loop, and values.Values.Values supplies the reading for each
            // channel. A channel listed here but without a stored reading still reaches its case
            // and gets whatever the Get call returns for it. An empty Channels leaves every
            // property unchanged. A null values or a null Channels throws before any assignment.
            foreach(var pollable in values.Channels)
            {
                // The string switch compares names exactly and case-sensitively. A lowercase
                // v_ln/aggregation1/value/l1n, or a name with extra spaces, matches no case and
                // falls to default, and so does a null Name.
                switch (pollable.Name)
                {
                    // Both aggregation paths write the same property. If a record lists both
                    // Aggregation1 and Aggregation2 for one channel, the one met later in Channels
                    // wins. With Aggregation1 at 230.1 first and Aggregation2 at 229.8 after, the
                    // property ends as 229.8.
                    case "V_LN/Aggregation1/Value/L1N":
                    case "V_LN/Aggregation2/Value/L1N":
                        // GetFloatValue receives the channel and float.NaN as its fallback
                        // argument, and every float case here passes the same NaN. A fresh
                        // instance starts every float at 0. So on an instance filled only by Fill,
                        // a NaN in the row came out of a Get call, while a 0 can also mean that no
                        // matching channel was seen.
                        v_ln_aggregation_value_l1n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Value/L2N":
                    case "V_LN/Aggregation2/Value/L2N":
                        v_ln_aggregation_value_l2n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Value/L3N":
                    case "V_LN/Aggregation2/Value/L3N":
                        v_ln_aggregation_value_l3n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Value/AVG":
                    case "V_LN/Aggregation2/Value/AVG":
                        v_ln_aggregation_value_avg = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    // The Greatest cases mirror the Value cases one for one. Adding a channel
                    // needs four things: a case pair here, a property, a header name and a value
                    // line. Without the case pair, the reading reaches default and is skipped.
                    case "V_LN/Aggregation1/Greatest/L1N":
                    case "V_LN/Aggregation2/Greatest/L1N":
                        v_ln_aggregation_greatest_l1n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Greatest/L2N":
                    case "V_LN/Aggregation2/Greatest/L2N":
                        v_ln_aggregation_greatest_l2n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Greatest/L3N":
                    case "V_LN/Aggregation2/Greatest/L3N":
                        v_ln_aggregation_greatest_l3n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Greatest/AVG":
                    case "V_LN/Aggregation2/Greatest/AVG":
                        v_ln_aggregation_greatest_avg = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Lowest/L1N":
                    case "V_LN/Aggregation2/Lowest/L1N":
                        v_ln_aggregation_lowest_l1n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Lowest/L2N":
                    case "V_LN/Aggregation2/Lowest/L2N":
                        v_ln_aggregation_lowest_l2n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Lowest/L3N":
                    case "V_LN/Aggregation2/Lowest/L3N":
                        v_ln_aggregation_lowest_l3n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Lowest/AVG":
                    case "V_LN/Aggregation2/Lowest/AVG":
                        v_ln_aggregation_lowest_avg = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    // The V_LL cases use the same pairing of Aggregation1 and Aggregation2 into
                    // one property. Their last segment is a pair such as L1L2, copied into the
                    // property suffix.
                    case "V_LL/Aggregation1/Value/L1L2":
                    case "V_LL/Aggregation2/Value/L1L2":
                        v_ll_aggregation_value_l1l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Value/L2L3":
                    case "V_LL/Aggregation2/Value/L2L3":
                        v_ll_aggregation_value_l2l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Value/L3L1":
                    case "V_LL/Aggregation2/Value/L3L1":
                        v_ll_aggregation_value_l3l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Value/AVG":
                    case "V_LL/Aggregation2/Value/AVG":
                        v_ll_aggregation_value_avg = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Greatest/L1L2":
                    case "V_LL/Aggregation2/Greatest/L1L2":
                        v_ll_aggregation_greatest_l1l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Greatest/L2L3":
                    case "V_LL/Aggregation2/Greatest/L2L3":
                        v_ll_aggregation_greatest_l2l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Greatest/L3L1":
                    case "V_LL/Aggregation2/Greatest/L3L1":
                        v_ll_aggregation_greatest_l3l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Greatest/AVG":
                    case "V_LL/Aggregation2/Greatest/AVG":
                        v_ll_aggregation_greatest_avg = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Lowest/L1L2":
                    case "V_LL/Aggregation2/Lowest/L1L2":
                        v_ll_aggregation_lowest_l1l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Lowest/L2L3":
                    case "V_LL/Aggregation2/Lowest/L2L3":
                        v_ll_aggregation_lowest_l2l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Lowest/L3L1":
                    case "V_LL/Aggregation2/Lowest/L3L1":
                        v_ll_aggregation_lowest_l3l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Lowest/AVG":
                    case "V_LL/Aggregation2/Lowest/AVG":
                        v_ll_aggregation_lowest_avg = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Value/L1":
                    case "I/Aggregation2/Value/L1":
                        i_aggregation_value_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Value/L2":
                    case "I/Aggregation2/Value/L2":
                        i_aggregation_value_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Value/L3":
                    case "I/Aggregation2/Value/L3":
                        i_aggregation_value_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Value/AVG":
                    case "I/Aggregation2/Value/AVG":
                        i_aggregation_value_avg = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Value/IN":
                    case "I/Aggregation2/Value/IN":
                        i_aggregation_value_in = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/L1":
                    case "I/Aggregation2/Greatest/L1":
                        i_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/L2":
                    case "I/Aggregation2/Greatest/L2":
                        i_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/L3":
                    case "I/Aggregation2/Greatest/L3":
                        i_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/AVG":
                    case "I/Aggregation2/Greatest/AVG":
                        i_aggregation_greatest_avg = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/IN":
                    case "I/Aggregation2/Greatest/IN":
                        i_aggregation_greatest_in = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/L1":
                    case "I/Aggregation2/Lowest/L1":
                        i_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/L2":
                    case "I/Aggregation2/Lowest/L2":
                        i_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/L3":
                    case "I/Aggregation2/Lowest/L3":
                        i_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/AVG":
                    case "I/Aggregation2/Lowest/AVG":
                        i_aggregation_lowest_avg = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/IN":
                    case "I/Aggregation2/Lowest/IN":
                        i_aggregation_lowest_in = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    // Power/W paths end in Sum for the total. A Power channel ending in AVG
                    // matches none of these cases and reaches default.
                    case "Power/W/Aggregation1/Value/L1":
                    case "Power/W/Aggregation2/Value/L1":
                        power_w_aggregation_value_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Value/L2":
                    case "Power/W/Aggregation2/Value/L2":
                        power_w_aggregation_value_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Value/L3":
                    case "Power/W/Aggregation2/Value/L3":
                        power_w_aggregation_value_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Value/Sum":
                    case "Power/W/Aggregation2/Value/Sum":
                        power_w_aggregation_value_sum = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Greatest/L1":
                    case "Power/W/Aggregation2/Greatest/L1":
                        power_w_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Greatest/L2":
                    case "Power/W/Aggregation2/Greatest/L2":
                        power_w_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Greatest/L3":
                    case "Power/W/Aggregation2/Greatest/L3":
                        power_w_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Greatest/Sum":
                    case "Power/W/Aggregation2/Greatest/Sum":
                        power_w_aggregation_greatest_sum = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Lowest/L1":
                    case "Power/W/Aggregation2/Lowest/L1":
                        power_w_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Lowest/L2":
                    case "Power/W/Aggregation2/Lowest/L2":
                        power_w_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Lowest/L3":
                    case "Power/W/Aggregation2/Lowest/L3":
                        power_w_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/W/Aggregation1/Lowest/Sum":
                    case "Power/W/Aggregation2/Lowest/Sum":
                        power_w_aggregation_lowest_sum = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    // The var/Qn paths have an extra segment, so both the Aggregation1 and the
                    // Aggregation2 spelling must include Qn to reach these properties.
                    case "Power/var/Qn/Aggregation1/Value/L1":
                    case "Power/var/Qn/Aggregation2/Value/L1":
                        power_var_qn_aggregation_value_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Value/L2":
                    case "Power/var/Qn/Aggregation2/Value/L2":
                        power_var_qn_aggregation_value_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Value/L3":
                    case "Power/var/Qn/Aggregation2/Value/L3":
                        power_var_qn_aggregation_value_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Value/Sum":
                    case "Power/var/Qn/Aggregation2/Value/Sum":
                        power_var_qn_aggregation_value_sum = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Greatest/L1":
                    case "Power/var/Qn/Aggregation2/Greatest/L1":
                        power_var_qn_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Greatest/L2":
                    case "Power/var/Qn/Aggregation2/Greatest/L2":
                        power_var_qn_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Greatest/L3":
                    case "Power/var/Qn/Aggregation2/Greatest/L3":
                        power_var_qn_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Greatest/Sum":
                    case "Power/var/Qn/Aggregation2/Greatest/Sum":
                        power_var_qn_aggregation_greatest_sum = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Lowest/L1":
                    case "Power/var/Qn/Aggregation2/Lowest/L1":
                        power_var_qn_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Lowest/L2":
                    case "Power/var/Qn/Aggregation2/Lowest/L2":
                        power_var_qn_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Lowest/L3":
                    case "Power/var/Qn/Aggregation2/Lowest/L3":
                        power_var_qn_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/var/Qn/Aggregation1/Lowest/Sum":
                    case "Power/var/Qn/Aggregation2/Lowest/Sum":
                        power_var_qn_aggregation_lowest_sum = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    // The Power/VA cases copy the W layout: four Value pairs, four Greatest pairs
                    // and four Lowest pairs, each ending in L1, L2, L3 or Sum.
                    case "Power/VA/Aggregation1/Value/L1":
                    case "Power/VA/Aggregation2/Value/L1":
                        power_va_aggregation_value_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Value/L2":
                    case "Power/VA/Aggregation2/Value/L2":
                        power_va_aggregation_value_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Value/L3":
                    case "Power/VA/Aggregation2/Value/L3":
                        power_va_aggregation_value_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Value/Sum":
                    case "Power/VA/Aggregation2/Value/Sum":
                        power_va_aggregation_value_sum = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Greatest/L1":
                    case "Power/VA/Aggregation2/Greatest/L1":
                        power_va_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Greatest/L2":
                    case "Power/VA/Aggregation2/Greatest/L2":
                        power_va_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Greatest/L3":
                    case "Power/VA/Aggregation2/Greatest/L3":
                        power_va_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Greatest/Sum":
                    case "Power/VA/Aggregation2/Greatest/Sum":
                        power_va_aggregation_greatest_sum = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Lowest/L1":
                    case "Power/VA/Aggregation2/Lowest/L1":
                        power_va_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Lowest/L2":
                    case "Power/VA/Aggregation2/Lowest/L2":
                        power_va_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Lowest/L3":
                    case "Power/VA/Aggregation2/Lowest/L3":
                        power_va_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/VA/Aggregation1/Lowest/Sum":
                    case "Power/VA/Aggregation2/Lowest/Sum":
                        power_va_aggregation_lowest_sum = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    // The Power/Factor cases are read as floats with the same NaN fallback
                    // argument. Each of the twelve Power/Factor properties has exactly one case
                    // pair here.
                    case "Power/Factor/Aggregation1/Value/L1":
                    case "Power/Factor/Aggregation2/Value/L1":
                        power_factor_aggregation_value_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Value/L2":
                    case "Power/Factor/Aggregation2/Value/L2":
                        power_factor_aggregation_value_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Value/L3":
                    case "Power/Factor/Aggregation2/Value/L3":
                        power_factor_aggregation_value_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Value/Sum":
                    case "Power/Factor/Aggregation2/Value/Sum":
                        power_factor_aggregation_value_sum = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Greatest/L1":
                    case "Power/Factor/Aggregation2/Greatest/L1":
                        power_factor_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Greatest/L2":
                    case "Power/Factor/Aggregation2/Greatest/L2":
                        power_factor_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Greatest/L3":
                    case "Power/Factor/Aggregation2/Greatest/L3":
                        power_factor_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Greatest/Sum":
                    case "Power/Factor/Aggregation2/Greatest/Sum":
                        power_factor_aggregation_greatest_sum = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Lowest/L1":
                    case "Power/Factor/Aggregation2/Lowest/L1":
                        power_factor_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Lowest/L2":
                    case "Power/Factor/Aggregation2/Lowest/L2":
                        power_factor_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Lowest/L3":
                    case "Power/Factor/Aggregation2/Lowest/L3":
                        power_factor_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Power/Factor/Aggregation1/Lowest/Sum":
                    case "Power/Factor/Aggregation2/Lowest/Sum":
                        power_factor_aggregation_lowest_sum = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    // ThreePhaseSystem paths differ in shape. The plain variant puts V_AmplBal#
                    // straight after the aggregation segment, with no Value segment. Every name
                    // includes the trailing #, so a channel spelled without it falls to default.
                    case "ThreePhaseSystem/Aggregation1/V_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/V_AmplBal#":
                        threephasesystem_aggregation_v_amplbal_ = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/I_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/I_AmplBal#":
                        threephasesystem_aggregation_i_amplbal_ = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Greatest/V_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Greatest/V_AmplBal#":
                        threephasesystem_aggregation_greatest_v_amplbal_ = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Greatest/I_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Greatest/I_AmplBal#":
                        threephasesystem_aggregation_greatest_i_amplbal_ = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Lowest/V_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Lowest/V_AmplBal#":
                        threephasesystem_aggregation_lowest_v_amplbal_ = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Lowest/I_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Lowest/I_AmplBal#":
                        threephasesystem_aggregation_lowest_i_amplbal_ = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    // THD/I covers L1 to L3 only. A THD/I channel ending in AVG or IN has no case
                    // and is skipped.
                    case "THD/I/Aggregation1/Value/L1":
                    case "THD/I/Aggregation2/Value/L1":
                        thd_i_aggregation_value_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Value/L2":
                    case "THD/I/Aggregation2/Value/L2":
                        thd_i_aggregation_value_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Value/L3":
                    case "THD/I/Aggregation2/Value/L3":
                        thd_i_aggregation_value_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Greatest/L1":
                    case "THD/I/Aggregation2/Greatest/L1":
                        thd_i_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Greatest/L2":
                    case "THD/I/Aggregation2/Greatest/L2":
                        thd_i_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Greatest/L3":
                    case "THD/I/Aggregation2/Greatest/L3":
                        thd_i_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Lowest/L1":
                    case "THD/I/Aggregation2/Lowest/L1":
                        thd_i_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Lowest/L2":
                    case "THD/I/Aggregation2/Lowest/L2":
                        thd_i_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Lowest/L3":
                    case "THD/I/Aggregation2/Lowest/L3":
                        thd_i_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    // The THD/V_LN cases end in L1N to L3N, the same endings as the plain V_LN
                    // group. The THD prefix keeps them apart, because the switch matches whole
                    // names.
                    case "THD/V_LN/Aggregation1/Value/L1N":
                    case "THD/V_LN/Aggregation2/Value/L1N":
                        thd_v_ln_aggregation_value_l1n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Value/L2N":
                    case "THD/V_LN/Aggregation2/Value/L2N":
                        thd_v_ln_aggregation_value_l2n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Value/L3N":
                    case "THD/V_LN/Aggregation2/Value/L3N":
                        thd_v_ln_aggregation_value_l3n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Greatest/L1N":
                    case "THD/V_LN/Aggregation2/Greatest/L1N":
                        thd_v_ln_aggregation_greatest_l1n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Greatest/L2N":
                    case "THD/V_LN/Aggregation2/Greatest/L2N":
                        thd_v_ln_aggregation_greatest_l2n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Greatest/L3N":
                    case "THD/V_LN/Aggregation2/Greatest/L3N":
                        thd_v_ln_aggregation_greatest_l3n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Lowest/L1N":
                    case "THD/V_LN/Aggregation2/Lowest/L1N":
                        thd_v_ln_aggregation_lowest_l1n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Lowest/L2N":
                    case "THD/V_LN/Aggregation2/Lowest/L2N":
                        thd_v_ln_aggregation_lowest_l2n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Lowest/L3N":
                    case "THD/V_LN/Aggregation2/Lowest/L3N":
                        thd_v_ln_aggregation_lowest_l3n = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    // Frequency paths end in Common, so each variant feeds exactly one property
                    // instead of one per line segment.
                    case "Frequency/Aggregation1/Value/Common":
                    case "Frequency/Aggregation2/Value/Common":
                        frequency_aggregation_value_common = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    case "Frequency/Aggregation1/Greatest/Common":
                    case "Frequency/Aggregation2/Greatest/Common":
                        frequency_aggregation_greatest_common = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    // This case matches only the path carrying both Value and Lowest. A channel
                    // named Frequency/Aggregation1/Lowest/Common, shaped like the other groups'
                    // lowest paths, matches no case. frequency_aggregation_value_lowest_common
                    // then keeps its previous value.
                    case "Frequency/Aggregation1/Value/Lowest/Common":
                    case "Frequency/Aggregation2/Value/Lowest/Common":
                        frequency_aggregation_value_lowest_common = values.Values.Values.GetFloatValue(pollable, float.NaN);
                        break;
                    // The energy cases have one name each and call GetDoubleValue with double.NaN,
                    // so the full double reading is kept instead of being narrowed to float.
                    case "Energy/Wh/Import/OnPeakTariff/Sum":
                        energy_wh_import_onpeaktariff_sum = values.Values.Values.GetDoubleValue(pollable, double.NaN);
                        break;
                    case "Energy/Wh/Export/OnPeakTariff/Sum":
                        energy_wh_export_onpeaktariff_sum = values.Values.Values.GetDoubleValue(pollable, double.NaN);
                        break;
                    // Counter/Universal is read with GetUIntValue and 0 as its fallback argument.
                    // Unlike the NaN used elsewhere, that fallback cannot be told apart from a
                    // real count of 0 once the row is written.
                    case "Counter/Universal":
                        counter_universal = values.Values.Values.GetUIntValue(pollable, 0);
                        break;
                    case "Energy/Wh/Import/OffPeakTariff/Sum":
                        energy_wh_import_offpeaktariff_sum = values.Values.Values.GetDoubleValue(pollable, double.NaN);
                        break;
                    case "Energy/Wh/Export/OffPeakTariff/Sum":
                        energy_wh_export_offpeaktariff_sum = values.Values.Values.GetDoubleValue(pollable, double.NaN);
                        break;
                    case "Energy/varh/Import/OnPeakTariff/Sum":
                        energy_varh_import_onpeaktariff_sum = values.Values.Values.GetDoubleValue(pollable, double.NaN);
                        break;
                    case "Energy/varh/Export/OnPeakTariff/Sum":
                        energy_varh_export_onpeaktariff_sum = values.Values.Values.GetDoubleValue(pollable, double.NaN);
                        break;
                    case "Energy/varh/Import/OffPeakTariff/Sum":
                        energy_varh_import_offpeaktariff_sum = values.Values.Values.GetDoubleValue(pollable, double.NaN);
                        break;
                    case "Energy/varh/Export/OffPeakTariff/Sum":
                        energy_varh_export_offpeaktariff_sum = values.Values.Values.GetDoubleValue(pollable, double.NaN);
                        break;
                    // Any channel name not listed above is skipped without error. The loop
                    // tolerates extra channels but gives no sign when an expected one never
                    // arrived.
                    default:
                        break;
                }
            }

        }

        /// <summary>
        /// Appends only the header text, with no leading or trailing comma and no line break, so
        /// the caller adds any separator between header and rows. The names equal the property
        /// names in declaration order, 126 columns in all.
        /// </summary>
        void IArchiveData.FillColumnNames(StringBuilder builder)
        {
            // This order must match FillColumnValues entry for entry. For example,
            // energy_wh_export_onpeaktariff_sum is column 119 and counter_universal is column 120,
            // and the value row writes those two readings at the same positions.
            builder.Append("ObjectId,Archive,TimestampInS,v_ln_aggregation_value_l1n,v_ln_aggregation_value_l2n,v_ln_aggregation_value_l3n,v_ln_aggregation_value_avg,v_ln_aggregation_greatest_l1n,v_ln_aggregation_greatest_l2n,v_ln_aggregation_greatest_l3n,v_ln_aggregation_greatest_avg,v_ln_aggregation_lowest_l1n,v_ln_aggregation_lowest_l2n,v_ln_aggregation_lowest_l3n,v_ln_aggregation_lowest_avg,v_ll_aggregation_value_l1l2,v_ll_aggregation_value_l2l3,v_ll_aggregation_value_l3l1,v_ll_aggregation_value_avg,v_ll_aggregation_greatest_l1l2,v_ll_aggregation_greatest_l2l3,v_ll_aggregation_greatest_l3l1,v_ll_aggregation_greatest_avg,v_ll_aggregation_lowest_l1l2,v_ll_aggregation_lowest_l2l3,v_ll_aggregation_lowest_l3l1,v_ll_aggregation_lowest_avg,i_aggregation_value_l1,i_aggregation_value_l2,i_aggregation_value_l3,i_aggregation_value_avg,i_aggregation_value_in,i_aggregation_greatest_l1,i_aggregation_greatest_l2,i_aggregation_greatest_l3,i_aggregation_greatest_avg,i_aggregation_greatest_in,i_aggregation_lowest_l1,i_aggregation_lowest_l2,i_aggregation_lowest_l3,i_aggregation_lowest_avg,i_aggregation_lowest_in,power_w_aggregation_value_l1,power_w_aggregation_value_l2,power_w_aggregation_value_l3,power_w_aggregation_value_sum,power_w_aggregation_greatest_l1,power_w_aggregation_greatest_l2,power_w_aggregation_greatest_l3,power_w_aggregation_greatest_sum,power_w_aggregation_lowest_l1,power_w_aggregation_lowest_l2,power_w_aggregation_lowest_l3,power_w_aggregation_lowest_sum,power_var_qn_aggregation_value_l1,power_var_qn_aggregation_value_l2,power_var_qn_aggregation_value_l3,power_var_qn_aggregation_value_sum,power_var_qn_aggregation_greatest_l1,power_var_qn_aggregation_greatest_l2,power_var_qn_aggregation_greatest_l3,power_var_qn_aggregation_greatest_sum,power_var_qn_aggregation_lowest_l1,power_var_qn_aggregation_lowest_l2,power_var_qn_aggregation_lowest_l3,power_var_qn_aggregation_lowest_sum,power_va_aggregation_value_l1,power_va_aggregation_value_l2,power_va_aggregation_value_l3,power_va_aggregation_value_sum,power_va_aggregation_greatest_l1,power_va_aggregation_greatest_l2,power_va_aggregation_greatest_l3,power_va_aggregation_greatest_sum,power_va_aggregation_lowest_l1,power_va_aggregation_lowest_l2,power_va_aggregation_lowest_l3,power_va_aggregation_lowest_sum,power_factor_aggregation_value_l1,power_factor_aggregation_value_l2,power_factor_aggregation_value_l3,power_factor_aggregation_value_sum,power_factor_aggregation_greatest_l1,power_factor_aggregation_greatest_l2,power_factor_aggregation_greatest_l3,power_factor_aggregation_greatest_sum,power_factor_aggregation_lowest_l1,power_factor_aggregation_lowest_l2,power_factor_aggregation_lowest_l3,power_factor_aggregation_lowest_sum,threephasesystem_aggregation_v_amplbal_,threephasesystem_aggregation_i_amplbal_,threephasesystem_aggregation_greatest_v_amplbal_,threephasesystem_aggregation_greatest_i_amplbal_,threephasesystem_aggregation_lowest_v_amplbal_,threephasesystem_aggregation_lowest_i_amplbal_,thd_i_aggregation_value_l1,thd_i_aggregation_value_l2,thd_i_aggregation_value_l3,thd_i_aggregation_greatest_l1,thd_i_aggregation_greatest_l2,thd_i_aggregation_greatest_l3,thd_i_aggregation_lowest_l1,thd_i_aggregation_lowest_l2,thd_i_aggregation_lowest_l3,thd_v_ln_aggregation_value_l1n,thd_v_ln_aggregation_value_l2n,thd_v_ln_aggregation_value_l3n,thd_v_ln_aggregation_greatest_l1n,thd_v_ln_aggregation_greatest_l2n,thd_v_ln_aggregation_greatest_l3n,thd_v_ln_aggregation_lowest_l1n,thd_v_ln_aggregation_lowest_l2n,thd_v_ln_aggregation_lowest_l3n,frequency_aggregation_value_common,frequency_aggregation_greatest_common,frequency_aggregation_value_lowest_common,energy_wh_import_onpeaktariff_sum,energy_wh_export_onpeaktariff_sum,counter_universal,energy_wh_import_offpeaktariff_sum,energy_wh_export_offpeaktariff_sum,energy_varh_import_onpeaktariff_sum,energy_varh_export_onpeaktariff_sum,energy_varh_import_offpeaktariff_sum,energy_varh_export_offpeaktariff_sum");
        }
        /// <summary>
        /// Appends one row of 126 values, each in single quotes and separated by commas, with no
        /// comma after the last value and no line break. Every reading is formatted with the
        /// invariant culture, so the decimal separator is always a point. 230.5 is written as
        /// '230.5' even when the thread culture would give 230,5 and put an extra comma inside the
        /// field.
        /// </summary>
        void IArchiveData.FillColumnValues(StringBuilder builder)
        {
            // The first three values use string interpolation, so they take their text from each
            // value's own formatting under the current culture. For Archive 2 and TimestampInS
            // 3600 the result is '2','3600'. Every value append except the last ends in a comma,
            // so the next value can follow directly.
            builder.Append($"'{ObjectId}','{Archive}','{TimestampInS}',");
            // Each float is converted on its own. A NaN reading becomes the text NaN, so the cell
            // reads 'NaN', while a property that was never filled reads '0'.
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
            builder.Append("'" + v_ln_aggregation_lowest_avg.ToString(CultureInfo.InvariantCulture)+ "',");
            // The V_LL values follow in the same Value, Greatest, Lowest order as their properties
            // and header names.
            builder.Append("'" + v_ll_aggregation_value_l1l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_value_l2l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_value_l3l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_value_avg.ToString(CultureInfo.InvariantCulture) +  "',");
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
            builder.Append("'" + i_aggregation_value_in.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_avg.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_in.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_avg.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_in.ToString(CultureInfo.InvariantCulture) + "',");
            // The four Power groups write forty-eight cells, in the order W, var/Qn, VA, Factor,
            // matching the header.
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
            // The ThreePhaseSystem cells follow property order: plain V then I, greatest V then I,
            // lowest V then I. They are not grouped by V and I.
            builder.Append("'" + threephasesystem_aggregation_v_amplbal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_i_amplbal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_greatest_v_amplbal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_greatest_i_amplbal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_lowest_v_amplbal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_lowest_i_amplbal_.ToString(CultureInfo.InvariantCulture) + "',");
            // The THD/I cells come before the THD/V_LN cells, nine each, in the same order as the
            // header.
            builder.Append("'" + thd_i_aggregation_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_value_l1n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_value_l2n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_value_l3n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_greatest_l1n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_greatest_l2n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_greatest_l3n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_lowest_l1n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_lowest_l2n.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_lowest_l3n.ToString(CultureInfo.InvariantCulture) + "',");
            // Three frequency cells: the plain value, the greatest, then the lowest value.
            builder.Append("'" + frequency_aggregation_value_common.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + frequency_aggregation_greatest_common.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + frequency_aggregation_value_lowest_common.ToString(CultureInfo.InvariantCulture) + "',");
            // The energy sums are doubles, so ToString keeps their extra digits. A sum of
            // 123456789.125 is written as '123456789.125', where a float would have rounded it.
            builder.Append("'" + energy_wh_import_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_wh_export_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // The counter sits between the Wh on-peak and Wh off-peak sums, matching column 120 in
            // the header. uint formatting has no decimal part, so 42 is written as '42'.
            builder.Append("'" + counter_universal.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_wh_import_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_wh_export_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_varh_import_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_varh_export_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_varh_import_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // The last cell closes its quote without a trailing comma, so the caller decides what
            // follows the row. A column added after this one needs a comma added here as well.
            builder.Append("'" + energy_varh_export_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "'");
        }
    }
}
