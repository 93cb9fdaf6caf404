/*
 * Holds one archive record as flat properties and moves it between two shapes. Fill copies
 * recognised channel values from an ArchiveValues input into the matching properties.
 * FillColumnNames and FillColumnValues write the record out as a comma-separated header and a
 * comma-separated row of single-quoted values, in the same column order, so each value lines up
 * with its name. Fill never sets ObjectId, Archive or TimestampInS, so callers assign those before
 * writing a row. Neither writer appends a line break, which leaves separating rows to the caller.
 */
using Siemens.Automation.PMC.Core.Com;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Siemens.Automation.PMC.Core.Archive
{
    /// <summary>
    /// The debugger shows an instance as its three identity values joined by commas. With Archive 3
    /// and TimestampInS 1000, the display reads as the ObjectId text followed by ',3,1000', so
    /// records can be told apart without expanding the long list of measurement properties.
    /// </summary>
    [DebuggerDisplay("{ObjectId},{Archive},{TimestampInS}")]
    public class ArchiveDataFormat3 : IArchiveData
    {
        /// <summary>
        /// Key of the record. Fill leaves it as it is. FillColumnValues puts it first in the row
        /// through string interpolation, so that column holds whatever text the type's own
        /// formatting produces, wrapped in single quotes.
        /// </summary>
        public Project.ObjectId ObjectId { get; set; }
        /// <summary>
        /// Second column of the row. As a Byte it can only hold 0 to 255 and is written as plain
        /// decimal digits. Like the other two identity properties it is set only by callers, never
        /// by Fill.
        /// </summary>
        public Byte Archive { get; set; }
        /// <summary>
        /// Third column of the row. It is formatted by interpolation under the current culture, not
        /// the invariant culture the measurement columns use. A non-negative value such as 1700
        /// prints as '1700' in any culture, while a negative value takes the current culture's
        /// negative sign.
        /// </summary>
        public Int64 TimestampInS { get; set; }

        /// <summary>
        /// A new instance starts every Single here at 0, not NaN. Fill assigns a property only when
        /// it meets that property's channel, so a 0 in the output can mean the channel never
        /// appeared. A channel that did appear was read with NaN as its fallback argument instead.
        /// </summary>
        public Single v_ln_aggregation_value_l1n { get; set; }
        public Single v_ln_aggregation_value_l2n { get; set; }
        public Single v_ln_aggregation_value_l3n { get; set; }
        /// <summary>
        /// AVG follows the three phase values within each of the Value, Greatest and Lowest kinds.
        /// The switch, the header and the row all keep this four-by-three layout for the block.
        /// </summary>
        public Single v_ln_aggregation_value_avg { get; set; }
        public Single v_ln_aggregation_greatest_l1n { get; set; }
        public Single v_ln_aggregation_greatest_l2n { get; set; }
        public Single v_ln_aggregation_greatest_l3n { get; set; }
        /// <summary>
        /// Greatest members sit between Value and Lowest in every block, and both writers emit them
        /// in that same middle position.
        /// </summary>
        public Single v_ln_aggregation_greatest_avg { get; set; }
        public Single v_ln_aggregation_lowest_l1n { get; set; }
        public Single v_ln_aggregation_lowest_l2n { get; set; }
        public Single v_ln_aggregation_lowest_l3n { get; set; }
        public Single v_ln_aggregation_lowest_avg { get; set; }

        /// <summary>
        /// Twelve properties mirroring the V_LN layout, but keyed by the pairs L1L2, L2L3 and L3L1
        /// plus AVG. The pairs keep this cyclic order in the property list, the case labels, the
        /// header and the row; changing it in only one place would put values under the wrong
        /// names.
        /// </summary>
        public Single v_ll_aggregation_value_l1l2 { get; set; }
        public Single v_ll_aggregation_value_l2l3 { get; set; }
        public Single v_ll_aggregation_value_l3l1 { get; set; }
        public Single v_ll_aggregation_value_avg { get; set; }
        public Single v_ll_aggregation_greatest_l1l2 { get; set; }
        public Single v_ll_aggregation_greatest_l2l3 { get; set; }
        public Single v_ll_aggregation_greatest_l3l1 { get; set; }
        public Single v_ll_aggregation_greatest_avg { get; set; }
        public Single v_ll_aggregation_lowest_l1l2 { get; set; }
        public Single v_ll_aggregation_lowest_l2l3 { get; set; }
        public Single v_ll_aggregation_lowest_l3l1 { get; set; }
        public Single v_ll_aggregation_lowest_avg { get; set; }

        /// <summary>
        /// The only block with five members per kind: IN follows L1, L2, L3 and AVG, giving fifteen
        /// properties in Value, Greatest, Lowest order. Each one matches a channel ending in the
        /// same segment, so 'I/Aggregation2/Lowest/IN' feeds i_aggregation_lowest_in.
        /// </summary>
        public Single i_aggregation_value_l1 { get; set; }
        public Single i_aggregation_value_l2 { get; set; }
        public Single i_aggregation_value_l3 { get; set; }
        public Single i_aggregation_value_avg { get; set; }
        /// <summary>
        /// The IN value is read from its own channel path, not computed from the three phase
        /// values.
        /// </summary>
        public Single i_aggregation_value_in { get; set; }
        public Single i_aggregation_greatest_l1 { get; set; }
        public Single i_aggregation_greatest_l2 { get; set; }
        public Single i_aggregation_greatest_l3 { get; set; }
        public Single i_aggregation_greatest_avg { get; set; }
        public Single i_aggregation_greatest_in { get; set; }
        public Single i_aggregation_lowest_l1 { get; set; }
        public Single i_aggregation_lowest_l2 { get; set; }
        public Single i_aggregation_lowest_l3 { get; set; }
        public Single i_aggregation_lowest_avg { get; set; }
        public Single i_aggregation_lowest_in { get; set; }

        /// <summary>
        /// The power blocks end each kind with Sum instead of AVG, matched to the channel segment
        /// 'Sum'. Property names are the channel paths lower-cased, with slashes turned into
        /// underscores and the aggregation number dropped, so 'Power/W/Aggregation1/Value/L1'
        /// becomes power_w_aggregation_value_l1.
        /// </summary>
        public Single power_w_aggregation_value_l1 { get; set; }
        public Single power_w_aggregation_value_l2 { get; set; }
        public Single power_w_aggregation_value_l3 { get; set; }
        /// <summary>
        /// Sum comes from its own channel, 'Power/W/Aggregation1/Value/Sum' or its Aggregation2
        /// twin. Nothing here adds L1 to L3, so a record can carry a Sum that differs from the
        /// total of the phase values.
        /// </summary>
        public Single power_w_aggregation_value_sum { get; set; }
        public Single power_w_aggregation_greatest_l1 { get; set; }
        public Single power_w_aggregation_greatest_l2 { get; set; }
        public Single power_w_aggregation_greatest_l3 { get; set; }
        public Single power_w_aggregation_greatest_sum { get; set; }
        public Single power_w_aggregation_lowest_l1 { get; set; }
        public Single power_w_aggregation_lowest_l2 { get; set; }
        public Single power_w_aggregation_lowest_l3 { get; set; }
        public Single power_w_aggregation_lowest_sum { get; set; }

        /// <summary>
        /// These channel paths carry an extra segment, 'Power/var/Qn/...', and the labels use a
        /// lower-case 'var'. The switch compares names exactly and case-sensitively, so a channel
        /// spelled 'Power/VAR/Qn/Aggregation1/Value/L1' would match nothing and leave these
        /// properties untouched.
        /// </summary>
        public Single power_var_qn_aggregation_value_l1 { get; set; }
        public Single power_var_qn_aggregation_value_l2 { get; set; }
        public Single power_var_qn_aggregation_value_l3 { get; set; }
        public Single power_var_qn_aggregation_value_sum { get; set; }
        public Single power_var_qn_aggregation_greatest_l1 { get; set; }
        public Single power_var_qn_aggregation_greatest_l2 { get; set; }
        public Single power_var_qn_aggregation_greatest_l3 { get; set; }
        public Single power_var_qn_aggregation_greatest_sum { get; set; }
        public Single power_var_qn_aggregation_lowest_l1 { get; set; }
        public Single power_var_qn_aggregation_lowest_l2 { get; set; }
        public Single power_var_qn_aggregation_lowest_l3 { get; set; }
        public Single power_var_qn_aggregation_lowest_sum { get; set; }

        /// <summary>
        /// Matched by paths starting 'Power/VA/'. The upper-case 'VA' and the lower-case 'var'
        /// above are different labels to the switch, so neither block ever receives the other's
        /// channels.
        /// </summary>
        public Single power_va_aggregation_value_l1 { get; set; }
        public Single power_va_aggregation_value_l2 { get; set; }
        public Single power_va_aggregation_value_l3 { get; set; }
        public Single power_va_aggregation_value_sum { get; set; }
        public Single power_va_aggregation_greatest_l1 { get; set; }
        public Single power_va_aggregation_greatest_l2 { get; set; }
        public Single power_va_aggregation_greatest_l3 { get; set; }
        public Single power_va_aggregation_greatest_sum { get; set; }
        public Single power_va_aggregation_lowest_l1 { get; set; }
        public Single power_va_aggregation_lowest_l2 { get; set; }
        public Single power_va_aggregation_lowest_l3 { get; set; }
        public Single power_va_aggregation_lowest_sum { get; set; }

        /// <summary>
        /// Same layout as the other power blocks (Value, Greatest and Lowest, each by L1, L2, L3
        /// and Sum), fed from channels whose second segment is 'Factor'.
        /// </summary>
        public Single power_factor_aggregation_value_l1 { get; set; }
        public Single power_factor_aggregation_value_l2 { get; set; }
        public Single power_factor_aggregation_value_l3 { get; set; }
        /// <summary>
        /// Like the other Sum members, this is read directly from its own channel rather than
        /// combined from the three phase values.
        /// </summary>
        public Single power_factor_aggregation_value_sum { get; set; }
        public Single power_factor_aggregation_greatest_l1 { get; set; }
        public Single power_factor_aggregation_greatest_l2 { get; set; }
        public Single power_factor_aggregation_greatest_l3 { get; set; }
        public Single power_factor_aggregation_greatest_sum { get; set; }
        public Single power_factor_aggregation_lowest_l1 { get; set; }
        public Single power_factor_aggregation_lowest_l2 { get; set; }
        public Single power_factor_aggregation_lowest_l3 { get; set; }
        public Single power_factor_aggregation_lowest_sum { get; set; }

        /// <summary>
        /// One member per kind, keyed by the final segment 'Common', so the block has just three
        /// properties instead of twelve.
        /// </summary>
        public Single frequency_aggregation_value_common { get; set; }
        public Single frequency_aggregation_greatest_common { get; set; }
        /// <summary>
        /// Fed by 'Frequency/Aggregation1/Value/Lowest/Common' and its Aggregation2 twin. That path
        /// keeps a 'Value' segment ahead of 'Lowest', unlike the 'Greatest' channel above, and the
        /// property name follows it. A channel named 'Frequency/Aggregation1/Lowest/Common' would
        /// not reach this property.
        /// </summary>
        public Single frequency_aggregation_value_lowest_common { get; set; }

        public Single threephasesystem_aggregation_v_amplbal_ { get; set; }
        public Single threephasesystem_aggregation_i_amplbal_ { get; set; }
        public Single threephasesystem_aggregation_greatest_v_amplbal_ { get; set; }
        public Single threephasesystem_aggregation_greatest_i_amplbal_ { get; set; }
        public Single threephasesystem_aggregation_lowest_v_amplbal_ { get; set; }
        public Single threephasesystem_aggregation_lowest_i_amplbal_ { get; set; }

        public Single thd_i_aggregation_value_l1 { get; set; }
        public Single thd_i_aggregation_value_l2 { get; set; }
        public Single thd_i_aggregation_value_l3 { get; set; }
        public Single thd_i_aggregation_greatest_l1 { get; set; }
        public Single thd_i_aggregation_greatest_l2 { get; set; }
        public Single thd_i_aggregation_greatest_l3 { get; set; }
        public Single thd_i_aggregation_lowest_l1 { get; set; }
        public Single thd_i_aggregation_lowest_l2 { get; set; }
        public Single thd_i_aggregation_lowest_l3 { get; set; }

        /// <summary>
        /// Nine properties keyed by L1N, L2N and L3N, again with no AVG member, fed from channel
        /// paths that start with 'THD/V_LN/'.
        /// </summary>
        public Single thd_v_ln_aggregation_value_l1n { get; set; }
        public Single thd_v_ln_aggregation_value_l2n { get; set; }
        public Single thd_v_ln_aggregation_value_l3n { get; set; }
        public Single thd_v_ln_aggregation_greatest_l1n { get; set; }
        public Single thd_v_ln_aggregation_greatest_l2n { get; set; }
        public Single thd_v_ln_aggregation_greatest_l3n { get; set; }
        public Single thd_v_ln_aggregation_lowest_l1n { get; set; }
        public Single thd_v_ln_aggregation_lowest_l2n { get; set; }
        public Single thd_v_ln_aggregation_lowest_l3n { get; set; }

        /// <summary>
        /// The energy totals are Double rather than Single. A Double holds every whole number up to
        /// 2^53 exactly, whereas a Single already rounds 16,777,217 to 16,777,216, so large totals
        /// keep their last digits. None of these channel paths has an aggregation segment, so each
        /// property has a single case label.
        /// </summary>
        public Double energy_wh_import_onpeaktariff_sum { get; set; }
        public Double energy_wh_export_onpeaktariff_sum { get; set; }
        /// <summary>
        /// Unsigned 32-bit, range 0 to 4,294,967,295. It sits between the Wh on-peak and off-peak
        /// totals and keeps that position in the header and the row. Its fallback in Fill is 0
        /// rather than NaN, so in the output a fallback result looks the same as a real count of 0.
        /// </summary>
        public UInt32 counter_universal { get; set; }
        /// <summary>
        /// Off-peak Wh totals follow the counter. Reordering these property declarations alone
        /// changes nothing in the output, because the header string and the row statements fix the
        /// column order themselves.
        /// </summary>
        public Double energy_wh_import_offpeaktariff_sum { get; set; }
        public Double energy_wh_export_offpeaktariff_sum { get; set; }
        /// <summary>
        /// The four varh totals come last, import before export and on-peak before off-peak, in the
        /// declarations, the switch, the header and the row alike.
        /// </summary>
        public Double energy_varh_import_onpeaktariff_sum { get; set; }
        public Double energy_varh_export_onpeaktariff_sum { get; set; }
        public Double energy_varh_import_offpeaktariff_sum { get; set; }
        /// <summary>
        /// Final property and last column. FillColumnValues writes this value without a trailing
        /// comma.
        /// </summary>
        public Double energy_varh_export_offpeaktariff_sum { get; set; }

        /// <summary>
        /// Visits each channel once. When a channel's Name equals a case label exactly, its value
        /// is read and stored in the matching property. Names matching no label are skipped without
        /// error, and properties whose channel is absent keep what they held, so two Fill calls on
        /// one instance merge their inputs rather than replacing the first. As an explicit
        /// interface member it is reachable only through an IArchiveData reference.
        /// </summary>
        void IArchiveData.Fill(ArchiveValues values)
        {
            // Channel order matters only when two channels feed the same property. If
            // 'I/Aggregation1/Value/L1' yields 5.0 and a later 'I/Aggregation2/Value/L1' yields
            // 6.0, i_aggregation_value_l1 ends as 6.0. An empty Channels leaves the instance
            // unchanged.
            foreach (var channel in values.Channels)
            {
                // A string switch compares ordinally and case-sensitively with no trimming, so '
                // I/Aggregation1/Value/L1' with a leading space matches nothing. A null Name
                // matches no label either, and because there is no default section, such a channel
                // is passed over.
                switch (channel.Name)
                {
                    // Each label pair differs only in the aggregation number and stores into one
                    // property, so the record does not keep which aggregation supplied a value.
                    case @"V_LN/Aggregation1/Value/L1N":
                    case @"V_LN/Aggregation2/Value/L1N":
                        // The channel object is passed to the lookup on values.Values.Values, with
                        // float.NaN as the fallback argument. Whatever the call returns is
                        // assigned unconditionally, so once a channel is seen, the property's
                        // earlier value is replaced, by NaN as well.
                        this.v_ln_aggregation_value_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LN/Aggregation1/Value/L2N":
                    case @"V_LN/Aggregation2/Value/L2N":
                        this.v_ln_aggregation_value_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LN/Aggregation1/Value/L3N":
                    case @"V_LN/Aggregation2/Value/L3N":
                        this.v_ln_aggregation_value_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LN/Aggregation1/Value/AVG":
                    case @"V_LN/Aggregation2/Value/AVG":
                        this.v_ln_aggregation_value_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The Greatest labels use the same phase endings as the Value labels above.
                    // Only the third segment decides whether a channel lands in a value, greatest
                    // or lowest property.
                    case @"V_LN/Aggregation1/Greatest/L1N":
                    case @"V_LN/Aggregation2/Greatest/L1N":
                        this.v_ln_aggregation_greatest_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LN/Aggregation1/Greatest/L2N":
                    case @"V_LN/Aggregation2/Greatest/L2N":
                        this.v_ln_aggregation_greatest_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LN/Aggregation1/Greatest/L3N":
                    case @"V_LN/Aggregation2/Greatest/L3N":
                        this.v_ln_aggregation_greatest_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LN/Aggregation1/Greatest/AVG":
                    case @"V_LN/Aggregation2/Greatest/AVG":
                        this.v_ln_aggregation_greatest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Lowest labels close the V_LN block. The next labels switch to the V_LL
                    // prefix, and no V_LN path reaches a V_LL property.
                    case @"V_LN/Aggregation1/Lowest/L1N":
                    case @"V_LN/Aggregation2/Lowest/L1N":
                        this.v_ln_aggregation_lowest_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LN/Aggregation1/Lowest/L2N":
                    case @"V_LN/Aggregation2/Lowest/L2N":
                        this.v_ln_aggregation_lowest_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LN/Aggregation1/Lowest/L3N":
                    case @"V_LN/Aggregation2/Lowest/L3N":
                        this.v_ln_aggregation_lowest_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LN/Aggregation1/Lowest/AVG":
                    case @"V_LN/Aggregation2/Lowest/AVG":
                        this.v_ln_aggregation_lowest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // V_LL labels start here. The phase pair is the final segment, so
                    // 'V_LL/Aggregation2/Greatest/L2L3' stores into
                    // v_ll_aggregation_greatest_l2l3.
                    case @"V_LL/Aggregation1/Value/L1L2":
                    case @"V_LL/Aggregation2/Value/L1L2":
                        this.v_ll_aggregation_value_l1l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LL/Aggregation1/Value/L2L3":
                    case @"V_LL/Aggregation2/Value/L2L3":
                        this.v_ll_aggregation_value_l2l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LL/Aggregation1/Value/L3L1":
                    case @"V_LL/Aggregation2/Value/L3L1":
                        this.v_ll_aggregation_value_l3l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // AVG for the V_LL block is read from its own channel like every other member;
                    // nothing averages the three pair values.
                    case @"V_LL/Aggregation1/Value/AVG":
                    case @"V_LL/Aggregation2/Value/AVG":
                        this.v_ll_aggregation_value_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LL/Aggregation1/Greatest/L1L2":
                    case @"V_LL/Aggregation2/Greatest/L1L2":
                        this.v_ll_aggregation_greatest_l1l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LL/Aggregation1/Greatest/L2L3":
                    case @"V_LL/Aggregation2/Greatest/L2L3":
                        this.v_ll_aggregation_greatest_l2l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LL/Aggregation1/Greatest/L3L1":
                    case @"V_LL/Aggregation2/Greatest/L3L1":
                        this.v_ll_aggregation_greatest_l3l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LL/Aggregation1/Greatest/AVG":
                    case @"V_LL/Aggregation2/Greatest/AVG":
                        this.v_ll_aggregation_greatest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LL/Aggregation1/Lowest/L1L2":
                    case @"V_LL/Aggregation2/Lowest/L1L2":
                        this.v_ll_aggregation_lowest_l1l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LL/Aggregation1/Lowest/L2L3":
                    case @"V_LL/Aggregation2/Lowest/L2L3":
                        this.v_ll_aggregation_lowest_l2l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LL/Aggregation1/Lowest/L3L1":
                    case @"V_LL/Aggregation2/Lowest/L3L1":
                        this.v_ll_aggregation_lowest_l3l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"V_LL/Aggregation1/Lowest/AVG":
                    case @"V_LL/Aggregation2/Lowest/AVG":
                        this.v_ll_aggregation_lowest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"I/Aggregation1/Value/L1":
                    case @"I/Aggregation2/Value/L1":
                        this.i_aggregation_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"I/Aggregation1/Value/L2":
                    case @"I/Aggregation2/Value/L2":
                        this.i_aggregation_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"I/Aggregation1/Value/L3":
                    case @"I/Aggregation2/Value/L3":
                        this.i_aggregation_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"I/Aggregation1/Value/AVG":
                    case @"I/Aggregation2/Value/AVG":
                        this.i_aggregation_value_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // IN has its own label pair per kind, reached only by paths ending in 'IN'.
                    case @"I/Aggregation1/Value/IN":
                    case @"I/Aggregation2/Value/IN":
                        this.i_aggregation_value_in = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"I/Aggregation1/Greatest/L1":
                    case @"I/Aggregation2/Greatest/L1":
                        this.i_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"I/Aggregation1/Greatest/L2":
                    case @"I/Aggregation2/Greatest/L2":
                        this.i_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"I/Aggregation1/Greatest/L3":
                    case @"I/Aggregation2/Greatest/L3":
                        this.i_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The AVG and IN labels of each kind come after the three phases, matching the
                    // property order, although the switch itself does not depend on label order.
                    case @"I/Aggregation1/Greatest/AVG":
                    case @"I/Aggregation2/Greatest/AVG":
                        this.i_aggregation_greatest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"I/Aggregation1/Greatest/IN":
                    case @"I/Aggregation2/Greatest/IN":
                        this.i_aggregation_greatest_in = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"I/Aggregation1/Lowest/L1":
                    case @"I/Aggregation2/Lowest/L1":
                        this.i_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"I/Aggregation1/Lowest/L2":
                    case @"I/Aggregation2/Lowest/L2":
                        this.i_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"I/Aggregation1/Lowest/L3":
                    case @"I/Aggregation2/Lowest/L3":
                        this.i_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"I/Aggregation1/Lowest/AVG":
                    case @"I/Aggregation2/Lowest/AVG":
                        this.i_aggregation_lowest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"I/Aggregation1/Lowest/IN":
                    case @"I/Aggregation2/Lowest/IN":
                        this.i_aggregation_lowest_in = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/W/Aggregation1/Value/L1":
                    case @"Power/W/Aggregation2/Value/L1":
                        this.power_w_aggregation_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/W/Aggregation1/Value/L2":
                    case @"Power/W/Aggregation2/Value/L2":
                        this.power_w_aggregation_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/W/Aggregation1/Value/L3":
                    case @"Power/W/Aggregation2/Value/L3":
                        this.power_w_aggregation_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/W/Aggregation1/Value/Sum":
                    case @"Power/W/Aggregation2/Value/Sum":
                        this.power_w_aggregation_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/W/Aggregation1/Greatest/L1":
                    case @"Power/W/Aggregation2/Greatest/L1":
                        this.power_w_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/W/Aggregation1/Greatest/L2":
                    case @"Power/W/Aggregation2/Greatest/L2":
                        this.power_w_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/W/Aggregation1/Greatest/L3":
                    case @"Power/W/Aggregation2/Greatest/L3":
                        this.power_w_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Greatest/Sum, like every Sum label, stores a value taken straight from the
                    // channel.
                    case @"Power/W/Aggregation1/Greatest/Sum":
                    case @"Power/W/Aggregation2/Greatest/Sum":
                        this.power_w_aggregation_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/W/Aggregation1/Lowest/L1":
                    case @"Power/W/Aggregation2/Lowest/L1":
                        this.power_w_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/W/Aggregation1/Lowest/L2":
                    case @"Power/W/Aggregation2/Lowest/L2":
                        this.power_w_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/W/Aggregation1/Lowest/L3":
                    case @"Power/W/Aggregation2/Lowest/L3":
                        this.power_w_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/W/Aggregation1/Lowest/Sum":
                    case @"Power/W/Aggregation2/Lowest/Sum":
                        this.power_w_aggregation_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The 'Power/var/Qn/' labels are one segment deeper than the W ones. The 'Qn'
                    // segment is part of the exact match and also appears in the property name.
                    case @"Power/var/Qn/Aggregation1/Value/L1":
                    case @"Power/var/Qn/Aggregation2/Value/L1":
                        this.power_var_qn_aggregation_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/var/Qn/Aggregation1/Value/L2":
                    case @"Power/var/Qn/Aggregation2/Value/L2":
                        this.power_var_qn_aggregation_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/var/Qn/Aggregation1/Value/L3":
                    case @"Power/var/Qn/Aggregation2/Value/L3":
                        this.power_var_qn_aggregation_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/var/Qn/Aggregation1/Value/Sum":
                    case @"Power/var/Qn/Aggregation2/Value/Sum":
                        this.power_var_qn_aggregation_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/var/Qn/Aggregation1/Greatest/L1":
                    case @"Power/var/Qn/Aggregation2/Greatest/L1":
                        this.power_var_qn_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/var/Qn/Aggregation1/Greatest/L2":
                    case @"Power/var/Qn/Aggregation2/Greatest/L2":
                        this.power_var_qn_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/var/Qn/Aggregation1/Greatest/L3":
                    case @"Power/var/Qn/Aggregation2/Greatest/L3":
                        this.power_var_qn_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Each label here differs from the matching W label only in the second and
                    // third segments. A channel that changed from one to the other would change
                    // which property it fills.
                    case @"Power/var/Qn/Aggregation1/Greatest/Sum":
                    case @"Power/var/Qn/Aggregation2/Greatest/Sum":
                        this.power_var_qn_aggregation_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/var/Qn/Aggregation1/Lowest/L1":
                    case @"Power/var/Qn/Aggregation2/Lowest/L1":
                        this.power_var_qn_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/var/Qn/Aggregation1/Lowest/L2":
                    case @"Power/var/Qn/Aggregation2/Lowest/L2":
                        this.power_var_qn_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/var/Qn/Aggregation1/Lowest/L3":
                    case @"Power/var/Qn/Aggregation2/Lowest/L3":
                        this.power_var_qn_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/var/Qn/Aggregation1/Lowest/Sum":
                    case @"Power/var/Qn/Aggregation2/Lowest/Sum":
                        this.power_var_qn_aggregation_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // 'Power/VA/' labels differ from the 'Power/var/' labels by letter case and by
                    // the absent 'Qn' segment; the ordinal comparison keeps them apart.
                    case @"Power/VA/Aggregation1/Value/L1":
                    case @"Power/VA/Aggregation2/Value/L1":
                        this.power_va_aggregation_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/VA/Aggregation1/Value/L2":
                    case @"Power/VA/Aggregation2/Value/L2":
                        this.power_va_aggregation_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/VA/Aggregation1/Value/L3":
                    case @"Power/VA/Aggregation2/Value/L3":
                        this.power_va_aggregation_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/VA/Aggregation1/Value/Sum":
                    case @"Power/VA/Aggregation2/Value/Sum":
                        this.power_va_aggregation_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/VA/Aggregation1/Greatest/L1":
                    case @"Power/VA/Aggregation2/Greatest/L1":
                        this.power_va_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/VA/Aggregation1/Greatest/L2":
                    case @"Power/VA/Aggregation2/Greatest/L2":
                        this.power_va_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/VA/Aggregation1/Greatest/L3":
                    case @"Power/VA/Aggregation2/Greatest/L3":
                        this.power_va_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The VA Sum members follow the same per-kind pattern as the other power
                    // blocks.
                    case @"Power/VA/Aggregation1/Greatest/Sum":
                    case @"Power/VA/Aggregation2/Greatest/Sum":
                        this.power_va_aggregation_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/VA/Aggregation1/Lowest/L1":
                    case @"Power/VA/Aggregation2/Lowest/L1":
                        this.power_va_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/VA/Aggregation1/Lowest/L2":
                    case @"Power/VA/Aggregation2/Lowest/L2":
                        this.power_va_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/VA/Aggregation1/Lowest/L3":
                    case @"Power/VA/Aggregation2/Lowest/L3":
                        this.power_va_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/VA/Aggregation1/Lowest/Sum":
                    case @"Power/VA/Aggregation2/Lowest/Sum":
                        this.power_va_aggregation_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Power factor labels follow the W layout exactly, with 'Factor' as the second
                    // segment.
                    case @"Power/Factor/Aggregation1/Value/L1":
                    case @"Power/Factor/Aggregation2/Value/L1":
                        this.power_factor_aggregation_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/Factor/Aggregation1/Value/L2":
                    case @"Power/Factor/Aggregation2/Value/L2":
                        this.power_factor_aggregation_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/Factor/Aggregation1/Value/L3":
                    case @"Power/Factor/Aggregation2/Value/L3":
                        this.power_factor_aggregation_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/Factor/Aggregation1/Value/Sum":
                    case @"Power/Factor/Aggregation2/Value/Sum":
                        this.power_factor_aggregation_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/Factor/Aggregation1/Greatest/L1":
                    case @"Power/Factor/Aggregation2/Greatest/L1":
                        this.power_factor_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/Factor/Aggregation1/Greatest/L2":
                    case @"Power/Factor/Aggregation2/Greatest/L2":
                        this.power_factor_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/Factor/Aggregation1/Greatest/L3":
                    case @"Power/Factor/Aggregation2/Greatest/L3":
                        this.power_factor_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // As with every float label, the stored value is whatever the lookup returns,
                    // with NaN as its fallback argument.
                    case @"Power/Factor/Aggregation1/Greatest/Sum":
                    case @"Power/Factor/Aggregation2/Greatest/Sum":
                        this.power_factor_aggregation_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/Factor/Aggregation1/Lowest/L1":
                    case @"Power/Factor/Aggregation2/Lowest/L1":
                        this.power_factor_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/Factor/Aggregation1/Lowest/L2":
                    case @"Power/Factor/Aggregation2/Lowest/L2":
                        this.power_factor_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/Factor/Aggregation1/Lowest/L3":
                    case @"Power/Factor/Aggregation2/Lowest/L3":
                        this.power_factor_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"Power/Factor/Aggregation1/Lowest/Sum":
                    case @"Power/Factor/Aggregation2/Lowest/Sum":
                        this.power_factor_aggregation_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Frequency has a single 'Common' target per kind, so each of its three label
                    // pairs fills one property.
                    case @"Frequency/Aggregation1/Value/Common":
                    case @"Frequency/Aggregation2/Value/Common":
                        this.frequency_aggregation_value_common = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The Greatest path has no 'Value' segment, unlike the lowest frequency path
                    // below.
                    case @"Frequency/Aggregation1/Greatest/Common":
                    case @"Frequency/Aggregation2/Greatest/Common":
                        this.frequency_aggregation_greatest_common = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // This pair is shaped differently from the Greatest pair above: 'Value' comes
                    // before 'Lowest'. A channel must use exactly this path to reach
                    // frequency_aggregation_value_lowest_common.
                    case @"Frequency/Aggregation1/Value/Lowest/Common":
                    case @"Frequency/Aggregation2/Value/Lowest/Common":
                        this.frequency_aggregation_value_lowest_common = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // These plain three-phase labels go straight from the aggregation segment to a
                    // name ending in '#', with no 'Value' segment. The '#' is part of the exact
                    // match.
                    case @"ThreePhaseSystem/Aggregation1/V_AmplBal#":
                    case @"ThreePhaseSystem/Aggregation2/V_AmplBal#":
                        this.threephasesystem_aggregation_v_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"ThreePhaseSystem/Aggregation1/I_AmplBal#":
                    case @"ThreePhaseSystem/Aggregation2/I_AmplBal#":
                        this.threephasesystem_aggregation_i_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Greatest and Lowest three-phase labels insert their kind segment before the
                    // name, while the plain forms above do not.
                    case @"ThreePhaseSystem/Aggregation1/Greatest/V_AmplBal#":
                    case @"ThreePhaseSystem/Aggregation2/Greatest/V_AmplBal#":
                        this.threephasesystem_aggregation_greatest_v_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"ThreePhaseSystem/Aggregation1/Greatest/I_AmplBal#":
                    case @"ThreePhaseSystem/Aggregation2/Greatest/I_AmplBal#":
                        this.threephasesystem_aggregation_greatest_i_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"ThreePhaseSystem/Aggregation1/Lowest/V_AmplBal#":
                    case @"ThreePhaseSystem/Aggregation2/Lowest/V_AmplBal#":
                        this.threephasesystem_aggregation_lowest_v_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"ThreePhaseSystem/Aggregation1/Lowest/I_AmplBal#":
                    case @"ThreePhaseSystem/Aggregation2/Lowest/I_AmplBal#":
                        this.threephasesystem_aggregation_lowest_i_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // THD labels nest an existing measure under 'THD/', so
                    // 'THD/I/Aggregation1/Value/L1' and 'I/Aggregation1/Value/L1' are distinct
                    // labels that fill distinct properties.
                    case @"THD/I/Aggregation1/Value/L1":
                    case @"THD/I/Aggregation2/Value/L1":
                        this.thd_i_aggregation_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/I/Aggregation1/Value/L2":
                    case @"THD/I/Aggregation2/Value/L2":
                        this.thd_i_aggregation_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/I/Aggregation1/Value/L3":
                    case @"THD/I/Aggregation2/Value/L3":
                        this.thd_i_aggregation_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // THD/I Greatest labels cover L1 to L3 only; there is no AVG label here for a
                    // channel to match.
                    case @"THD/I/Aggregation1/Greatest/L1":
                    case @"THD/I/Aggregation2/Greatest/L1":
                        this.thd_i_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/I/Aggregation1/Greatest/L2":
                    case @"THD/I/Aggregation2/Greatest/L2":
                        this.thd_i_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/I/Aggregation1/Greatest/L3":
                    case @"THD/I/Aggregation2/Greatest/L3":
                        this.thd_i_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/I/Aggregation1/Lowest/L1":
                    case @"THD/I/Aggregation2/Lowest/L1":
                        this.thd_i_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/I/Aggregation1/Lowest/L2":
                    case @"THD/I/Aggregation2/Lowest/L2":
                        this.thd_i_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/I/Aggregation1/Lowest/L3":
                    case @"THD/I/Aggregation2/Lowest/L3":
                        this.thd_i_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // THD/V_LN paths use the L1N, L2N and L3N endings of the V_LN block and stop
                    // at three phases.
                    case @"THD/V_LN/Aggregation1/Value/L1N":
                    case @"THD/V_LN/Aggregation2/Value/L1N":
                        this.thd_v_ln_aggregation_value_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/V_LN/Aggregation1/Value/L2N":
                    case @"THD/V_LN/Aggregation2/Value/L2N":
                        this.thd_v_ln_aggregation_value_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/V_LN/Aggregation1/Value/L3N":
                    case @"THD/V_LN/Aggregation2/Value/L3N":
                        this.thd_v_ln_aggregation_value_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Same phase endings under Greatest, each pair storing into one property as
                    // elsewhere.
                    case @"THD/V_LN/Aggregation1/Greatest/L1N":
                    case @"THD/V_LN/Aggregation2/Greatest/L1N":
                        this.thd_v_ln_aggregation_greatest_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/V_LN/Aggregation1/Greatest/L2N":
                    case @"THD/V_LN/Aggregation2/Greatest/L2N":
                        this.thd_v_ln_aggregation_greatest_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/V_LN/Aggregation1/Greatest/L3N":
                    case @"THD/V_LN/Aggregation2/Greatest/L3N":
                        this.thd_v_ln_aggregation_greatest_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/V_LN/Aggregation1/Lowest/L1N":
                    case @"THD/V_LN/Aggregation2/Lowest/L1N":
                        this.thd_v_ln_aggregation_lowest_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/V_LN/Aggregation1/Lowest/L2N":
                    case @"THD/V_LN/Aggregation2/Lowest/L2N":
                        this.thd_v_ln_aggregation_lowest_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case @"THD/V_LN/Aggregation1/Lowest/L3N":
                    case @"THD/V_LN/Aggregation2/Lowest/L3N":
                        this.thd_v_ln_aggregation_lowest_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Energy labels have no aggregation segment and stand alone, one label per
                    // property. From here the values are read with the double lookup.
                    case @"Energy/Wh/Import/OnPeakTariff/Sum":
                        // Read with double.NaN as the fallback argument, the same pattern as the
                        // float channels but through the double lookup.
                        this.energy_wh_import_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case @"Energy/Wh/Export/OnPeakTariff/Sum":
                        this.energy_wh_export_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    // The counter sits between the Wh on-peak and off-peak labels here too,
                    // following the order of the properties, the header and the row.
                    case @"Counter/Universal":
                        // Read with the unsigned lookup and 0u as the fallback argument, the only
                        // fallback in Fill that is not NaN.
                        this.counter_universal = values.Values.Values.GetUIntValue(channel, 0u);
                        break;
                    // Off-peak Wh totals. Each has a single label, so a repeated channel with the
                    // same name overwrites the earlier value.
                    case @"Energy/Wh/Import/OffPeakTariff/Sum":
                        this.energy_wh_import_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case @"Energy/Wh/Export/OffPeakTariff/Sum":
                        this.energy_wh_export_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    // varh labels use a lower-case 'varh'. The match is exact, so a path spelled
                    // 'Energy/VArh/Import/OnPeakTariff/Sum' would not be recognised.
                    case @"Energy/varh/Import/OnPeakTariff/Sum":
                        this.energy_varh_import_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    // Export follows import for each tariff, matching the declarations and both
                    // writers.
                    case @"Energy/varh/Export/OnPeakTariff/Sum":
                        this.energy_varh_export_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case @"Energy/varh/Import/OffPeakTariff/Sum":
                        this.energy_varh_import_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    // Last label. With no default section, any channel name not listed above
                    // changes nothing.
                    case @"Energy/varh/Export/OffPeakTariff/Sum":
                        this.energy_varh_export_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                }
            }

        }
        /// <summary>
        /// Appends the header: the three identity names, then one name per measurement property,
        /// 126 in all. Names are comma-separated, unquoted and followed by no line break. The order
        /// must match FillColumnValues position by position. Adding a measurement needs a new label
        /// in Fill, a name here, and a value statement at the same position in the row; otherwise
        /// every later column shifts by one.
        /// </summary>
        void IArchiveData.FillColumnNames(StringBuilder builder)
        {
            // The names are the property names exactly, including the trailing underscores on the
            // three-phase names. The $ prefix has no placeholders, so the text is appended as
            // written. It ends without a comma, matching the row's last value.
            builder.Append(($"ObjectId,Archive,TimestampInS,v_ln_aggregation_value_l1n,v_ln_aggregation_value_l2n,v_ln_aggregation_value_l3n,v_ln_aggregation_value_avg,v_ln_aggregation_greatest_l1n,v_ln_aggregation_greatest_l2n,v_ln_aggregation_greatest_l3n,v_ln_aggregation_greatest_avg,v_ln_aggregation_lowest_l1n,v_ln_aggregation_lowest_l2n,v_ln_aggregation_lowest_l3n,v_ln_aggregation_lowest_avg,v_ll_aggregation_value_l1l2,v_ll_aggregation_value_l2l3,v_ll_aggregation_value_l3l1,v_ll_aggregation_value_avg,v_ll_aggregation_greatest_l1l2,v_ll_aggregation_greatest_l2l3,v_ll_aggregation_greatest_l3l1,v_ll_aggregation_greatest_avg,v_ll_aggregation_lowest_l1l2,v_ll_aggregation_lowest_l2l3,v_ll_aggregation_lowest_l3l1,v_ll_aggregation_lowest_avg,i_aggregation_value_l1,i_aggregation_value_l2,i_aggregation_value_l3,i_aggregation_value_avg,i_aggregation_value_in,i_aggregation_greatest_l1,i_aggregation_greatest_l2,i_aggregation_greatest_l3,i_aggregation_greatest_avg,i_aggregation_greatest_in,i_aggregation_lowest_l1,i_aggregation_lowest_l2,i_aggregation_lowest_l3,i_aggregation_lowest_avg,i_aggregation_lowest_in,power_w_aggregation_value_l1,power_w_aggregation_value_l2,power_w_aggregation_value_l3,power_w_aggregation_value_sum,power_w_aggregation_greatest_l1,power_w_aggregation_greatest_l2,power_w_aggregation_greatest_l3,power_w_aggregation_greatest_sum,power_w_aggregation_lowest_l1,power_w_aggregation_lowest_l2,power_w_aggregation_lowest_l3,power_w_aggregation_lowest_sum,power_var_qn_aggregation_value_l1,power_var_qn_aggregation_value_l2,power_var_qn_aggregation_value_l3,power_var_qn_aggregation_value_sum,power_var_qn_aggregation_greatest_l1,power_var_qn_aggregation_greatest_l2,power_var_qn_aggregation_greatest_l3,power_var_qn_aggregation_greatest_sum,power_var_qn_aggregation_lowest_l1,power_var_qn_aggregation_lowest_l2,power_var_qn_aggregation_lowest_l3,power_var_qn_aggregation_lowest_sum,power_va_aggregation_value_l1,power_va_aggregation_value_l2,power_va_aggregation_value_l3,power_va_aggregation_value_sum,power_va_aggregation_greatest_l1,power_va_aggregation_greatest_l2,power_va_aggregation_greatest_l3,power_va_aggregation_greatest_sum,power_va_aggregation_lowest_l1,power_va_aggregation_lowest_l2,power_va_aggregation_lowest_l3,power_va_aggregation_lowest_sum,power_factor_aggregation_value_l1,power_factor_aggregation_value_l2,power_factor_aggregation_value_l3,power_factor_aggregation_value_sum,power_factor_aggregation_greatest_l1,power_factor_aggregation_greatest_l2,power_factor_aggregation_greatest_l3,power_factor_aggregation_greatest_sum,power_factor_aggregation_lowest_l1,power_factor_aggregation_lowest_l2,power_factor_aggregation_lowest_l3,power_factor_aggregation_lowest_sum,frequency_aggregation_value_common,frequency_aggregation_greatest_common,frequency_aggregation_value_lowest_common,threephasesystem_aggregation_v_amplbal_,threephasesystem_aggregation_i_amplbal_,threephasesystem_aggregation_greatest_v_amplbal_,threephasesystem_aggregation_greatest_i_amplbal_,threephasesystem_aggregation_lowest_v_amplbal_,threephasesystem_aggregation_lowest_i_amplbal_,thd_i_aggregation_value_l1,thd_i_aggregation_value_l2,thd_i_aggregation_value_l3,thd_i_aggregation_greatest_l1,thd_i_aggregation_greatest_l2,thd_i_aggregation_greatest_l3,thd_i_aggregation_lowest_l1,thd_i_aggregation_lowest_l2,thd_i_aggregation_lowest_l3,thd_v_ln_aggregation_value_l1n,thd_v_ln_aggregation_value_l2n,thd_v_ln_aggregation_value_l3n,thd_v_ln_aggregation_greatest_l1n,thd_v_ln_aggregation_greatest_l2n,thd_v_ln_aggregation_greatest_l3n,thd_v_ln_aggregation_lowest_l1n,thd_v_ln_aggregation_lowest_l2n,thd_v_ln_aggregation_lowest_l3n,energy_wh_import_onpeaktariff_sum,energy_wh_export_onpeaktariff_sum,counter_universal,energy_wh_import_offpeaktariff_sum,energy_wh_export_offpeaktariff_sum,energy_varh_import_onpeaktariff_sum,energy_varh_export_onpeaktariff_sum,energy_varh_import_offpeaktariff_sum,energy_varh_export_offpeaktariff_sum"));
        }

        /// <summary>
        /// Appends one row of 126 values in header order, each wrapped in single quotes and
        /// separated by commas. With ObjectId text X, Archive 1, TimestampInS 60 and
        /// v_ln_aggregation_value_l1n 230.5, the row begins 'X','1','60','230.5'. Properties are
        /// read as they stand, so values never filled appear as '0' and NaN results appear as
        /// 'NaN'.
        /// </summary>
        void IArchiveData.FillColumnValues(StringBuilder builder)
        {
            // The identity values are formatted by interpolation under the current culture. Each
            // sits inside single quotes and is followed by a comma, so the first measurement
            // starts the fourth column.
            builder.Append(($"'{ObjectId}','{Archive}','{TimestampInS}',"));
            // Measurements are formatted with CultureInfo.InvariantCulture, so 230.5 is written
            // '230.5' even where the current culture writes '230,5'; inside the quotes a comma
            // would read as one more separator. NaN prints as 'NaN', and infinities as 'Infinity'
            // and '-Infinity'.
            builder.Append(($"'"+v_ln_aggregation_value_l1n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ln_aggregation_value_l2n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ln_aggregation_value_l3n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ln_aggregation_value_avg.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ln_aggregation_greatest_l1n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ln_aggregation_greatest_l2n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ln_aggregation_greatest_l3n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ln_aggregation_greatest_avg.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ln_aggregation_lowest_l1n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ln_aggregation_lowest_l2n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ln_aggregation_lowest_l3n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ln_aggregation_lowest_avg.ToString(CultureInfo.InvariantCulture) + $"',"));
            // V_LL values start here, in the header's pair order: L1L2, L2L3, L3L1 and AVG for
            // each kind.
            builder.Append(($"'" + v_ll_aggregation_value_l1l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ll_aggregation_value_l2l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ll_aggregation_value_l3l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ll_aggregation_value_avg.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ll_aggregation_greatest_l1l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ll_aggregation_greatest_l2l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ll_aggregation_greatest_l3l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ll_aggregation_greatest_avg.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ll_aggregation_lowest_l1l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ll_aggregation_lowest_l2l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ll_aggregation_lowest_l3l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + v_ll_aggregation_lowest_avg.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_value_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_value_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_value_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_value_avg.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_value_in.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_greatest_avg.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_greatest_in.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_lowest_avg.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + i_aggregation_lowest_in.ToString(CultureInfo.InvariantCulture) + $"',"));
            // Each of the four power blocks writes twelve values in Value, Greatest, Lowest order,
            // with Sum last in each kind.
            builder.Append(($"'" + power_w_aggregation_value_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_w_aggregation_value_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_w_aggregation_value_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_w_aggregation_value_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_w_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_w_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_w_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_w_aggregation_greatest_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_w_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_w_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_w_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_w_aggregation_lowest_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            // The var block keeps the header's position between W and VA, so the Qn values land
            // under their own names.
            builder.Append(($"'" + power_var_qn_aggregation_value_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_var_qn_aggregation_value_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_var_qn_aggregation_value_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_var_qn_aggregation_value_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_var_qn_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_var_qn_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_var_qn_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_var_qn_aggregation_greatest_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_var_qn_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_var_qn_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_var_qn_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_var_qn_aggregation_lowest_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            // VA values follow, using the same invariant formatting as every other Single.
            builder.Append(($"'" + power_va_aggregation_value_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_va_aggregation_value_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_va_aggregation_value_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_va_aggregation_value_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_va_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_va_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_va_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_va_aggregation_greatest_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_va_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_va_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_va_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_va_aggregation_lowest_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            // Power factor values close the power section, twelve statements matching twelve
            // header names.
            builder.Append(($"'" + power_factor_aggregation_value_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_factor_aggregation_value_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_factor_aggregation_value_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_factor_aggregation_value_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_factor_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_factor_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_factor_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_factor_aggregation_greatest_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_factor_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_factor_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_factor_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + power_factor_aggregation_lowest_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            // Frequency writes three values. The lowest one goes under the 'value_lowest' name
            // used in the header.
            builder.Append(($"'" + frequency_aggregation_value_common.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + frequency_aggregation_greatest_common.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + frequency_aggregation_value_lowest_common.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + threephasesystem_aggregation_v_amplbal_.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + threephasesystem_aggregation_i_amplbal_.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + threephasesystem_aggregation_greatest_v_amplbal_.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + threephasesystem_aggregation_greatest_i_amplbal_.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + threephasesystem_aggregation_lowest_v_amplbal_.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + threephasesystem_aggregation_lowest_i_amplbal_.ToString(CultureInfo.InvariantCulture) + $"',"));
            // Nine THD/I values, L1 to L3 for each kind, with no AVG column between them.
            builder.Append(($"'" + thd_i_aggregation_value_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_i_aggregation_value_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_i_aggregation_value_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_i_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_i_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_i_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_i_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_i_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_i_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + $"',"));
            // Nine THD/V_LN values follow in the same three-by-three order.
            builder.Append(($"'" + thd_v_ln_aggregation_value_l1n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_v_ln_aggregation_value_l2n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_v_ln_aggregation_value_l3n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_v_ln_aggregation_greatest_l1n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_v_ln_aggregation_greatest_l2n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_v_ln_aggregation_greatest_l3n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_v_ln_aggregation_lowest_l1n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_v_ln_aggregation_lowest_l2n.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + thd_v_ln_aggregation_lowest_l3n.ToString(CultureInfo.InvariantCulture) + $"',"));
            // Energy totals are Doubles formatted with the invariant culture, so a total of
            // 12345.678 is written '12345.678'.
            builder.Append(($"'" + energy_wh_import_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + energy_wh_export_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            // The counter is a UInt32 formatted with the invariant culture, so 42 becomes '42'.
            // Unlike the float and double columns, it can never print 'NaN'.
            builder.Append(($"'" + counter_universal.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + energy_wh_import_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + energy_wh_export_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + energy_varh_import_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + energy_varh_export_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            builder.Append(($"'" + energy_varh_import_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + $"',"));
            // The last value closes its quote with no comma, so the row holds 125 separators,
            // matching the header's 125 commas. Any following row or line break is up to the
            // caller.
            builder.Append(($"'" + energy_varh_export_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + $"'"));
        }

    }
}
