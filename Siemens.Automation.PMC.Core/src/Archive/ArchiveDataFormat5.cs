/*
 * Copies one archive record, delivered as a list of named channels, onto a flat object of typed
 * properties, and renders that object as two comma-separated text lines: a header of column names
 * and a row of single-quoted values. Fill writes the measurement properties. FillColumnNames and
 * FillColumnValues read them, and their two lists must stay in the same order and the same count.
 * Fill never touches ObjectId, Archive or TimestampInS, so those three key properties must be
 * assigned separately before the values row is built. The object holds no other state, so Fill,
 * FillColumnNames and FillColumnValues share nothing but these properties.
 */
using System;
using System.Text;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Archive {
    /// <summary>
    /// The debugger shows each instance as its three key values joined by commas, for example an
    /// ObjectId's text, then 3, then 1234. All three IArchiveData methods are implemented
    /// explicitly, so they can be called only through an IArchiveData reference, never through a
    /// variable typed as this class. There is no constructor, so a new instance starts with every
    /// float and double at 0, the counter at 0, and ObjectId at null until something assigns them.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{ObjectId},{Archive},{TimestampInS}")]
    public class ArchiveDataFormat5 : IArchiveData {
        /// <summary>
        /// Contains the class objectid and the objectid
        /// </summary>
        public ObjectId ObjectId { get; set; }


        /// <summary>
        /// Contains the of archive the timestamp belongs to
        /// </summary>
        public byte Archive { get; set; }


        /// <summary>
        /// GMT timestamp in seconds
        /// </summary>
        public Int64 TimestampInS { get; set; }

        /// <summary>
        /// Each float property is filled by Fill from two channel names that differ only in the
        /// Aggregation1 or Aggregation2 segment. For example, both V_LN/Aggregation1/Value/L1N and
        /// V_LN/Aggregation2/Value/L1N land in v_ln_aggregation_value_l1n. A float that no channel
        /// reaches keeps the C# default 0, not NaN. A 0 in the output row can therefore mean a real
        /// zero reading or a channel that never appeared in the record.
        /// </summary>
        public float v_ln_aggregation_value_l1n { get; set; }
        public float v_ln_aggregation_value_l2n { get; set; }
        public float v_ln_aggregation_value_l3n { get; set; }
        public float v_ln_aggregation_value_avg { get; set; }
        /// <summary>
        /// The Greatest and Lowest groups mirror the Value group entry for entry. They read the
        /// Greatest and Lowest segments of the same V_LN channel paths, four properties per kind:
        /// L1N, L2N, L3N and AVG. The twelve V_LN properties appear in this same order in both
        /// column methods, and that shared order is what keeps each header name above its value.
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
        /// Filled from the V_LL channel family, whose suffixes are L1L2, L2L3, L3L1 and AVG instead
        /// of the L1N-style suffixes above. The property name is the channel path lowercased, with
        /// slashes turned into underscores and the aggregation number dropped. So
        /// V_LL/Aggregation2/Greatest/L3L1 becomes v_ll_aggregation_greatest_l3l1.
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
        /// The Power/W family ends each kind with a Sum entry instead of AVG. Its channel paths
        /// carry an extra unit segment, so Power/W/Aggregation1/Value/Sum maps to
        /// power_w_aggregation_value_sum.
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
        /// The channel paths here have two segments after Power, var and Qn, and both survive into
        /// the property name. For example, Power/var/Qn/Aggregation1/Value/L1 becomes
        /// power_var_qn_aggregation_value_l1. As with every float, Aggregation1 and Aggregation2
        /// collapse into the same property.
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
        /// The Power/VA paths keep the upper-case VA segment. The property names use it lowercased
        /// as va, so a search for the channel text will not find the property name.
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
        /// The Power/Factor family uses the same L1, L2, L3 and Sum layout as the other power
        /// families, twelve properties in total. Fill writes them, and the two column methods list
        /// them, in the same order as declared here.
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
        /// The channel names for these six properties end in #, which the property names replace
        /// with a trailing underscore. The two value-level channels have no Value segment. Their
        /// paths run straight from the aggregation segment to V_AmplBal# or I_AmplBal#, unlike the
        /// Greatest and Lowest paths that follow them.
        /// </summary>
        public float threephasesystem_aggregation_v_amplbal_ { get; set; }
        public float threephasesystem_aggregation_i_amplbal_ { get; set; }
        public float threephasesystem_aggregation_greatest_v_amplbal_ { get; set; }
        public float threephasesystem_aggregation_greatest_i_amplbal_ { get; set; }
        public float threephasesystem_aggregation_lowest_v_amplbal_ { get; set; }
        public float threephasesystem_aggregation_lowest_i_amplbal_ { get; set; }
        /// <summary>
        /// THD/I has only L1, L2 and L3 per kind, with no average or sum entry, so it holds nine
        /// properties. Its paths start with THD, which the property name lowercases to thd.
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
        /// <summary>
        /// THD/V_LN likewise has three entries per kind, L1N, L2N and L3N, and nine properties in
        /// total.
        /// </summary>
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
        /// Frequency has one Common entry per kind, so three properties cover Value, Greatest and
        /// Lowest.
        /// </summary>
        public float frequency_aggregation_value_common { get; set; }
        public float frequency_aggregation_greatest_common { get; set; }
        /// <summary>
        /// The channel path behind this property contains both a Value and a Lowest segment, for
        /// example Frequency/Aggregation1/Value/Lowest/Common. Only a name with that exact shape
        /// reaches this property, and the property name keeps both words to match.
        /// </summary>
        public float frequency_aggregation_value_lowest_common { get; set; }
        /// <summary>
        /// The energy properties are doubles, read with the double reader and kept at double
        /// precision through to the output row. Each one has a single channel name with no
        /// Aggregation1 or Aggregation2 segment, so exactly one case label feeds it.
        /// </summary>
        public double energy_wh_import_onpeaktariff_sum { get; set; }
        public double energy_wh_export_onpeaktariff_sum { get; set; }
        /// <summary>
        /// This unsigned counter sits between the on-peak and off-peak energy properties. That
        /// position is copied in the header literal and in the appends of FillColumnValues, so
        /// moving it here alone would not change the output order. It would have to be moved in
        /// both column methods together.
        /// </summary>
        public UInt32 counter_universal { get; set; }
        public double energy_wh_import_offpeaktariff_sum { get; set; }
        public double energy_wh_export_offpeaktariff_sum { get; set; }
        /// <summary>
        /// The varh energy group repeats the Wh pattern of import and export for on-peak and
        /// off-peak. Its four properties close the property list and therefore close both column
        /// lists.
        /// </summary>
        public double energy_varh_import_onpeaktariff_sum { get; set; }
        public double energy_varh_export_onpeaktariff_sum { get; set; }
        public double energy_varh_import_offpeaktariff_sum { get; set; }
        public double energy_varh_export_offpeaktariff_sum { get; set; }

        /// <summary>
        /// Walks the record's channels once and assigns each recognised one to its property.
        /// Nothing is cleared first. If Fill runs twice on the same instance, a property whose
        /// channel is absent from the second record keeps the value from the first call. A channel
        /// name that matches no case is skipped silently, with no error and no default branch. Null
        /// values, a null Channels collection or a null element stop Fill with a
        /// NullReferenceException when it is dereferenced.
        /// </summary>
        void IArchiveData.Fill(ArchiveValues values)
        {
            // Channels are handled in the order the collection yields them. When a record carries
            // both the Aggregation1 and the Aggregation2 channel for the same measurement, the one
            // that comes later overwrites the earlier one. For example, if Aggregation1 gives 230
            // and a later Aggregation2 gives 231, the property ends at 231.
            foreach(var channel in values.Channels)
            {
                // A C# switch on a string compares with exact, case-sensitive ordinal equality. So
                // a name such as v_ln/aggregation1/value/l1n in lower case matches nothing and is
                // ignored. A null Name matches no case label, and that channel is skipped.
                switch(channel.Name)
                {
                    // Stacked case labels share one body, which is how the two aggregation
                    // variants of a measurement feed a single property. A new variant name must be
                    // added as another label in every group it should reach.
                    case "V_LN/Aggregation1/Value/L1N":
                    case "V_LN/Aggregation2/Value/L1N":
                        // Every float read passes the channel object itself, not its name, to
                        // GetFloatValue on values.Values.Values, with float.NaN as the second
                        // argument. Whatever float comes back is stored unchanged. A NaN stored
                        // here is later written to the values row as the text NaN, while an
                        // untouched property is written as 0.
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
                        v_ln_aggregation_value_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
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
                    // The V_LL cases follow the same two-label pattern, with the line-pair
                    // suffixes L1L2, L2L3, L3L1 and AVG at the end of each path.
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
                    case "I/Aggregation1/Value/IN":
                    case "I/Aggregation2/Value/IN":
                        i_aggregation_value_in = values.Values.Values.GetFloatValue(channel, float.NaN);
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
                    case "I/Aggregation1/Greatest/IN":
                    case "I/Aggregation2/Greatest/IN":
                        i_aggregation_greatest_in = values.Values.Values.GetFloatValue(channel, float.NaN);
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
                    case "I/Aggregation1/Lowest/IN":
                    case "I/Aggregation2/Lowest/IN":
                        i_aggregation_lowest_in = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The Power/W cases read floats exactly like the voltage cases. Only the path
                    // prefix and the Sum suffix differ, so the Sum value is whatever single float
                    // the reader returns for that channel.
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
                    // The Power/var/Qn cases need all three leading segments spelled exactly. A
                    // path written as Power/var/Aggregation1/Value/L1, without Qn, matches no case
                    // and is dropped.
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
                    // The Power/VA cases match only the upper-case VA segment, because the string
                    // comparison is case-sensitive.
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
                    // The Power/Factor cases store the reading as a float like every other
                    // aggregate. No range check is applied, so any value the reader returns passes
                    // straight through to the output.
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
                    // These two value-level cases omit the Value segment, so
                    // ThreePhaseSystem/Aggregation1/Value/V_AmplBal# would match nothing. The
                    // trailing # is part of the label and must be present in the channel name.
                    case "ThreePhaseSystem/Aggregation1/V_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/V_AmplBal#":
                        threephasesystem_aggregation_v_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/I_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/I_AmplBal#":
                        threephasesystem_aggregation_i_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The Greatest and Lowest variants of the ThreePhaseSystem channels do include
                    // their kind segment before V_AmplBal# or I_AmplBal#.
                    case "ThreePhaseSystem/Aggregation1/Greatest/V_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Greatest/V_AmplBal#":
                        threephasesystem_aggregation_greatest_v_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Greatest/I_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Greatest/I_AmplBal#":
                        threephasesystem_aggregation_greatest_i_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Lowest/V_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Lowest/V_AmplBal#":
                        threephasesystem_aggregation_lowest_v_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Lowest/I_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Lowest/I_AmplBal#":
                        threephasesystem_aggregation_lowest_i_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The THD/I cases cover only the three L suffixes per kind. A THD/I channel
                    // ending in AVG or Sum falls through unmatched.
                    case "THD/I/Aggregation1/Value/L1":
                    case "THD/I/Aggregation2/Value/L1":
                        thd_i_aggregation_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Value/L2":
                    case "THD/I/Aggregation2/Value/L2":
                        thd_i_aggregation_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Value/L3":
                    case "THD/I/Aggregation2/Value/L3":
                        thd_i_aggregation_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Greatest/L1":
                    case "THD/I/Aggregation2/Greatest/L1":
                        thd_i_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Greatest/L2":
                    case "THD/I/Aggregation2/Greatest/L2":
                        thd_i_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Greatest/L3":
                    case "THD/I/Aggregation2/Greatest/L3":
                        thd_i_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Lowest/L1":
                    case "THD/I/Aggregation2/Lowest/L1":
                        thd_i_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Lowest/L2":
                    case "THD/I/Aggregation2/Lowest/L2":
                        thd_i_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/I/Aggregation1/Lowest/L3":
                    case "THD/I/Aggregation2/Lowest/L3":
                        thd_i_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The THD/V_LN cases combine the THD prefix with the V_LN family's L1N-style
                    // suffixes.
                    case "THD/V_LN/Aggregation1/Value/L1N":
                    case "THD/V_LN/Aggregation2/Value/L1N":
                        thd_v_ln_aggregation_value_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Value/L2N":
                    case "THD/V_LN/Aggregation2/Value/L2N":
                        thd_v_ln_aggregation_value_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Value/L3N":
                    case "THD/V_LN/Aggregation2/Value/L3N":
                        thd_v_ln_aggregation_value_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Greatest/L1N":
                    case "THD/V_LN/Aggregation2/Greatest/L1N":
                        thd_v_ln_aggregation_greatest_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Greatest/L2N":
                    case "THD/V_LN/Aggregation2/Greatest/L2N":
                        thd_v_ln_aggregation_greatest_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Greatest/L3N":
                    case "THD/V_LN/Aggregation2/Greatest/L3N":
                        thd_v_ln_aggregation_greatest_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Lowest/L1N":
                    case "THD/V_LN/Aggregation2/Lowest/L1N":
                        thd_v_ln_aggregation_lowest_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Lowest/L2N":
                    case "THD/V_LN/Aggregation2/Lowest/L2N":
                        thd_v_ln_aggregation_lowest_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/V_LN/Aggregation1/Lowest/L3N":
                    case "THD/V_LN/Aggregation2/Lowest/L3N":
                        thd_v_ln_aggregation_lowest_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The Frequency cases end in the Common segment. Value and Greatest paths have
                    // the plain Aggregation/Kind/Common shape.
                    case "Frequency/Aggregation1/Value/Common":
                    case "Frequency/Aggregation2/Value/Common":
                        frequency_aggregation_value_common = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Frequency/Aggregation1/Greatest/Common":
                    case "Frequency/Aggregation2/Greatest/Common":
                        frequency_aggregation_greatest_common = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The lowest-frequency label has both Value and Lowest before Common. A
                    // channel name ending in Aggregation1/Lowest/Common, the shape used by the
                    // Greatest case above, hits no case, and the property then keeps its previous
                    // value.
                    case "Frequency/Aggregation1/Value/Lowest/Common":
                    case "Frequency/Aggregation2/Value/Lowest/Common":
                        frequency_aggregation_value_lowest_common = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Energy channels are read with GetDoubleValue and double.NaN as the second
                    // argument, so their values keep double precision. Each energy case has one
                    // label only, so no overwrite between aggregation variants can occur here.
                    case "Energy/Wh/Import/OnPeakTariff/Sum":
                        energy_wh_import_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/Wh/Export/OnPeakTariff/Sum":
                        energy_wh_export_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    // The counter is read with GetUIntValue and 0 as the second argument. 0 is
                    // also the value the property holds when no counter channel appears, so the
                    // output cannot tell a zero count from an absent channel.
                    case "Counter/Universal":
                        counter_universal = values.Values.Values.GetUIntValue(channel, 0);
                        break;
                    // The off-peak Wh cases mirror the on-peak ones in the double reader and the
                    // NaN argument. The counter case between them only interrupts the listing
                    // order, which the column methods copy.
                    case "Energy/Wh/Import/OffPeakTariff/Sum":
                        energy_wh_import_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/Wh/Export/OffPeakTariff/Sum":
                        energy_wh_export_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    // The varh energy cases use the lowercase varh unit segment. An Energy/VArh
                    // spelling would not match, because the comparison is case-sensitive.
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
                }
            }
        }

        /// <summary>
        /// Appends the header line for the values produced by FillColumnValues. It adds no line
        /// break and no leading or trailing comma, so the caller decides what separates this text
        /// from anything else in the builder.
        /// </summary>
        void IArchiveData.FillColumnNames(StringBuilder builder)
        {
            // This literal names the three key columns, then every measurement property in
            // declaration order, each spelled exactly as its property. The compiler does not check
            // it, so renaming, adding or moving a property needs a matching edit here and in
            // FillColumnValues, or header names will sit above the wrong values.
            builder.Append("ObjectId,Archive,TimestampInS,v_ln_aggregation_value_l1n,v_ln_aggregation_value_l2n,v_ln_aggregation_value_l3n,v_ln_aggregation_value_avg,v_ln_aggregation_greatest_l1n,v_ln_aggregation_greatest_l2n,v_ln_aggregation_greatest_l3n,v_ln_aggregation_greatest_avg,v_ln_aggregation_lowest_l1n,v_ln_aggregation_lowest_l2n,v_ln_aggregation_lowest_l3n,v_ln_aggregation_lowest_avg,v_ll_aggregation_value_l1l2,v_ll_aggregation_value_l2l3,v_ll_aggregation_value_l3l1,v_ll_aggregation_value_avg,v_ll_aggregation_greatest_l1l2,v_ll_aggregation_greatest_l2l3,v_ll_aggregation_greatest_l3l1,v_ll_aggregation_greatest_avg,v_ll_aggregation_lowest_l1l2,v_ll_aggregation_lowest_l2l3,v_ll_aggregation_lowest_l3l1,v_ll_aggregation_lowest_avg,i_aggregation_value_l1,i_aggregation_value_l2,i_aggregation_value_l3,i_aggregation_value_avg,i_aggregation_value_in,i_aggregation_greatest_l1,i_aggregation_greatest_l2,i_aggregation_greatest_l3,i_aggregation_greatest_avg,i_aggregation_greatest_in,i_aggregation_lowest_l1,i_aggregation_lowest_l2,i_aggregation_lowest_l3,i_aggregation_lowest_avg,i_aggregation_lowest_in,power_w_aggregation_value_l1,power_w_aggregation_value_l2,power_w_aggregation_value_l3,power_w_aggregation_value_sum,power_w_aggregation_greatest_l1,power_w_aggregation_greatest_l2,power_w_aggregation_greatest_l3,power_w_aggregation_greatest_sum,power_w_aggregation_lowest_l1,power_w_aggregation_lowest_l2,power_w_aggregation_lowest_l3,power_w_aggregation_lowest_sum,power_var_qn_aggregation_value_l1,power_var_qn_aggregation_value_l2,power_var_qn_aggregation_value_l3,power_var_qn_aggregation_value_sum,power_var_qn_aggregation_greatest_l1,power_var_qn_aggregation_greatest_l2,power_var_qn_aggregation_greatest_l3,power_var_qn_aggregation_greatest_sum,power_var_qn_aggregation_lowest_l1,power_var_qn_aggregation_lowest_l2,power_var_qn_aggregation_lowest_l3,power_var_qn_aggregation_lowest_sum,power_va_aggregation_value_l1,power_va_aggregation_value_l2,power_va_aggregation_value_l3,power_va_aggregation_value_sum,power_va_aggregation_greatest_l1,power_va_aggregation_greatest_l2,power_va_aggregation_greatest_l3,power_va_aggregation_greatest_sum,power_va_aggregation_lowest_l1,power_va_aggregation_lowest_l2,power_va_aggregation_lowest_l3,power_va_aggregation_lowest_sum,power_factor_aggregation_value_l1,power_factor_aggregation_value_l2,power_factor_aggregation_value_l3,power_factor_aggregation_value_sum,power_factor_aggregation_greatest_l1,power_factor_aggregation_greatest_l2,power_factor_aggregation_greatest_l3,power_factor_aggregation_greatest_sum,power_factor_aggregation_lowest_l1,power_factor_aggregation_lowest_l2,power_factor_aggregation_lowest_l3,power_factor_aggregation_lowest_sum,threephasesystem_aggregation_v_amplbal_,threephasesystem_aggregation_i_amplbal_,threephasesystem_aggregation_greatest_v_amplbal_,threephasesystem_aggregation_greatest_i_amplbal_,threephasesystem_aggregation_lowest_v_amplbal_,threephasesystem_aggregation_lowest_i_amplbal_,thd_i_aggregation_value_l1,thd_i_aggregation_value_l2,thd_i_aggregation_value_l3,thd_i_aggregation_greatest_l1,thd_i_aggregation_greatest_l2,thd_i_aggregation_greatest_l3,thd_i_aggregation_lowest_l1,thd_i_aggregation_lowest_l2,thd_i_aggregation_lowest_l3,thd_v_ln_aggregation_value_l1n,thd_v_ln_aggregation_value_l2n,thd_v_ln_aggregation_value_l3n,thd_v_ln_aggregation_greatest_l1n,thd_v_ln_aggregation_greatest_l2n,thd_v_ln_aggregation_greatest_l3n,thd_v_ln_aggregation_lowest_l1n,thd_v_ln_aggregation_lowest_l2n,thd_v_ln_aggregation_lowest_l3n,frequency_aggregation_value_common,frequency_aggregation_greatest_common,frequency_aggregation_value_lowest_common,energy_wh_import_onpeaktariff_sum,energy_wh_export_onpeaktariff_sum,counter_universal,energy_wh_import_offpeaktariff_sum,energy_wh_export_offpeaktariff_sum,energy_varh_import_onpeaktariff_sum,energy_varh_export_onpeaktariff_sum,energy_varh_import_offpeaktariff_sum,energy_varh_export_offpeaktariff_sum");
        }

        /// <summary>
        /// Appends one row of 126 fields, the three key fields plus the 123 measurement properties.
        /// Each field is wrapped in single quotes and followed by a comma, except the last. The
        /// field order matches the header literal position for position. Like the header method, it
        /// adds no line break, so several rows in one builder need separators from the caller.
        /// </summary>
        void IArchiveData.FillColumnValues(StringBuilder builder)
        {
            // The key fields are interpolated with their own ToString. A null ObjectId, which Fill
            // never sets, becomes an empty string inside interpolation, giving '' as the first
            // field. Archive and TimestampInS print as plain integers, for example '3','1234'.
            builder.Append($"'{ObjectId}','{Archive}','{TimestampInS}',");
            // Invariant culture fixes the decimal separator to a point whatever the machine's
            // regional settings are. For example, 230.5f is written as '230.5'. Under a locale
            // that uses a comma it would become '230,5', and the field text would then contain the
            // very comma that separates fields. NaN prints as the text NaN.
            builder.Append("'" + v_ln_aggregation_value_l1n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_value_l2n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_value_l3n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_value_avg.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_greatest_l1n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_greatest_l2n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_greatest_l3n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_greatest_avg.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_lowest_l1n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_lowest_l2n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_lowest_l3n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ln_aggregation_lowest_avg.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_value_l1l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_value_l2l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_value_l3l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_value_avg.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_greatest_l1l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_greatest_l2l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_greatest_l3l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_greatest_avg.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_lowest_l1l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_lowest_l2l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_lowest_l3l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + v_ll_aggregation_lowest_avg.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_value_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_value_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_value_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_value_avg.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_value_in.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_avg.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_in.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_avg.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_in.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            // The power groups follow in the order W, var/Qn, VA, Factor, matching both the
            // property declarations and the header literal.
            builder.Append("'" + power_w_aggregation_value_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_value_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_value_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_value_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_greatest_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_greatest_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_greatest_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_greatest_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_lowest_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_lowest_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_lowest_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_w_aggregation_lowest_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_value_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_value_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_value_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_value_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_greatest_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_greatest_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_greatest_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_greatest_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_lowest_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_lowest_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_lowest_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_var_qn_aggregation_lowest_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_value_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_value_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_value_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_value_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_greatest_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_greatest_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_greatest_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_greatest_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_lowest_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_lowest_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_lowest_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_va_aggregation_lowest_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_value_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_value_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_value_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_value_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_greatest_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_greatest_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_greatest_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_greatest_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_lowest_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_lowest_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_lowest_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_factor_aggregation_lowest_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            // The ThreePhaseSystem values are written under header names that end in an
            // underscore, which is where the # of the channel names went.
            builder.Append("'" + threephasesystem_aggregation_v_amplbal_.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_i_amplbal_.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_greatest_v_amplbal_.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_greatest_i_amplbal_.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_lowest_v_amplbal_.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_lowest_i_amplbal_.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_value_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_value_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_value_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_greatest_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_greatest_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_greatest_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_lowest_l1.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_lowest_l2.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_i_aggregation_lowest_l3.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_value_l1n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_value_l2n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_value_l3n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_greatest_l1n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_greatest_l2n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_greatest_l3n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_lowest_l1n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_lowest_l2n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_v_ln_aggregation_lowest_l3n.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            // The three frequency fields close the float section. The next field is the first
            // double.
            builder.Append("'" + frequency_aggregation_value_common.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + frequency_aggregation_greatest_common.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + frequency_aggregation_value_lowest_common.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            // Doubles are formatted with the invariant culture too. Values of 1e15 and above
            // switch to exponent form such as 1E+15, so anything reading this row must accept that
            // form as well as plain decimals.
            builder.Append("'" + energy_wh_import_onpeaktariff_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_wh_export_onpeaktariff_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            // The unsigned counter is formatted through the IFormatProvider overload, which for an
            // integer gives plain digits, such as '42'.
            builder.Append("'" + counter_universal.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_wh_import_offpeaktariff_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_wh_export_offpeaktariff_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_varh_import_onpeaktariff_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_varh_export_onpeaktariff_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_varh_import_offpeaktariff_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "',");
            // The last field omits the trailing comma so the row ends on its closing quote. A
            // field added after it must bring back the comma on this line.
            builder.Append("'" + energy_varh_export_offpeaktariff_sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "'");
        }
    }
}
