/*
 * Holds one archived measurement record as a flat set of typed properties, copies channel values
 * into them by exact channel name, and writes the record out as a row of column names and a
 * matching row of quoted values. Fill walks the channel list of an ArchiveValues and routes each
 * recognised name to one property, skipping names it does not recognise. FillColumnNames and
 * FillColumnValues each emit 244 entries in the same order, so the k-th header name labels the
 * k-th value. The three key properties ObjectId, Archive and TimestampInS are never set by Fill;
 * only the value writer and the debugger display read them.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using System.Text;
using System.Diagnostics;
using System.Globalization;
namespace Siemens.Automation.PMC.Core.Archive
{

    /// <summary>
    /// The debugger shows an instance as its ObjectId, Archive and TimestampInS joined by commas,
    /// so records can be told apart while stepping through code without expanding all 244
    /// properties. The IArchiveData members below are implemented explicitly, so they can be called
    /// only through an IArchiveData reference. A call such as record.Fill(values) on a variable
    /// typed as this class does not compile without a cast to the interface.
    /// </summary>
    [DebuggerDisplay("{ObjectId},{Archive},{TimestampInS}")]
    public class ArchiveDataFormat1 : IArchiveData
    {

        /// <summary>
        /// Identity of the record, never assigned inside this class. FillColumnValues writes it
        /// first through string interpolation, so whatever its ToString returns ends up between the
        /// first pair of quotes. A null reference interpolates as an empty string and produces the
        /// value ''.
        /// </summary>
        public ObjectId ObjectId { set; get; }
        /// <summary>
        /// Archive number as a byte, so only 0 to 255 can be held. Fill leaves it alone. It is the
        /// second column in both the header and the value row and is written as plain digits, so 2
        /// becomes '2'.
        /// </summary>
        public byte Archive { get; set; }
        /// <summary>
        /// Timestamp as a long, stored and written without any conversion in this class. It is the
        /// third column of both rows, so 3600 becomes '3600' in the value row.
        /// </summary>
        public long TimestampInS { get; set; }
        /// <summary>
        /// Columns 4 to 15, counting from 1 at ObjectId: twelve V_LN floats, four for each
        /// statistic (Value, Greatest, Lowest) over L1N, L2N, L3N and AVG. Each is set from either
        /// the V_LN/Aggregation1 or the V_LN/Aggregation2 channel with the same tail, so both
        /// aggregations share one column. A property whose channel never appears keeps the C#
        /// default of 0, not NaN, and in the output that 0 looks the same as a measured zero.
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
        /// Columns 16 to 27: the V_LL block, using the pairs L1L2, L2L3, L3L1 plus AVG where V_LN
        /// uses L1N to L3N. Declaration order has no effect on the output. Column order comes from
        /// the hand-written header string and the Append sequence, which both follow this
        /// declaration order. A property moved in one of them and not the other shifts every later
        /// column against its name.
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
        public float i_aggregation_value_ln { get; set; }
        public float i_aggregation_greatest_l1 { get; set; }
        public float i_aggregation_greatest_l2 { get; set; }
        public float i_aggregation_greatest_l3 { get; set; }
        public float i_aggregation_greatest_avg { get; set; }
        public float i_aggregation_greatest_ln { get; set; }
        public float i_aggregation_lowest_l1 { get; set; }
        public float i_aggregation_lowest_l2 { get; set; }
        public float i_aggregation_lowest_l3 { get; set; }
        public float i_aggregation_lowest_avg { get; set; }
        public float i_aggregation_lowest_ln { get; set; }
        /// <summary>
        /// Columns 43 to 54: the W block of the Power channels. Power groups use Sum rather than
        /// AVG as the fourth entry. Their channel names carry a quantity segment after
        /// AggregationN, as in Power/Aggregation1/W/Value/Sum, which the property name flattens to
        /// power_aggregation_w_value_sum.
        /// </summary>
        public float power_aggregation_w_value_l1 { get; set; }
        public float power_aggregation_w_value_l2 { get; set; }
        public float power_aggregation_w_value_l3 { get; set; }
        public float power_aggregation_w_value_sum { get; set; }
        public float power_aggregation_w_greatest_l1 { get; set; }
        public float power_aggregation_w_greatest_l2 { get; set; }
        public float power_aggregation_w_greatest_l3 { get; set; }
        public float power_aggregation_w_greatest_sum { get; set; }
        public float power_aggregation_w_lowest_l1 { get; set; }
        public float power_aggregation_w_lowest_l2 { get; set; }
        public float power_aggregation_w_lowest_l3 { get; set; }
        public float power_aggregation_w_lowest_sum { get; set; }
        /// <summary>
        /// Columns 55 to 66: the var/Qn block, twelve floats laid out like W as Value, Greatest and
        /// Lowest, each over L1, L2, L3 and Sum. Its channel path has two segments between the
        /// aggregation and the statistic, var and Qn, which the property name keeps as var_qn.
        /// </summary>
        public float power_aggregation_var_qn_value_l1 { get; set; }
        public float power_aggregation_var_qn_value_l2 { get; set; }
        public float power_aggregation_var_qn_value_l3 { get; set; }
        public float power_aggregation_var_qn_value_sum { get; set; }
        public float power_aggregation_var_qn_greatest_l1 { get; set; }
        public float power_aggregation_var_qn_greatest_l2 { get; set; }
        public float power_aggregation_var_qn_greatest_l3 { get; set; }
        public float power_aggregation_var_qn_greatest_sum { get; set; }
        public float power_aggregation_var_qn_lowest_l1 { get; set; }
        public float power_aggregation_var_qn_lowest_l2 { get; set; }
        public float power_aggregation_var_qn_lowest_l3 { get; set; }
        public float power_aggregation_var_qn_lowest_sum { get; set; }
        /// <summary>
        /// Columns 67 to 78: the var/Q1 block, laid out like var/Qn. Only the third path segment
        /// differs between the two blocks. A Q1 case label copied from the Qn cases that still says
        /// Qn would match the Qn channel instead, and the Q1 property would keep its previous
        /// value.
        /// </summary>
        public float power_aggregation_var_q1_value_l1 { get; set; }
        public float power_aggregation_var_q1_value_l2 { get; set; }
        public float power_aggregation_var_q1_value_l3 { get; set; }
        public float power_aggregation_var_q1_value_sum { get; set; }
        public float power_aggregation_var_q1_greatest_l1 { get; set; }
        public float power_aggregation_var_q1_greatest_l2 { get; set; }
        public float power_aggregation_var_q1_greatest_l3 { get; set; }
        public float power_aggregation_var_q1_greatest_sum { get; set; }
        public float power_aggregation_var_q1_lowest_l1 { get; set; }
        public float power_aggregation_var_q1_lowest_l2 { get; set; }
        public float power_aggregation_var_q1_lowest_l3 { get; set; }
        public float power_aggregation_var_q1_lowest_sum { get; set; }
        /// <summary>
        /// Columns 79 to 90: the var/Qtot block, the last of the three var blocks. Together the var
        /// blocks take 36 columns, 55 to 90, sitting between W and VA.
        /// </summary>
        public float power_aggregation_var_qtot_value_l1 { get; set; }
        public float power_aggregation_var_qtot_value_l2 { get; set; }
        public float power_aggregation_var_qtot_value_l3 { get; set; }
        public float power_aggregation_var_qtot_value_sum { get; set; }
        public float power_aggregation_var_qtot_greatest_l1 { get; set; }
        public float power_aggregation_var_qtot_greatest_l2 { get; set; }
        public float power_aggregation_var_qtot_greatest_l3 { get; set; }
        public float power_aggregation_var_qtot_greatest_sum { get; set; }
        public float power_aggregation_var_qtot_lowest_l1 { get; set; }
        public float power_aggregation_var_qtot_lowest_l2 { get; set; }
        public float power_aggregation_var_qtot_lowest_l3 { get; set; }
        public float power_aggregation_var_qtot_lowest_sum { get; set; }
        /// <summary>
        /// Columns 91 to 102: the VA block. The channel segment is upper-case VA while the property
        /// uses lower-case va. Case in the property name has no effect on matching, but the case
        /// label must match the incoming channel name character for character.
        /// </summary>
        public float power_aggregation_va_value_l1 { get; set; }
        public float power_aggregation_va_value_l2 { get; set; }
        public float power_aggregation_va_value_l3 { get; set; }
        public float power_aggregation_va_value_sum { get; set; }
        public float power_aggregation_va_greatest_l1 { get; set; }
        public float power_aggregation_va_greatest_l2 { get; set; }
        public float power_aggregation_va_greatest_l3 { get; set; }
        public float power_aggregation_va_greatest_sum { get; set; }
        public float power_aggregation_va_lowest_l1 { get; set; }
        public float power_aggregation_va_lowest_l2 { get; set; }
        public float power_aggregation_va_lowest_l3 { get; set; }
        public float power_aggregation_va_lowest_sum { get; set; }
        /// <summary>
        /// Columns 103 to 114: the Factor block, the last of the six Power groups. W, var/Qn,
        /// var/Q1, var/Qtot, VA and Factor take twelve columns each, 72 in all, from 43 to 114.
        /// </summary>
        public float power_aggregation_factor_value_l1 { get; set; }
        public float power_aggregation_factor_value_l2 { get; set; }
        public float power_aggregation_factor_value_l3 { get; set; }
        public float power_aggregation_factor_value_sum { get; set; }
        public float power_aggregation_factor_greatest_l1 { get; set; }
        public float power_aggregation_factor_greatest_l2 { get; set; }
        public float power_aggregation_factor_greatest_l3 { get; set; }
        public float power_aggregation_factor_greatest_sum { get; set; }
        public float power_aggregation_factor_lowest_l1 { get; set; }
        public float power_aggregation_factor_lowest_l2 { get; set; }
        public float power_aggregation_factor_lowest_l3 { get; set; }
        public float power_aggregation_factor_lowest_sum { get; set; }
        /// <summary>
        /// Columns 115 to 117: three Frequency floats, one per statistic, with the single tail
        /// Common instead of per-phase entries. Their channel names include an Inst segment, as in
        /// Frequency/Aggregation2/Inst/Greatest/Common.
        /// </summary>
        public float frequency_aggregation_inst_value_common { get; set; }
        public float frequency_aggregation_inst_greatest_common { get; set; }
        public float frequency_aggregation_inst_lowest_common { get; set; }
        /// <summary>
        /// Columns 118 to 126: nine PhaseShift/PhaseAngle floats, L1 to L3 for each of Value,
        /// Greatest and Lowest. There is no fourth AVG or Sum entry, so each statistic spans three
        /// columns instead of four.
        /// </summary>
        public float phaseshift_aggregation_phaseangle_value_l1 { get; set; }
        public float phaseshift_aggregation_phaseangle_value_l2 { get; set; }
        public float phaseshift_aggregation_phaseangle_value_l3 { get; set; }
        public float phaseshift_aggregation_phaseangle_greatest_l1 { get; set; }
        public float phaseshift_aggregation_phaseangle_greatest_l2 { get; set; }
        public float phaseshift_aggregation_phaseangle_greatest_l3 { get; set; }
        public float phaseshift_aggregation_phaseangle_lowest_l1 { get; set; }
        public float phaseshift_aggregation_phaseangle_lowest_l2 { get; set; }
        public float phaseshift_aggregation_phaseangle_lowest_l3 { get; set; }
        /// <summary>
        /// Columns 127 to 135: the CosPhi block, nine floats shaped like PhaseAngle. Both blocks
        /// share the PhaseShift/AggregationN prefix and differ only in the third path segment.
        /// </summary>
        public float phaseshift_aggregation_cosphi_value_l1 { get; set; }
        public float phaseshift_aggregation_cosphi_value_l2 { get; set; }
        public float phaseshift_aggregation_cosphi_value_l3 { get; set; }
        public float phaseshift_aggregation_cosphi_greatest_l1 { get; set; }
        public float phaseshift_aggregation_cosphi_greatest_l2 { get; set; }
        public float phaseshift_aggregation_cosphi_greatest_l3 { get; set; }
        public float phaseshift_aggregation_cosphi_lowest_l1 { get; set; }
        public float phaseshift_aggregation_cosphi_lowest_l2 { get; set; }
        public float phaseshift_aggregation_cosphi_lowest_l3 { get; set; }
        /// <summary>
        /// Columns 136 to 156: 21 ThreePhaseSystem floats, seven per statistic: SysAngleL1L1,
        /// SysAngleL1L2 and SysAngleL1L3, then four balance entries. With the M1 and M2 groups,
        /// which also have 21 entries, this is one of the three largest measurement groups.
        /// </summary>
        public float threephasesystem_aggregation_value_sysanglel1l1 { get; set; }
        public float threephasesystem_aggregation_value_sysanglel1l2 { get; set; }
        public float threephasesystem_aggregation_value_sysanglel1l3 { get; set; }
        /// <summary>
        /// The four balance properties end in an underscore because their channel names end in #.
        /// For example ThreePhaseSystem/Aggregation1/Value/V_Bal# fills
        /// threephasesystem_aggregation_value_v_bal_. The # is part of the case label, so a channel
        /// named without it would not match.
        /// </summary>
        public float threephasesystem_aggregation_value_v_amplbal_ { get; set; }
        public float threephasesystem_aggregation_value_v_bal_ { get; set; }
        public float threephasesystem_aggregation_value_i_amplbal_ { get; set; }
        public float threephasesystem_aggregation_value_i_bal_ { get; set; }
        public float threephasesystem_aggregation_greatest_sysanglel1l1 { get; set; }
        public float threephasesystem_aggregation_greatest_sysanglel1l2 { get; set; }
        public float threephasesystem_aggregation_greatest_sysanglel1l3 { get; set; }
        public float threephasesystem_aggregation_greatest_v_amplbal_ { get; set; }
        public float threephasesystem_aggregation_greatest_v_bal_ { get; set; }
        public float threephasesystem_aggregation_greatest_i_amplbal_ { get; set; }
        public float threephasesystem_aggregation_greatest_i_bal_ { get; set; }
        public float threephasesystem_aggregation_lowest_sysanglel1l1 { get; set; }
        public float threephasesystem_aggregation_lowest_sysanglel1l2 { get; set; }
        public float threephasesystem_aggregation_lowest_sysanglel1l3 { get; set; }
        public float threephasesystem_aggregation_lowest_v_amplbal_ { get; set; }
        public float threephasesystem_aggregation_lowest_v_bal_ { get; set; }
        public float threephasesystem_aggregation_lowest_i_amplbal_ { get; set; }
        public float threephasesystem_aggregation_lowest_i_bal_ { get; set; }
        /// <summary>
        /// Columns 157 to 165: nine THD voltage floats for L1N to L3N. Each of their channel names
        /// ends in #, mirrored by the trailing underscore in the property and column names. Each
        /// also carries a V_LN and an Inst segment, as in THD/Aggregation1/V_LN/Inst/Value/L1N#.
        /// </summary>
        public float thd_aggregation_v_ln_inst_value_l1n_ { get; set; }
        public float thd_aggregation_v_ln_inst_value_l2n_ { get; set; }
        public float thd_aggregation_v_ln_inst_value_l3n_ { get; set; }
        public float thd_aggregation_v_ln_inst_greatest_l1n_ { get; set; }
        public float thd_aggregation_v_ln_inst_greatest_l2n_ { get; set; }
        public float thd_aggregation_v_ln_inst_greatest_l3n_ { get; set; }
        public float thd_aggregation_v_ln_inst_lowest_l1n_ { get; set; }
        public float thd_aggregation_v_ln_inst_lowest_l2n_ { get; set; }
        public float thd_aggregation_v_ln_inst_lowest_l3n_ { get; set; }
        /// <summary>
        /// Columns 166 to 174: THD for V_LL over the pairs L1L2, L2L3 and L3L1. Unlike the plain
        /// V_LL block at columns 16 to 27, there is no AVG entry, so this block has nine columns
        /// instead of twelve.
        /// </summary>
        public float thd_aggregation_v_ll_inst_value_l1l2_ { get; set; }
        public float thd_aggregation_v_ll_inst_value_l2l3_ { get; set; }
        public float thd_aggregation_v_ll_inst_value_l3l1_ { get; set; }
        public float thd_aggregation_v_ll_inst_greatest_l1l2_ { get; set; }
        public float thd_aggregation_v_ll_inst_greatest_l2l3_ { get; set; }
        public float thd_aggregation_v_ll_inst_greatest_l3l1_ { get; set; }
        public float thd_aggregation_v_ll_inst_lowest_l1l2_ { get; set; }
        public float thd_aggregation_v_ll_inst_lowest_l2l3_ { get; set; }
        public float thd_aggregation_v_ll_inst_lowest_l3l1_ { get; set; }
        public float thd_aggregation_i_inst_value_l1_ { get; set; }
        public float thd_aggregation_i_inst_value_l2_ { get; set; }
        public float thd_aggregation_i_inst_value_l3_ { get; set; }
        public float thd_aggregation_i_inst_greatest_l1_ { get; set; }
        public float thd_aggregation_i_inst_greatest_l2_ { get; set; }
        public float thd_aggregation_i_inst_greatest_l3_ { get; set; }
        public float thd_aggregation_i_inst_lowest_l1_ { get; set; }
        public float thd_aggregation_i_inst_lowest_l2_ { get; set; }
        public float thd_aggregation_i_inst_lowest_l3_ { get; set; }
        /// <summary>
        /// Columns 184 to 192: the Distortion_I block. Unlike the three THD blocks before it, its
        /// channel names have no trailing #, and its property names have no trailing underscore.
        /// The case labels must stay without # for channels named this way to match.
        /// </summary>
        public float thd_aggregation_distortion_i_inst_value_l1 { get; set; }
        public float thd_aggregation_distortion_i_inst_value_l2 { get; set; }
        public float thd_aggregation_distortion_i_inst_value_l3 { get; set; }
        public float thd_aggregation_distortion_i_inst_greatest_l1 { get; set; }
        public float thd_aggregation_distortion_i_inst_greatest_l2 { get; set; }
        public float thd_aggregation_distortion_i_inst_greatest_l3 { get; set; }
        public float thd_aggregation_distortion_i_inst_lowest_l1 { get; set; }
        public float thd_aggregation_distortion_i_inst_lowest_l2 { get; set; }
        public float thd_aggregation_distortion_i_inst_lowest_l3 { get; set; }
        /// <summary>
        /// Columns 193 to 213: 21 M1 floats, seven per statistic: Mode4,
        /// Mode5_CentralGroundingPointCurrent, Mode5_020mA, Mode5_420mA and the three Mode6
        /// counterparts. Property names lower-case the channel tail and keep its underscores, so
        /// Mode5_020mA becomes mode5_020ma.
        /// </summary>
        public float m1_aggregation_value_mode4 { get; set; }
        public float m1_aggregation_value_mode5_centralgroundingpointcurrent { get; set; }
        public float m1_aggregation_value_mode5_020ma { get; set; }
        public float m1_aggregation_value_mode5_420ma { get; set; }
        public float m1_aggregation_value_mode6_centralgroundingpointcurrent { get; set; }
        public float m1_aggregation_value_mode6_020ma { get; set; }
        public float m1_aggregation_value_mode6_420ma { get; set; }
        public float m1_aggregation_greatest_mode4 { get; set; }
        public float m1_aggregation_greatest_mode5_centralgroundingpointcurrent { get; set; }
        public float m1_aggregation_greatest_mode5_020ma { get; set; }
        public float m1_aggregation_greatest_mode5_420ma { get; set; }
        public float m1_aggregation_greatest_mode6_centralgroundingpointcurrent { get; set; }
        public float m1_aggregation_greatest_mode6_020ma { get; set; }
        public float m1_aggregation_greatest_mode6_420ma { get; set; }
        public float m1_aggregation_lowest_mode4 { get; set; }
        public float m1_aggregation_lowest_mode5_centralgroundingpointcurrent { get; set; }
        public float m1_aggregation_lowest_mode5_020ma { get; set; }
        public float m1_aggregation_lowest_mode5_420ma { get; set; }
        public float m1_aggregation_lowest_mode6_centralgroundingpointcurrent { get; set; }
        public float m1_aggregation_lowest_mode6_020ma { get; set; }
        public float m1_aggregation_lowest_mode6_420ma { get; set; }
        /// <summary>
        /// Columns 214 to 234: 21 M2 floats. The M2 tails differ from M1 apart from Mode4. The
        /// residual current entry is Mode5Adc2_ResidualCurrent with no underscore before Adc2,
        /// while the 020mA and 420mA entries are Mode5_Adc2_020mA and Mode5_Adc2_420mA with one.
        /// Each property copies its own tail's spelling.
        /// </summary>
        public float m2_aggregation_value_mode4 { get; set; }
        public float m2_aggregation_value_mode5adc2_residualcurrent { get; set; }
        public float m2_aggregation_value_mode5_adc2_020ma { get; set; }
        public float m2_aggregation_value_mode5_adc2_420ma { get; set; }
        public float m2_aggregation_value_mode6_adc3 { get; set; }
        public float m2_aggregation_value_mode6_adc3_020ma { get; set; }
        public float m2_aggregation_value_mode6_adc3_420ma { get; set; }
        public float m2_aggregation_greatest_mode4 { get; set; }
        public float m2_aggregation_greatest_mode5adc2_residualcurrent { get; set; }
        public float m2_aggregation_greatest_mode5_adc2_020ma { get; set; }
        public float m2_aggregation_greatest_mode5_adc2_420ma { get; set; }
        public float m2_aggregation_greatest_mode6_adc3 { get; set; }
        public float m2_aggregation_greatest_mode6_adc3_020ma { get; set; }
        public float m2_aggregation_greatest_mode6_adc3_420ma { get; set; }
        public float m2_aggregation_lowest_mode4 { get; set; }
        public float m2_aggregation_lowest_mode5adc2_residualcurrent { get; set; }
        public float m2_aggregation_lowest_mode5_adc2_020ma { get; set; }
        public float m2_aggregation_lowest_mode5_adc2_420ma { get; set; }
        public float m2_aggregation_lowest_mode6_adc3 { get; set; }
        public float m2_aggregation_lowest_mode6_adc3_020ma { get; set; }
        public float m2_aggregation_lowest_mode6_adc3_420ma { get; set; }
        /// <summary>
        /// Columns 235 and 236: the first two energy totals, stored as double rather than float.
        /// Their channel names have no AggregationN segment, so exactly one label feeds each of
        /// them, and they are read with GetDoubleValue.
        /// </summary>
        public double energy_wh_import_onpeaktariff_sum { get; set; }
        public double energy_wh_export_onpeaktariff_sum { get; set; }
        /// <summary>
        /// Columns 237 and 238: two unsigned counters, placed between the on-peak and off-peak
        /// energy totals. They are read with GetUIntValue, and the second argument passed for them
        /// is 0 rather than NaN, because a uint cannot hold NaN.
        /// </summary>
        public uint counter_universal1 { get; set; }
        public uint counter_universal2 { get; set; }
        /// <summary>
        /// Columns 239 and 240: off-peak Wh totals, read as doubles like the on-peak pair.
        /// </summary>
        public double energy_wh_import_offpeaktariff_sum { get; set; }
        public double energy_wh_export_offpeaktariff_sum { get; set; }
        /// <summary>
        /// Columns 241 to 244: the four varh totals in the order on-peak import, on-peak export,
        /// off-peak import, off-peak export. energy_varh_export_offpeaktariff_sum is the last
        /// column and the only value written without a trailing comma.
        /// </summary>
        public double energy_varh_import_onpeaktariff_sum { get; set; }
        public double energy_varh_export_onpeaktariff_sum { get; set; }
        public double energy_varh_import_offpeaktariff_sum { get; set; }
        public double energy_varh_export_offpeaktariff_sum { get; set; }
        /// <summary>
        /// Copies the values of recognised channels into the properties. It iterates
        /// values.Channels once and switches on each channel's exact Name, so a name not listed
        /// leaves the record untouched. Fill never clears properties first. On a reused instance, a
        /// property whose channel is missing from this call keeps the value from the previous call;
        /// on a new instance it keeps 0. A null values argument throws NullReferenceException at
        /// the Channels access.
        /// </summary>
        void IArchiveData.Fill(ArchiveValues values)
        {
            // An empty channel list returns without touching any property. Channels are processed
            // in enumeration order, which matters when two channels map to the same property
            // through the paired labels below.
            foreach (var channel in values.Channels)
            {
                // The switch compares strings with ordinary string equality, which is ordinal and
                // case-sensitive, so V_LN/aggregation1/Value/L1N would not match. There is no
                // default branch, so a channel whose Name is null or unrecognised matches no case
                // and is skipped silently.
                switch (channel.Name)
                {
                    // Each float property has two labels that differ only in Aggregation1 versus
                    // Aggregation2, so records from either aggregation land in the same column. If
                    // one channel list carried both, the later channel wins. With
                    // I/Aggregation2/Value/L1 read first and I/Aggregation1/Value/L1 after it,
                    // i_aggregation_value_l1 ends up holding the Aggregation1 value.
                    case "V_LN/Aggregation1/Value/L1N":
                    case "V_LN/Aggregation2/Value/L1N":
                        // The value is read through values.Values.Values with this channel object
                        // and float.NaN as the second argument; the float cases all pass the same
                        // float.NaN. A stored NaN later prints as NaN in the value row, which
                        // keeps it distinguishable from the 0 left in properties whose channel
                        // never arrived.
                        this.v_ln_aggregation_value_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Value/L2N":
                    case "V_LN/Aggregation2/Value/L2N":
                        this.v_ln_aggregation_value_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Value/L3N":
                    case "V_LN/Aggregation2/Value/L3N":
                        this.v_ln_aggregation_value_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Value/AVG":
                    case "V_LN/Aggregation2/Value/AVG":
                        this.v_ln_aggregation_value_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Greatest/L1N":
                    case "V_LN/Aggregation2/Greatest/L1N":
                        this.v_ln_aggregation_greatest_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Greatest/L2N":
                    case "V_LN/Aggregation2/Greatest/L2N":
                        this.v_ln_aggregation_greatest_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Greatest/L3N":
                    case "V_LN/Aggregation2/Greatest/L3N":
                        this.v_ln_aggregation_greatest_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Greatest/AVG":
                    case "V_LN/Aggregation2/Greatest/AVG":
                        this.v_ln_aggregation_greatest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Lowest/L1N":
                    case "V_LN/Aggregation2/Lowest/L1N":
                        this.v_ln_aggregation_lowest_l1n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Lowest/L2N":
                    case "V_LN/Aggregation2/Lowest/L2N":
                        this.v_ln_aggregation_lowest_l2n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Lowest/L3N":
                    case "V_LN/Aggregation2/Lowest/L3N":
                        this.v_ln_aggregation_lowest_l3n = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LN/Aggregation1/Lowest/AVG":
                    case "V_LN/Aggregation2/Lowest/AVG":
                        this.v_ln_aggregation_lowest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // V_LL labels follow the V_LN layout with L1L2, L2L3 and L3L1 in place of L1N,
                    // L2N and L3N, and still end each statistic with AVG.
                    case "V_LL/Aggregation1/Value/L1L2":
                    case "V_LL/Aggregation2/Value/L1L2":
                        this.v_ll_aggregation_value_l1l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Value/L2L3":
                    case "V_LL/Aggregation2/Value/L2L3":
                        this.v_ll_aggregation_value_l2l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Value/L3L1":
                    case "V_LL/Aggregation2/Value/L3L1":
                        this.v_ll_aggregation_value_l3l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Value/AVG":
                    case "V_LL/Aggregation2/Value/AVG":
                        this.v_ll_aggregation_value_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Greatest/L1L2":
                    case "V_LL/Aggregation2/Greatest/L1L2":
                        this.v_ll_aggregation_greatest_l1l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Greatest/L2L3":
                    case "V_LL/Aggregation2/Greatest/L2L3":
                        this.v_ll_aggregation_greatest_l2l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Greatest/L3L1":
                    case "V_LL/Aggregation2/Greatest/L3L1":
                        this.v_ll_aggregation_greatest_l3l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Greatest/AVG":
                    case "V_LL/Aggregation2/Greatest/AVG":
                        this.v_ll_aggregation_greatest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Lowest/L1L2":
                    case "V_LL/Aggregation2/Lowest/L1L2":
                        this.v_ll_aggregation_lowest_l1l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Lowest/L2L3":
                    case "V_LL/Aggregation2/Lowest/L2L3":
                        this.v_ll_aggregation_lowest_l2l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Lowest/L3L1":
                    case "V_LL/Aggregation2/Lowest/L3L1":
                        this.v_ll_aggregation_lowest_l3l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "V_LL/Aggregation1/Lowest/AVG":
                    case "V_LL/Aggregation2/Lowest/AVG":
                        this.v_ll_aggregation_lowest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Value/L1":
                    case "I/Aggregation2/Value/L1":
                        this.i_aggregation_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Value/L2":
                    case "I/Aggregation2/Value/L2":
                        this.i_aggregation_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Value/L3":
                    case "I/Aggregation2/Value/L3":
                        this.i_aggregation_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Value/AVG":
                    case "I/Aggregation2/Value/AVG":
                        this.i_aggregation_value_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Value/LN":
                    case "I/Aggregation2/Value/LN":
                        this.i_aggregation_value_ln = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/L1":
                    case "I/Aggregation2/Greatest/L1":
                        this.i_aggregation_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/L2":
                    case "I/Aggregation2/Greatest/L2":
                        this.i_aggregation_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/L3":
                    case "I/Aggregation2/Greatest/L3":
                        this.i_aggregation_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/AVG":
                    case "I/Aggregation2/Greatest/AVG":
                        this.i_aggregation_greatest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Greatest/LN":
                    case "I/Aggregation2/Greatest/LN":
                        this.i_aggregation_greatest_ln = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/L1":
                    case "I/Aggregation2/Lowest/L1":
                        this.i_aggregation_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/L2":
                    case "I/Aggregation2/Lowest/L2":
                        this.i_aggregation_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/L3":
                    case "I/Aggregation2/Lowest/L3":
                        this.i_aggregation_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/AVG":
                    case "I/Aggregation2/Lowest/AVG":
                        this.i_aggregation_lowest_avg = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "I/Aggregation1/Lowest/LN":
                    case "I/Aggregation2/Lowest/LN":
                        this.i_aggregation_lowest_ln = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Power labels put a quantity segment, here W, between AggregationN and the
                    // statistic. Adding a quantity means adding its case pairs here, its
                    // properties, its header names and its Append calls, all in matching
                    // positions.
                    case "Power/Aggregation1/W/Value/L1":
                    case "Power/Aggregation2/W/Value/L1":
                        this.power_aggregation_w_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/W/Value/L2":
                    case "Power/Aggregation2/W/Value/L2":
                        this.power_aggregation_w_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/W/Value/L3":
                    case "Power/Aggregation2/W/Value/L3":
                        this.power_aggregation_w_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/W/Value/Sum":
                    case "Power/Aggregation2/W/Value/Sum":
                        this.power_aggregation_w_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/W/Greatest/L1":
                    case "Power/Aggregation2/W/Greatest/L1":
                        this.power_aggregation_w_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/W/Greatest/L2":
                    case "Power/Aggregation2/W/Greatest/L2":
                        this.power_aggregation_w_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/W/Greatest/L3":
                    case "Power/Aggregation2/W/Greatest/L3":
                        this.power_aggregation_w_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/W/Greatest/Sum":
                    case "Power/Aggregation2/W/Greatest/Sum":
                        this.power_aggregation_w_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/W/Lowest/L1":
                    case "Power/Aggregation2/W/Lowest/L1":
                        this.power_aggregation_w_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/W/Lowest/L2":
                    case "Power/Aggregation2/W/Lowest/L2":
                        this.power_aggregation_w_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/W/Lowest/L3":
                    case "Power/Aggregation2/W/Lowest/L3":
                        this.power_aggregation_w_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/W/Lowest/Sum":
                    case "Power/Aggregation2/W/Lowest/Sum":
                        this.power_aggregation_w_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Twelve case pairs fill var/Qn, ending like every Power block in L1, L2, L3
                    // and Sum. The Sum labels feed the _sum property at the fourth position of
                    // each statistic. For example Power/Aggregation1/var/Qn/Greatest/Sum fills
                    // power_aggregation_var_qn_greatest_sum, column 62.
                    case "Power/Aggregation1/var/Qn/Value/L1":
                    case "Power/Aggregation2/var/Qn/Value/L1":
                        this.power_aggregation_var_qn_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qn/Value/L2":
                    case "Power/Aggregation2/var/Qn/Value/L2":
                        this.power_aggregation_var_qn_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qn/Value/L3":
                    case "Power/Aggregation2/var/Qn/Value/L3":
                        this.power_aggregation_var_qn_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qn/Value/Sum":
                    case "Power/Aggregation2/var/Qn/Value/Sum":
                        this.power_aggregation_var_qn_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qn/Greatest/L1":
                    case "Power/Aggregation2/var/Qn/Greatest/L1":
                        this.power_aggregation_var_qn_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qn/Greatest/L2":
                    case "Power/Aggregation2/var/Qn/Greatest/L2":
                        this.power_aggregation_var_qn_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qn/Greatest/L3":
                    case "Power/Aggregation2/var/Qn/Greatest/L3":
                        this.power_aggregation_var_qn_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qn/Greatest/Sum":
                    case "Power/Aggregation2/var/Qn/Greatest/Sum":
                        this.power_aggregation_var_qn_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qn/Lowest/L1":
                    case "Power/Aggregation2/var/Qn/Lowest/L1":
                        this.power_aggregation_var_qn_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qn/Lowest/L2":
                    case "Power/Aggregation2/var/Qn/Lowest/L2":
                        this.power_aggregation_var_qn_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qn/Lowest/L3":
                    case "Power/Aggregation2/var/Qn/Lowest/L3":
                        this.power_aggregation_var_qn_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qn/Lowest/Sum":
                    case "Power/Aggregation2/var/Qn/Lowest/Sum":
                        this.power_aggregation_var_qn_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // var/Q1 labels, mapped the same way. For example
                    // Power/Aggregation2/var/Q1/Lowest/L3 fills
                    // power_aggregation_var_q1_lowest_l3, column 77.
                    case "Power/Aggregation1/var/Q1/Value/L1":
                    case "Power/Aggregation2/var/Q1/Value/L1":
                        this.power_aggregation_var_q1_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Q1/Value/L2":
                    case "Power/Aggregation2/var/Q1/Value/L2":
                        this.power_aggregation_var_q1_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Q1/Value/L3":
                    case "Power/Aggregation2/var/Q1/Value/L3":
                        this.power_aggregation_var_q1_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Q1/Value/Sum":
                    case "Power/Aggregation2/var/Q1/Value/Sum":
                        this.power_aggregation_var_q1_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Q1/Greatest/L1":
                    case "Power/Aggregation2/var/Q1/Greatest/L1":
                        this.power_aggregation_var_q1_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Q1/Greatest/L2":
                    case "Power/Aggregation2/var/Q1/Greatest/L2":
                        this.power_aggregation_var_q1_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Q1/Greatest/L3":
                    case "Power/Aggregation2/var/Q1/Greatest/L3":
                        this.power_aggregation_var_q1_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Q1/Greatest/Sum":
                    case "Power/Aggregation2/var/Q1/Greatest/Sum":
                        this.power_aggregation_var_q1_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Q1/Lowest/L1":
                    case "Power/Aggregation2/var/Q1/Lowest/L1":
                        this.power_aggregation_var_q1_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Q1/Lowest/L2":
                    case "Power/Aggregation2/var/Q1/Lowest/L2":
                        this.power_aggregation_var_q1_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Q1/Lowest/L3":
                    case "Power/Aggregation2/var/Q1/Lowest/L3":
                        this.power_aggregation_var_q1_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Q1/Lowest/Sum":
                    case "Power/Aggregation2/var/Q1/Lowest/Sum":
                        this.power_aggregation_var_q1_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // The channel segment Qtot appears in the property names only lower-cased, as
                    // power_aggregation_var_qtot_. These case labels are the one place that ties
                    // the channel spelling to the property.
                    case "Power/Aggregation1/var/Qtot/Value/L1":
                    case "Power/Aggregation2/var/Qtot/Value/L1":
                        this.power_aggregation_var_qtot_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qtot/Value/L2":
                    case "Power/Aggregation2/var/Qtot/Value/L2":
                        this.power_aggregation_var_qtot_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qtot/Value/L3":
                    case "Power/Aggregation2/var/Qtot/Value/L3":
                        this.power_aggregation_var_qtot_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qtot/Value/Sum":
                    case "Power/Aggregation2/var/Qtot/Value/Sum":
                        this.power_aggregation_var_qtot_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qtot/Greatest/L1":
                    case "Power/Aggregation2/var/Qtot/Greatest/L1":
                        this.power_aggregation_var_qtot_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qtot/Greatest/L2":
                    case "Power/Aggregation2/var/Qtot/Greatest/L2":
                        this.power_aggregation_var_qtot_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qtot/Greatest/L3":
                    case "Power/Aggregation2/var/Qtot/Greatest/L3":
                        this.power_aggregation_var_qtot_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qtot/Greatest/Sum":
                    case "Power/Aggregation2/var/Qtot/Greatest/Sum":
                        this.power_aggregation_var_qtot_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qtot/Lowest/L1":
                    case "Power/Aggregation2/var/Qtot/Lowest/L1":
                        this.power_aggregation_var_qtot_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qtot/Lowest/L2":
                    case "Power/Aggregation2/var/Qtot/Lowest/L2":
                        this.power_aggregation_var_qtot_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qtot/Lowest/L3":
                    case "Power/Aggregation2/var/Qtot/Lowest/L3":
                        this.power_aggregation_var_qtot_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/var/Qtot/Lowest/Sum":
                    case "Power/Aggregation2/var/Qtot/Lowest/Sum":
                        this.power_aggregation_var_qtot_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // VA labels: upper-case VA in the channel, lower-case va in the property. For
                    // example Power/Aggregation1/VA/Value/Sum fills
                    // power_aggregation_va_value_sum, column 94.
                    case "Power/Aggregation1/VA/Value/L1":
                    case "Power/Aggregation2/VA/Value/L1":
                        this.power_aggregation_va_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/VA/Value/L2":
                    case "Power/Aggregation2/VA/Value/L2":
                        this.power_aggregation_va_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/VA/Value/L3":
                    case "Power/Aggregation2/VA/Value/L3":
                        this.power_aggregation_va_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/VA/Value/Sum":
                    case "Power/Aggregation2/VA/Value/Sum":
                        this.power_aggregation_va_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/VA/Greatest/L1":
                    case "Power/Aggregation2/VA/Greatest/L1":
                        this.power_aggregation_va_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/VA/Greatest/L2":
                    case "Power/Aggregation2/VA/Greatest/L2":
                        this.power_aggregation_va_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/VA/Greatest/L3":
                    case "Power/Aggregation2/VA/Greatest/L3":
                        this.power_aggregation_va_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/VA/Greatest/Sum":
                    case "Power/Aggregation2/VA/Greatest/Sum":
                        this.power_aggregation_va_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/VA/Lowest/L1":
                    case "Power/Aggregation2/VA/Lowest/L1":
                        this.power_aggregation_va_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/VA/Lowest/L2":
                    case "Power/Aggregation2/VA/Lowest/L2":
                        this.power_aggregation_va_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/VA/Lowest/L3":
                    case "Power/Aggregation2/VA/Lowest/L3":
                        this.power_aggregation_va_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/VA/Lowest/Sum":
                    case "Power/Aggregation2/VA/Lowest/Sum":
                        this.power_aggregation_va_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Factor labels close the Power group. Their twelve properties are floats like
                    // the rest, so each incoming value is held at float precision.
                    case "Power/Aggregation1/Factor/Value/L1":
                    case "Power/Aggregation2/Factor/Value/L1":
                        this.power_aggregation_factor_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/Factor/Value/L2":
                    case "Power/Aggregation2/Factor/Value/L2":
                        this.power_aggregation_factor_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/Factor/Value/L3":
                    case "Power/Aggregation2/Factor/Value/L3":
                        this.power_aggregation_factor_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/Factor/Value/Sum":
                    case "Power/Aggregation2/Factor/Value/Sum":
                        this.power_aggregation_factor_value_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/Factor/Greatest/L1":
                    case "Power/Aggregation2/Factor/Greatest/L1":
                        this.power_aggregation_factor_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/Factor/Greatest/L2":
                    case "Power/Aggregation2/Factor/Greatest/L2":
                        this.power_aggregation_factor_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/Factor/Greatest/L3":
                    case "Power/Aggregation2/Factor/Greatest/L3":
                        this.power_aggregation_factor_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/Factor/Greatest/Sum":
                    case "Power/Aggregation2/Factor/Greatest/Sum":
                        this.power_aggregation_factor_greatest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/Factor/Lowest/L1":
                    case "Power/Aggregation2/Factor/Lowest/L1":
                        this.power_aggregation_factor_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/Factor/Lowest/L2":
                    case "Power/Aggregation2/Factor/Lowest/L2":
                        this.power_aggregation_factor_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/Factor/Lowest/L3":
                    case "Power/Aggregation2/Factor/Lowest/L3":
                        this.power_aggregation_factor_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Power/Aggregation1/Factor/Lowest/Sum":
                    case "Power/Aggregation2/Factor/Lowest/Sum":
                        this.power_aggregation_factor_lowest_sum = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Frequency labels have a single Common tail per statistic, so three case
                    // pairs cover the whole group.
                    case "Frequency/Aggregation1/Inst/Value/Common":
                    case "Frequency/Aggregation2/Inst/Value/Common":
                        this.frequency_aggregation_inst_value_common = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Frequency/Aggregation1/Inst/Greatest/Common":
                    case "Frequency/Aggregation2/Inst/Greatest/Common":
                        this.frequency_aggregation_inst_greatest_common = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "Frequency/Aggregation1/Inst/Lowest/Common":
                    case "Frequency/Aggregation2/Inst/Lowest/Common":
                        this.frequency_aggregation_inst_lowest_common = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // PhaseShift labels list L1 to L3 only. PhaseAngle takes these nine pairs and
                    // CosPhi the next nine; the two groups differ in the third segment alone.
                    case "PhaseShift/Aggregation1/PhaseAngle/Value/L1":
                    case "PhaseShift/Aggregation2/PhaseAngle/Value/L1":
                        this.phaseshift_aggregation_phaseangle_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/PhaseAngle/Value/L2":
                    case "PhaseShift/Aggregation2/PhaseAngle/Value/L2":
                        this.phaseshift_aggregation_phaseangle_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/PhaseAngle/Value/L3":
                    case "PhaseShift/Aggregation2/PhaseAngle/Value/L3":
                        this.phaseshift_aggregation_phaseangle_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/PhaseAngle/Greatest/L1":
                    case "PhaseShift/Aggregation2/PhaseAngle/Greatest/L1":
                        this.phaseshift_aggregation_phaseangle_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/PhaseAngle/Greatest/L2":
                    case "PhaseShift/Aggregation2/PhaseAngle/Greatest/L2":
                        this.phaseshift_aggregation_phaseangle_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/PhaseAngle/Greatest/L3":
                    case "PhaseShift/Aggregation2/PhaseAngle/Greatest/L3":
                        this.phaseshift_aggregation_phaseangle_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/PhaseAngle/Lowest/L1":
                    case "PhaseShift/Aggregation2/PhaseAngle/Lowest/L1":
                        this.phaseshift_aggregation_phaseangle_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/PhaseAngle/Lowest/L2":
                    case "PhaseShift/Aggregation2/PhaseAngle/Lowest/L2":
                        this.phaseshift_aggregation_phaseangle_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/PhaseAngle/Lowest/L3":
                    case "PhaseShift/Aggregation2/PhaseAngle/Lowest/L3":
                        this.phaseshift_aggregation_phaseangle_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // CosPhi labels. For example PhaseShift/Aggregation2/CosPhi/Lowest/L2 fills
                    // phaseshift_aggregation_cosphi_lowest_l2, column 134.
                    case "PhaseShift/Aggregation1/CosPhi/Value/L1":
                    case "PhaseShift/Aggregation2/CosPhi/Value/L1":
                        this.phaseshift_aggregation_cosphi_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/CosPhi/Value/L2":
                    case "PhaseShift/Aggregation2/CosPhi/Value/L2":
                        this.phaseshift_aggregation_cosphi_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/CosPhi/Value/L3":
                    case "PhaseShift/Aggregation2/CosPhi/Value/L3":
                        this.phaseshift_aggregation_cosphi_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/CosPhi/Greatest/L1":
                    case "PhaseShift/Aggregation2/CosPhi/Greatest/L1":
                        this.phaseshift_aggregation_cosphi_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/CosPhi/Greatest/L2":
                    case "PhaseShift/Aggregation2/CosPhi/Greatest/L2":
                        this.phaseshift_aggregation_cosphi_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/CosPhi/Greatest/L3":
                    case "PhaseShift/Aggregation2/CosPhi/Greatest/L3":
                        this.phaseshift_aggregation_cosphi_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/CosPhi/Lowest/L1":
                    case "PhaseShift/Aggregation2/CosPhi/Lowest/L1":
                        this.phaseshift_aggregation_cosphi_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/CosPhi/Lowest/L2":
                    case "PhaseShift/Aggregation2/CosPhi/Lowest/L2":
                        this.phaseshift_aggregation_cosphi_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "PhaseShift/Aggregation1/CosPhi/Lowest/L3":
                    case "PhaseShift/Aggregation2/CosPhi/Lowest/L3":
                        this.phaseshift_aggregation_cosphi_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // ThreePhaseSystem labels for the Value statistic. The three SysAngle tails
                    // come first, named L1L1, L1L2 and L1L3, and the properties keep that spelling
                    // lower-cased as sysanglel1l1, sysanglel1l2 and sysanglel1l3.
                    case "ThreePhaseSystem/Aggregation1/Value/SysAngleL1L1":
                    case "ThreePhaseSystem/Aggregation2/Value/SysAngleL1L1":
                        this.threephasesystem_aggregation_value_sysanglel1l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Value/SysAngleL1L2":
                    case "ThreePhaseSystem/Aggregation2/Value/SysAngleL1L2":
                        this.threephasesystem_aggregation_value_sysanglel1l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Value/SysAngleL1L3":
                    case "ThreePhaseSystem/Aggregation2/Value/SysAngleL1L3":
                        this.threephasesystem_aggregation_value_sysanglel1l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // From here the balance tails end in #. The property name uses _ in its place
                    // because # cannot appear in a C# identifier. The # stays in the case label
                    // and must match the incoming channel name.
                    case "ThreePhaseSystem/Aggregation1/Value/V_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Value/V_AmplBal#":
                        this.threephasesystem_aggregation_value_v_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Value/V_Bal#":
                    case "ThreePhaseSystem/Aggregation2/Value/V_Bal#":
                        this.threephasesystem_aggregation_value_v_bal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Value/I_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Value/I_AmplBal#":
                        this.threephasesystem_aggregation_value_i_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Value/I_Bal#":
                    case "ThreePhaseSystem/Aggregation2/Value/I_Bal#":
                        this.threephasesystem_aggregation_value_i_bal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;

                    // Greatest statistic of ThreePhaseSystem, with the same seven tails in the
                    // same order as the Value labels, filling columns 143 to 149.
                    case "ThreePhaseSystem/Aggregation1/Greatest/SysAngleL1L1":
                    case "ThreePhaseSystem/Aggregation2/Greatest/SysAngleL1L1":
                        this.threephasesystem_aggregation_greatest_sysanglel1l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Greatest/SysAngleL1L2":
                    case "ThreePhaseSystem/Aggregation2/Greatest/SysAngleL1L2":
                        this.threephasesystem_aggregation_greatest_sysanglel1l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Greatest/SysAngleL1L3":
                    case "ThreePhaseSystem/Aggregation2/Greatest/SysAngleL1L3":
                        this.threephasesystem_aggregation_greatest_sysanglel1l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Greatest/V_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Greatest/V_AmplBal#":
                        this.threephasesystem_aggregation_greatest_v_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Greatest/V_Bal#":
                    case "ThreePhaseSystem/Aggregation2/Greatest/V_Bal#":
                        this.threephasesystem_aggregation_greatest_v_bal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Greatest/I_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Greatest/I_AmplBal#":
                        this.threephasesystem_aggregation_greatest_i_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Greatest/I_Bal#":
                    case "ThreePhaseSystem/Aggregation2/Greatest/I_Bal#":
                        this.threephasesystem_aggregation_greatest_i_bal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;

                    // Lowest statistic of ThreePhaseSystem, filling columns 150 to 156. The last
                    // of these, I_Bal#, fills threephasesystem_aggregation_lowest_i_bal_.
                    case "ThreePhaseSystem/Aggregation1/Lowest/SysAngleL1L1":
                    case "ThreePhaseSystem/Aggregation2/Lowest/SysAngleL1L1":
                        this.threephasesystem_aggregation_lowest_sysanglel1l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Lowest/SysAngleL1L2":
                    case "ThreePhaseSystem/Aggregation2/Lowest/SysAngleL1L2":
                        this.threephasesystem_aggregation_lowest_sysanglel1l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Lowest/SysAngleL1L3":
                    case "ThreePhaseSystem/Aggregation2/Lowest/SysAngleL1L3":
                        this.threephasesystem_aggregation_lowest_sysanglel1l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Lowest/V_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Lowest/V_AmplBal#":
                        this.threephasesystem_aggregation_lowest_v_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Lowest/V_Bal#":
                    case "ThreePhaseSystem/Aggregation2/Lowest/V_Bal#":
                        this.threephasesystem_aggregation_lowest_v_bal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Lowest/I_AmplBal#":
                    case "ThreePhaseSystem/Aggregation2/Lowest/I_AmplBal#":
                        this.threephasesystem_aggregation_lowest_i_amplbal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "ThreePhaseSystem/Aggregation1/Lowest/I_Bal#":
                    case "ThreePhaseSystem/Aggregation2/Lowest/I_Bal#":
                        this.threephasesystem_aggregation_lowest_i_bal_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // THD labels put the measured quantity and Inst between AggregationN and the
                    // statistic, as in THD/Aggregation1/V_LN/Inst/Value/L1N#. The property drops
                    // the slashes but keeps the order: thd_aggregation_v_ln_inst_value_l1n_.
                    case "THD/Aggregation1/V_LN/Inst/Value/L1N#":
                    case "THD/Aggregation2/V_LN/Inst/Value/L1N#":
                        this.thd_aggregation_v_ln_inst_value_l1n_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LN/Inst/Value/L2N#":
                    case "THD/Aggregation2/V_LN/Inst/Value/L2N#":
                        this.thd_aggregation_v_ln_inst_value_l2n_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LN/Inst/Value/L3N#":
                    case "THD/Aggregation2/V_LN/Inst/Value/L3N#":
                        this.thd_aggregation_v_ln_inst_value_l3n_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LN/Inst/Greatest/L1N#":
                    case "THD/Aggregation2/V_LN/Inst/Greatest/L1N#":
                        this.thd_aggregation_v_ln_inst_greatest_l1n_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LN/Inst/Greatest/L2N#":
                    case "THD/Aggregation2/V_LN/Inst/Greatest/L2N#":
                        this.thd_aggregation_v_ln_inst_greatest_l2n_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LN/Inst/Greatest/L3N#":
                    case "THD/Aggregation2/V_LN/Inst/Greatest/L3N#":
                        this.thd_aggregation_v_ln_inst_greatest_l3n_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LN/Inst/Lowest/L1N#":
                    case "THD/Aggregation2/V_LN/Inst/Lowest/L1N#":
                        this.thd_aggregation_v_ln_inst_lowest_l1n_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LN/Inst/Lowest/L2N#":
                    case "THD/Aggregation2/V_LN/Inst/Lowest/L2N#":
                        this.thd_aggregation_v_ln_inst_lowest_l2n_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LN/Inst/Lowest/L3N#":
                    case "THD/Aggregation2/V_LN/Inst/Lowest/L3N#":
                        this.thd_aggregation_v_ln_inst_lowest_l3n_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // THD V_LL labels: nine pairs, each ending in #, over L1L2, L2L3 and L3L1 with
                    // no AVG.
                    case "THD/Aggregation1/V_LL/Inst/Value/L1L2#":
                    case "THD/Aggregation2/V_LL/Inst/Value/L1L2#":
                        this.thd_aggregation_v_ll_inst_value_l1l2_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LL/Inst/Value/L2L3#":
                    case "THD/Aggregation2/V_LL/Inst/Value/L2L3#":
                        this.thd_aggregation_v_ll_inst_value_l2l3_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LL/Inst/Value/L3L1#":
                    case "THD/Aggregation2/V_LL/Inst/Value/L3L1#":
                        this.thd_aggregation_v_ll_inst_value_l3l1_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LL/Inst/Greatest/L1L2#":
                    case "THD/Aggregation2/V_LL/Inst/Greatest/L1L2#":
                        this.thd_aggregation_v_ll_inst_greatest_l1l2_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LL/Inst/Greatest/L2L3#":
                    case "THD/Aggregation2/V_LL/Inst/Greatest/L2L3#":
                        this.thd_aggregation_v_ll_inst_greatest_l2l3_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LL/Inst/Greatest/L3L1#":
                    case "THD/Aggregation2/V_LL/Inst/Greatest/L3L1#":
                        this.thd_aggregation_v_ll_inst_greatest_l3l1_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LL/Inst/Lowest/L1L2#":
                    case "THD/Aggregation2/V_LL/Inst/Lowest/L1L2#":
                        this.thd_aggregation_v_ll_inst_lowest_l1l2_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LL/Inst/Lowest/L2L3#":
                    case "THD/Aggregation2/V_LL/Inst/Lowest/L2L3#":
                        this.thd_aggregation_v_ll_inst_lowest_l2l3_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/V_LL/Inst/Lowest/L3L1#":
                    case "THD/Aggregation2/V_LL/Inst/Lowest/L3L1#":
                        this.thd_aggregation_v_ll_inst_lowest_l3l1_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/I/Inst/Value/L1#":
                    case "THD/Aggregation2/I/Inst/Value/L1#":
                        this.thd_aggregation_i_inst_value_l1_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/I/Inst/Value/L2#":
                    case "THD/Aggregation2/I/Inst/Value/L2#":
                        this.thd_aggregation_i_inst_value_l2_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/I/Inst/Value/L3#":
                    case "THD/Aggregation2/I/Inst/Value/L3#":
                        this.thd_aggregation_i_inst_value_l3_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/I/Inst/Greatest/L1#":
                    case "THD/Aggregation2/I/Inst/Greatest/L1#":
                        this.thd_aggregation_i_inst_greatest_l1_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/I/Inst/Greatest/L2#":
                    case "THD/Aggregation2/I/Inst/Greatest/L2#":
                        this.thd_aggregation_i_inst_greatest_l2_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/I/Inst/Greatest/L3#":
                    case "THD/Aggregation2/I/Inst/Greatest/L3#":
                        this.thd_aggregation_i_inst_greatest_l3_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/I/Inst/Lowest/L1#":
                    case "THD/Aggregation2/I/Inst/Lowest/L1#":
                        this.thd_aggregation_i_inst_lowest_l1_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/I/Inst/Lowest/L2#":
                    case "THD/Aggregation2/I/Inst/Lowest/L2#":
                        this.thd_aggregation_i_inst_lowest_l2_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/I/Inst/Lowest/L3#":
                    case "THD/Aggregation2/I/Inst/Lowest/L3#":
                        this.thd_aggregation_i_inst_lowest_l3_ = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Distortion_I labels have no trailing #, unlike the THD labels just above. It
                    // is the only THD-prefixed group whose labels lack it.
                    case "THD/Aggregation1/Distortion_I/Inst/Value/L1":
                    case "THD/Aggregation2/Distortion_I/Inst/Value/L1":
                        this.thd_aggregation_distortion_i_inst_value_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/Distortion_I/Inst/Value/L2":
                    case "THD/Aggregation2/Distortion_I/Inst/Value/L2":
                        this.thd_aggregation_distortion_i_inst_value_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/Distortion_I/Inst/Value/L3":
                    case "THD/Aggregation2/Distortion_I/Inst/Value/L3":
                        this.thd_aggregation_distortion_i_inst_value_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/Distortion_I/Inst/Greatest/L1":
                    case "THD/Aggregation2/Distortion_I/Inst/Greatest/L1":
                        this.thd_aggregation_distortion_i_inst_greatest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/Distortion_I/Inst/Greatest/L2":
                    case "THD/Aggregation2/Distortion_I/Inst/Greatest/L2":
                        this.thd_aggregation_distortion_i_inst_greatest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/Distortion_I/Inst/Greatest/L3":
                    case "THD/Aggregation2/Distortion_I/Inst/Greatest/L3":
                        this.thd_aggregation_distortion_i_inst_greatest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/Distortion_I/Inst/Lowest/L1":
                    case "THD/Aggregation2/Distortion_I/Inst/Lowest/L1":
                        this.thd_aggregation_distortion_i_inst_lowest_l1 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/Distortion_I/Inst/Lowest/L2":
                    case "THD/Aggregation2/Distortion_I/Inst/Lowest/L2":
                        this.thd_aggregation_distortion_i_inst_lowest_l2 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "THD/Aggregation1/Distortion_I/Inst/Lowest/L3":
                    case "THD/Aggregation2/Distortion_I/Inst/Lowest/L3":
                        this.thd_aggregation_distortion_i_inst_lowest_l3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // M1 Value labels: seven tails, Mode4 followed by the three Mode5 and three
                    // Mode6 entries. Casing differs between label and property, as in Mode5_020mA
                    // against mode5_020ma, and only the label casing is compared.
                    case "M1/Aggregation1/Value/Mode4":
                    case "M1/Aggregation2/Value/Mode4":
                        this.m1_aggregation_value_mode4 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Value/Mode5_CentralGroundingPointCurrent":
                    case "M1/Aggregation2/Value/Mode5_CentralGroundingPointCurrent":
                        this.m1_aggregation_value_mode5_centralgroundingpointcurrent = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Value/Mode5_020mA":
                    case "M1/Aggregation2/Value/Mode5_020mA":
                        this.m1_aggregation_value_mode5_020ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Value/Mode5_420mA":
                    case "M1/Aggregation2/Value/Mode5_420mA":
                        this.m1_aggregation_value_mode5_420ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Value/Mode6_CentralGroundingPointCurrent":
                    case "M1/Aggregation2/Value/Mode6_CentralGroundingPointCurrent":
                        this.m1_aggregation_value_mode6_centralgroundingpointcurrent = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Value/Mode6_020mA":
                    case "M1/Aggregation2/Value/Mode6_020mA":
                        this.m1_aggregation_value_mode6_020ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Value/Mode6_420mA":
                    case "M1/Aggregation2/Value/Mode6_420mA":
                        this.m1_aggregation_value_mode6_420ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;

                    // M1 Greatest labels, with the same seven tails as Value, filling columns 200
                    // to 206.
                    case "M1/Aggregation1/Greatest/Mode4":
                    case "M1/Aggregation2/Greatest/Mode4":
                        this.m1_aggregation_greatest_mode4 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Greatest/Mode5_CentralGroundingPointCurrent":
                    case "M1/Aggregation2/Greatest/Mode5_CentralGroundingPointCurrent":
                        this.m1_aggregation_greatest_mode5_centralgroundingpointcurrent = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Greatest/Mode5_020mA":
                    case "M1/Aggregation2/Greatest/Mode5_020mA":
                        this.m1_aggregation_greatest_mode5_020ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Greatest/Mode5_420mA":
                    case "M1/Aggregation2/Greatest/Mode5_420mA":
                        this.m1_aggregation_greatest_mode5_420ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Greatest/Mode6_CentralGroundingPointCurrent":
                    case "M1/Aggregation2/Greatest/Mode6_CentralGroundingPointCurrent":
                        this.m1_aggregation_greatest_mode6_centralgroundingpointcurrent = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Greatest/Mode6_020mA":
                    case "M1/Aggregation2/Greatest/Mode6_020mA":
                        this.m1_aggregation_greatest_mode6_020ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Greatest/Mode6_420mA":
                    case "M1/Aggregation2/Greatest/Mode6_420mA":
                        this.m1_aggregation_greatest_mode6_420ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;

                    // M1 Lowest labels, filling columns 207 to 213, the last M1 columns.
                    case "M1/Aggregation1/Lowest/Mode4":
                    case "M1/Aggregation2/Lowest/Mode4":
                        this.m1_aggregation_lowest_mode4 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Lowest/Mode5_CentralGroundingPointCurrent":
                    case "M1/Aggregation2/Lowest/Mode5_CentralGroundingPointCurrent":
                        this.m1_aggregation_lowest_mode5_centralgroundingpointcurrent = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Lowest/Mode5_020mA":
                    case "M1/Aggregation2/Lowest/Mode5_020mA":
                        this.m1_aggregation_lowest_mode5_020ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Lowest/Mode5_420mA":
                    case "M1/Aggregation2/Lowest/Mode5_420mA":
                        this.m1_aggregation_lowest_mode5_420ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Lowest/Mode6_CentralGroundingPointCurrent":
                    case "M1/Aggregation2/Lowest/Mode6_CentralGroundingPointCurrent":
                        this.m1_aggregation_lowest_mode6_centralgroundingpointcurrent = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Lowest/Mode6_020mA":
                    case "M1/Aggregation2/Lowest/Mode6_020mA":
                        this.m1_aggregation_lowest_mode6_020ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M1/Aggregation1/Lowest/Mode6_420mA":
                    case "M1/Aggregation2/Lowest/Mode6_420mA":
                        this.m1_aggregation_lowest_mode6_420ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // M2 Value labels. Mode4 matches the M1 tail, but the other six are
                    // Mode5Adc2_ResidualCurrent, Mode5_Adc2_020mA, Mode5_Adc2_420mA, Mode6_Adc3,
                    // Mode6_Adc3_020mA and Mode6_Adc3_420mA.
                    case "M2/Aggregation1/Value/Mode4":
                    case "M2/Aggregation2/Value/Mode4":
                        this.m2_aggregation_value_mode4 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // This label writes Mode5Adc2 as one word, while the next two write
                    // Mode5_Adc2. The property names follow each form, so the two spellings are
                    // separate keys and each must be kept exactly as the channel names it.
                    case "M2/Aggregation1/Value/Mode5Adc2_ResidualCurrent":
                    case "M2/Aggregation2/Value/Mode5Adc2_ResidualCurrent":
                        this.m2_aggregation_value_mode5adc2_residualcurrent = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Value/Mode5_Adc2_020mA":
                    case "M2/Aggregation2/Value/Mode5_Adc2_020mA":
                        this.m2_aggregation_value_mode5_adc2_020ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Value/Mode5_Adc2_420mA":
                    case "M2/Aggregation2/Value/Mode5_Adc2_420mA":
                        this.m2_aggregation_value_mode5_adc2_420ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Value/Mode6_Adc3":
                    case "M2/Aggregation2/Value/Mode6_Adc3":
                        this.m2_aggregation_value_mode6_adc3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Value/Mode6_Adc3_020mA":
                    case "M2/Aggregation2/Value/Mode6_Adc3_020mA":
                        this.m2_aggregation_value_mode6_adc3_020ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Value/Mode6_Adc3_420mA":
                    case "M2/Aggregation2/Value/Mode6_Adc3_420mA":
                        this.m2_aggregation_value_mode6_adc3_420ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // M2 Greatest labels, filling columns 221 to 227.
                    case "M2/Aggregation1/Greatest/Mode4":
                    case "M2/Aggregation2/Greatest/Mode4":
                        this.m2_aggregation_greatest_mode4 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Greatest/Mode5Adc2_ResidualCurrent":
                    case "M2/Aggregation2/Greatest/Mode5Adc2_ResidualCurrent":
                        this.m2_aggregation_greatest_mode5adc2_residualcurrent = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Greatest/Mode5_Adc2_020mA":
                    case "M2/Aggregation2/Greatest/Mode5_Adc2_020mA":
                        this.m2_aggregation_greatest_mode5_adc2_020ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Greatest/Mode5_Adc2_420mA":
                    case "M2/Aggregation2/Greatest/Mode5_Adc2_420mA":
                        this.m2_aggregation_greatest_mode5_adc2_420ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Greatest/Mode6_Adc3":
                    case "M2/Aggregation2/Greatest/Mode6_Adc3":
                        this.m2_aggregation_greatest_mode6_adc3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Greatest/Mode6_Adc3_020mA":
                    case "M2/Aggregation2/Greatest/Mode6_Adc3_020mA":
                        this.m2_aggregation_greatest_mode6_adc3_020ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Greatest/Mode6_Adc3_420mA":
                    case "M2/Aggregation2/Greatest/Mode6_Adc3_420mA":
                        this.m2_aggregation_greatest_mode6_adc3_420ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // M2 Lowest labels, filling columns 228 to 234, the last of the float
                    // properties.
                    case "M2/Aggregation1/Lowest/Mode4":
                    case "M2/Aggregation2/Lowest/Mode4":
                        this.m2_aggregation_lowest_mode4 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Lowest/Mode5Adc2_ResidualCurrent":
                    case "M2/Aggregation2/Lowest/Mode5Adc2_ResidualCurrent":
                        this.m2_aggregation_lowest_mode5adc2_residualcurrent = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Lowest/Mode5_Adc2_020mA":
                    case "M2/Aggregation2/Lowest/Mode5_Adc2_020mA":
                        this.m2_aggregation_lowest_mode5_adc2_020ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Lowest/Mode5_Adc2_420mA":
                    case "M2/Aggregation2/Lowest/Mode5_Adc2_420mA":
                        this.m2_aggregation_lowest_mode5_adc2_420ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Lowest/Mode6_Adc3":
                    case "M2/Aggregation2/Lowest/Mode6_Adc3":
                        this.m2_aggregation_lowest_mode6_adc3 = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Lowest/Mode6_Adc3_020mA":
                    case "M2/Aggregation2/Lowest/Mode6_Adc3_020mA":
                        this.m2_aggregation_lowest_mode6_adc3_020ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    case "M2/Aggregation1/Lowest/Mode6_Adc3_420mA":
                    case "M2/Aggregation2/Lowest/Mode6_Adc3_420mA":
                        this.m2_aggregation_lowest_mode6_adc3_420ma = values.Values.Values.GetFloatValue(channel, float.NaN);
                        break;
                    // Energy and counter labels have no AggregationN segment, so each property has
                    // one label, not two. The energy values are read with GetDoubleValue and
                    // double.NaN as the second argument, and they stay double: a total of
                    // 12345.678 is written back as 12345.678.
                    case "Energy/Wh/Import/OnPeakTariff/Sum":
                        this.energy_wh_import_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/Wh/Export/OnPeakTariff/Sum":
                        this.energy_wh_export_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    // Counters use GetUIntValue with 0 as the second argument. A counter that
                    // reads 0 and one whose channel never arrived both print as '0'. The largest
                    // value a uint can hold is 4294967295.
                    case "Counter/Universal1":
                        this.counter_universal1 = values.Values.Values.GetUIntValue(channel, 0);
                        break;
                    case "Counter/Universal2":
                        this.counter_universal2 = values.Values.Values.GetUIntValue(channel, 0);
                        break;
                    // Off-peak Wh totals, read the same way as the on-peak ones.
                    case "Energy/Wh/Import/OffPeakTariff/Sum":
                        this.energy_wh_import_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/Wh/Export/OffPeakTariff/Sum":
                        this.energy_wh_export_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    // varh totals for on-peak import and export, read as doubles.
                    case "Energy/varh/Import/OnPeakTariff/Sum":
                        this.energy_varh_import_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/varh/Export/OnPeakTariff/Sum":
                        this.energy_varh_export_onpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    // varh totals for off-peak import and export; these are the last two labels. A
                    // channel not matched by any label above leaves the switch here with no
                    // effect.
                    case "Energy/varh/Import/OffPeakTariff/Sum":
                        this.energy_varh_import_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                    case "Energy/varh/Export/OffPeakTariff/Sum":
                        this.energy_varh_export_offpeaktariff_sum = values.Values.Values.GetDoubleValue(channel, double.NaN);
                        break;
                }
            }
        }


        /// <summary>
        /// Appends the 244 column names, one per property, in the order the value writer emits
        /// them. They are separated by commas, with no quotes, no trailing comma and no line end.
        /// The method only appends, so anything already in builder stays in front. A null builder
        /// throws NullReferenceException.
        /// </summary>
        void IArchiveData.FillColumnNames(StringBuilder builder)
        {
            // The names are the property names exactly, including the trailing underscores that
            // stand in for # in channel names. The list is one literal, so adding or reordering a
            // property means editing this string and the Append sequence in FillColumnValues at
            // the same positions; this class does not check that they agree.
            builder.Append($"ObjectId,Archive,TimestampInS,v_ln_aggregation_value_l1n,v_ln_aggregation_value_l2n,v_ln_aggregation_value_l3n,v_ln_aggregation_value_avg,v_ln_aggregation_greatest_l1n,v_ln_aggregation_greatest_l2n,v_ln_aggregation_greatest_l3n,v_ln_aggregation_greatest_avg,v_ln_aggregation_lowest_l1n,v_ln_aggregation_lowest_l2n,v_ln_aggregation_lowest_l3n,v_ln_aggregation_lowest_avg,v_ll_aggregation_value_l1l2,v_ll_aggregation_value_l2l3,v_ll_aggregation_value_l3l1,v_ll_aggregation_value_avg,v_ll_aggregation_greatest_l1l2,v_ll_aggregation_greatest_l2l3,v_ll_aggregation_greatest_l3l1,v_ll_aggregation_greatest_avg,v_ll_aggregation_lowest_l1l2,v_ll_aggregation_lowest_l2l3,v_ll_aggregation_lowest_l3l1,v_ll_aggregation_lowest_avg,i_aggregation_value_l1,i_aggregation_value_l2,i_aggregation_value_l3,i_aggregation_value_avg,i_aggregation_value_ln,i_aggregation_greatest_l1,i_aggregation_greatest_l2,i_aggregation_greatest_l3,i_aggregation_greatest_avg,i_aggregation_greatest_ln,i_aggregation_lowest_l1,i_aggregation_lowest_l2,i_aggregation_lowest_l3,i_aggregation_lowest_avg,i_aggregation_lowest_ln,power_aggregation_w_value_l1,power_aggregation_w_value_l2,power_aggregation_w_value_l3,power_aggregation_w_value_sum,power_aggregation_w_greatest_l1,power_aggregation_w_greatest_l2,power_aggregation_w_greatest_l3,power_aggregation_w_greatest_sum,power_aggregation_w_lowest_l1,power_aggregation_w_lowest_l2,power_aggregation_w_lowest_l3,power_aggregation_w_lowest_sum,power_aggregation_var_qn_value_l1,power_aggregation_var_qn_value_l2,power_aggregation_var_qn_value_l3,power_aggregation_var_qn_value_sum,power_aggregation_var_qn_greatest_l1,power_aggregation_var_qn_greatest_l2,power_aggregation_var_qn_greatest_l3,power_aggregation_var_qn_greatest_sum,power_aggregation_var_qn_lowest_l1,power_aggregation_var_qn_lowest_l2,power_aggregation_var_qn_lowest_l3,power_aggregation_var_qn_lowest_sum,power_aggregation_var_q1_value_l1,power_aggregation_var_q1_value_l2,power_aggregation_var_q1_value_l3,power_aggregation_var_q1_value_sum,power_aggregation_var_q1_greatest_l1,power_aggregation_var_q1_greatest_l2,power_aggregation_var_q1_greatest_l3,power_aggregation_var_q1_greatest_sum,power_aggregation_var_q1_lowest_l1,power_aggregation_var_q1_lowest_l2,power_aggregation_var_q1_lowest_l3,power_aggregation_var_q1_lowest_sum,power_aggregation_var_qtot_value_l1,power_aggregation_var_qtot_value_l2,power_aggregation_var_qtot_value_l3,power_aggregation_var_qtot_value_sum,power_aggregation_var_qtot_greatest_l1,power_aggregation_var_qtot_greatest_l2,power_aggregation_var_qtot_greatest_l3,power_aggregation_var_qtot_greatest_sum,power_aggregation_var_qtot_lowest_l1,power_aggregation_var_qtot_lowest_l2,power_aggregation_var_qtot_lowest_l3,power_aggregation_var_qtot_lowest_sum,power_aggregation_va_value_l1,power_aggregation_va_value_l2,power_aggregation_va_value_l3,power_aggregation_va_value_sum,power_aggregation_va_greatest_l1,power_aggregation_va_greatest_l2,power_aggregation_va_greatest_l3,power_aggregation_va_greatest_sum,power_aggregation_va_lowest_l1,power_aggregation_va_lowest_l2,power_aggregation_va_lowest_l3,power_aggregation_va_lowest_sum,power_aggregation_factor_value_l1,power_aggregation_factor_value_l2,power_aggregation_factor_value_l3,power_aggregation_factor_value_sum,power_aggregation_factor_greatest_l1,power_aggregation_factor_greatest_l2,power_aggregation_factor_greatest_l3,power_aggregation_factor_greatest_sum,power_aggregation_factor_lowest_l1,power_aggregation_factor_lowest_l2,power_aggregation_factor_lowest_l3,power_aggregation_factor_lowest_sum,frequency_aggregation_inst_value_common,frequency_aggregation_inst_greatest_common,frequency_aggregation_inst_lowest_common,phaseshift_aggregation_phaseangle_value_l1,phaseshift_aggregation_phaseangle_value_l2,phaseshift_aggregation_phaseangle_value_l3,phaseshift_aggregation_phaseangle_greatest_l1,phaseshift_aggregation_phaseangle_greatest_l2,phaseshift_aggregation_phaseangle_greatest_l3,phaseshift_aggregation_phaseangle_lowest_l1,phaseshift_aggregation_phaseangle_lowest_l2,phaseshift_aggregation_phaseangle_lowest_l3,phaseshift_aggregation_cosphi_value_l1,phaseshift_aggregation_cosphi_value_l2,phaseshift_aggregation_cosphi_value_l3,phaseshift_aggregation_cosphi_greatest_l1,phaseshift_aggregation_cosphi_greatest_l2,phaseshift_aggregation_cosphi_greatest_l3,phaseshift_aggregation_cosphi_lowest_l1,phaseshift_aggregation_cosphi_lowest_l2,phaseshift_aggregation_cosphi_lowest_l3,threephasesystem_aggregation_value_sysanglel1l1,threephasesystem_aggregation_value_sysanglel1l2,threephasesystem_aggregation_value_sysanglel1l3,threephasesystem_aggregation_value_v_amplbal_,threephasesystem_aggregation_value_v_bal_,threephasesystem_aggregation_value_i_amplbal_,threephasesystem_aggregation_value_i_bal_,threephasesystem_aggregation_greatest_sysanglel1l1,threephasesystem_aggregation_greatest_sysanglel1l2,threephasesystem_aggregation_greatest_sysanglel1l3,threephasesystem_aggregation_greatest_v_amplbal_,threephasesystem_aggregation_greatest_v_bal_,threephasesystem_aggregation_greatest_i_amplbal_,threephasesystem_aggregation_greatest_i_bal_,threephasesystem_aggregation_lowest_sysanglel1l1,threephasesystem_aggregation_lowest_sysanglel1l2,threephasesystem_aggregation_lowest_sysanglel1l3,threephasesystem_aggregation_lowest_v_amplbal_,threephasesystem_aggregation_lowest_v_bal_,threephasesystem_aggregation_lowest_i_amplbal_,threephasesystem_aggregation_lowest_i_bal_,thd_aggregation_v_ln_inst_value_l1n_,thd_aggregation_v_ln_inst_value_l2n_,thd_aggregation_v_ln_inst_value_l3n_,thd_aggregation_v_ln_inst_greatest_l1n_,thd_aggregation_v_ln_inst_greatest_l2n_,thd_aggregation_v_ln_inst_greatest_l3n_,thd_aggregation_v_ln_inst_lowest_l1n_,thd_aggregation_v_ln_inst_lowest_l2n_,thd_aggregation_v_ln_inst_lowest_l3n_,thd_aggregation_v_ll_inst_value_l1l2_,thd_aggregation_v_ll_inst_value_l2l3_,thd_aggregation_v_ll_inst_value_l3l1_,thd_aggregation_v_ll_inst_greatest_l1l2_,thd_aggregation_v_ll_inst_greatest_l2l3_,thd_aggregation_v_ll_inst_greatest_l3l1_,thd_aggregation_v_ll_inst_lowest_l1l2_,thd_aggregation_v_ll_inst_lowest_l2l3_,thd_aggregation_v_ll_inst_lowest_l3l1_,thd_aggregation_i_inst_value_l1_,thd_aggregation_i_inst_value_l2_,thd_aggregation_i_inst_value_l3_,thd_aggregation_i_inst_greatest_l1_,thd_aggregation_i_inst_greatest_l2_,thd_aggregation_i_inst_greatest_l3_,thd_aggregation_i_inst_lowest_l1_,thd_aggregation_i_inst_lowest_l2_,thd_aggregation_i_inst_lowest_l3_,thd_aggregation_distortion_i_inst_value_l1,thd_aggregation_distortion_i_inst_value_l2,thd_aggregation_distortion_i_inst_value_l3,thd_aggregation_distortion_i_inst_greatest_l1,thd_aggregation_distortion_i_inst_greatest_l2,thd_aggregation_distortion_i_inst_greatest_l3,thd_aggregation_distortion_i_inst_lowest_l1,thd_aggregation_distortion_i_inst_lowest_l2,thd_aggregation_distortion_i_inst_lowest_l3,m1_aggregation_value_mode4,m1_aggregation_value_mode5_centralgroundingpointcurrent,m1_aggregation_value_mode5_020ma,m1_aggregation_value_mode5_420ma,m1_aggregation_value_mode6_centralgroundingpointcurrent,m1_aggregation_value_mode6_020ma,m1_aggregation_value_mode6_420ma,m1_aggregation_greatest_mode4,m1_aggregation_greatest_mode5_centralgroundingpointcurrent,m1_aggregation_greatest_mode5_020ma,m1_aggregation_greatest_mode5_420ma,m1_aggregation_greatest_mode6_centralgroundingpointcurrent,m1_aggregation_greatest_mode6_020ma,m1_aggregation_greatest_mode6_420ma,m1_aggregation_lowest_mode4,m1_aggregation_lowest_mode5_centralgroundingpointcurrent,m1_aggregation_lowest_mode5_020ma,m1_aggregation_lowest_mode5_420ma,m1_aggregation_lowest_mode6_centralgroundingpointcurrent,m1_aggregation_lowest_mode6_020ma,m1_aggregation_lowest_mode6_420ma,m2_aggregation_value_mode4,m2_aggregation_value_mode5adc2_residualcurrent,m2_aggregation_value_mode5_adc2_020ma,m2_aggregation_value_mode5_adc2_420ma,m2_aggregation_value_mode6_adc3,m2_aggregation_value_mode6_adc3_020ma,m2_aggregation_value_mode6_adc3_420ma,m2_aggregation_greatest_mode4,m2_aggregation_greatest_mode5adc2_residualcurrent,m2_aggregation_greatest_mode5_adc2_020ma,m2_aggregation_greatest_mode5_adc2_420ma,m2_aggregation_greatest_mode6_adc3,m2_aggregation_greatest_mode6_adc3_020ma,m2_aggregation_greatest_mode6_adc3_420ma,m2_aggregation_lowest_mode4,m2_aggregation_lowest_mode5adc2_residualcurrent,m2_aggregation_lowest_mode5_adc2_020ma,m2_aggregation_lowest_mode5_adc2_420ma,m2_aggregation_lowest_mode6_adc3,m2_aggregation_lowest_mode6_adc3_020ma,m2_aggregation_lowest_mode6_adc3_420ma,energy_wh_import_onpeaktariff_sum,energy_wh_export_onpeaktariff_sum,counter_universal1,counter_universal2,energy_wh_import_offpeaktariff_sum,energy_wh_export_offpeaktariff_sum,energy_varh_import_onpeaktariff_sum,energy_varh_export_onpeaktariff_sum,energy_varh_import_offpeaktariff_sum,energy_varh_export_offpeaktariff_sum");
        }

        /// <summary>
        /// Appends one row of 244 values in the header's order. Each value is wrapped in single
        /// quotes and separated by commas, with no trailing comma or line end. It reads only the
        /// current properties, so Fill has to run first for the row to reflect channels. On a fresh
        /// instance without Fill, every measurement value comes out as '0'.
        /// </summary>
        void IArchiveData.FillColumnValues(StringBuilder builder)
        {
            // The three key values use string interpolation with no explicit culture. With Archive
            // 2 and TimestampInS 3600, this appends the ObjectId text in quotes, then '2','3600',
            // and the comma after the third value separates it from the first measurement.
            builder.Append($"'{this.ObjectId}','{this.Archive}','{this.TimestampInS}',");
            // Each measurement value is formatted with CultureInfo.InvariantCulture, so the
            // decimal separator is a dot whatever the thread culture. Under a culture such as
            // de-DE, 230.5 would print as 230,5 and clash with the comma separators. With the
            // invariant culture, a float of 230.5 appends '230.5', and NaN appends 'NaN'.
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
            // V_LL values, columns 16 to 27, in the same order as their names in the header.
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
            builder.Append("'" + i_aggregation_value_ln.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_avg.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_greatest_ln.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_avg.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + i_aggregation_lowest_ln.ToString(CultureInfo.InvariantCulture) + "',");
            // Power values start here at column 43: W, then var/Qn, var/Q1, var/Qtot, VA and
            // Factor, twelve each, ending at column 114.
            builder.Append("'" + power_aggregation_w_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_w_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_w_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_w_value_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_w_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_w_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_w_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_w_greatest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_w_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_w_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_w_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_w_lowest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // var/Qn values, columns 55 to 66.
            builder.Append("'" + power_aggregation_var_qn_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qn_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qn_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qn_value_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qn_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qn_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qn_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qn_greatest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qn_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qn_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qn_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qn_lowest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // var/Q1 values, columns 67 to 78.
            builder.Append("'" + power_aggregation_var_q1_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_q1_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_q1_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_q1_value_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_q1_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_q1_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_q1_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_q1_greatest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_q1_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_q1_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_q1_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_q1_lowest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // var/Qtot values, columns 79 to 90.
            builder.Append("'" + power_aggregation_var_qtot_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qtot_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qtot_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qtot_value_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qtot_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qtot_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qtot_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qtot_greatest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qtot_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qtot_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qtot_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_var_qtot_lowest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // VA values, columns 91 to 102.
            builder.Append("'" + power_aggregation_va_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_va_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_va_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_va_value_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_va_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_va_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_va_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_va_greatest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_va_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_va_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_va_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_va_lowest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // Factor values, columns 103 to 114.
            builder.Append("'" + power_aggregation_factor_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_factor_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_factor_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_factor_value_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_factor_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_factor_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_factor_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_factor_greatest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_factor_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_factor_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_factor_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + power_aggregation_factor_lowest_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // Frequency values, columns 115 to 117: the value, greatest and lowest of the single
            // Common entry.
            builder.Append("'" + frequency_aggregation_inst_value_common.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + frequency_aggregation_inst_greatest_common.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + frequency_aggregation_inst_lowest_common.ToString(CultureInfo.InvariantCulture) + "',");
            // PhaseAngle values, columns 118 to 126, followed by the CosPhi values in columns 127
            // to 135.
            builder.Append("'" + phaseshift_aggregation_phaseangle_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_phaseangle_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_phaseangle_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_phaseangle_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_phaseangle_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_phaseangle_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_phaseangle_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_phaseangle_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_phaseangle_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_cosphi_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_cosphi_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_cosphi_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_cosphi_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_cosphi_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_cosphi_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_cosphi_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_cosphi_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + phaseshift_aggregation_cosphi_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            // ThreePhaseSystem values, columns 136 to 156, seven per statistic. The balance
            // entries, whose channel names end in #, are written from the underscore-suffixed
            // properties.
            builder.Append("'" + threephasesystem_aggregation_value_sysanglel1l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_value_sysanglel1l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_value_sysanglel1l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_value_v_amplbal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_value_v_bal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_value_i_amplbal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_value_i_bal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_greatest_sysanglel1l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_greatest_sysanglel1l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_greatest_sysanglel1l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_greatest_v_amplbal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_greatest_v_bal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_greatest_i_amplbal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_greatest_i_bal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_lowest_sysanglel1l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_lowest_sysanglel1l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_lowest_sysanglel1l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_lowest_v_amplbal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_lowest_v_bal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_lowest_i_amplbal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + threephasesystem_aggregation_lowest_i_bal_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ln_inst_value_l1n_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ln_inst_value_l2n_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ln_inst_value_l3n_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ln_inst_greatest_l1n_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ln_inst_greatest_l2n_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ln_inst_greatest_l3n_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ln_inst_lowest_l1n_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ln_inst_lowest_l2n_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ln_inst_lowest_l3n_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ll_inst_value_l1l2_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ll_inst_value_l2l3_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ll_inst_value_l3l1_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ll_inst_greatest_l1l2_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ll_inst_greatest_l2l3_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ll_inst_greatest_l3l1_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ll_inst_lowest_l1l2_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ll_inst_lowest_l2l3_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_v_ll_inst_lowest_l3l1_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_i_inst_value_l1_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_i_inst_value_l2_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_i_inst_value_l3_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_i_inst_greatest_l1_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_i_inst_greatest_l2_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_i_inst_greatest_l3_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_i_inst_lowest_l1_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_i_inst_lowest_l2_.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_i_inst_lowest_l3_.ToString(CultureInfo.InvariantCulture) + "',");
            // Distortion_I values, columns 184 to 192.
            builder.Append("'" + thd_aggregation_distortion_i_inst_value_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_distortion_i_inst_value_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_distortion_i_inst_value_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_distortion_i_inst_greatest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_distortion_i_inst_greatest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_distortion_i_inst_greatest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_distortion_i_inst_lowest_l1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_distortion_i_inst_lowest_l2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + thd_aggregation_distortion_i_inst_lowest_l3.ToString(CultureInfo.InvariantCulture) + "',");
            // M1 values, columns 193 to 213.
            builder.Append("'" + m1_aggregation_value_mode4.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_value_mode5_centralgroundingpointcurrent.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_value_mode5_020ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_value_mode5_420ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_value_mode6_centralgroundingpointcurrent.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_value_mode6_020ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_value_mode6_420ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_greatest_mode4.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_greatest_mode5_centralgroundingpointcurrent.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_greatest_mode5_020ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_greatest_mode5_420ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_greatest_mode6_centralgroundingpointcurrent.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_greatest_mode6_020ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_greatest_mode6_420ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_lowest_mode4.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_lowest_mode5_centralgroundingpointcurrent.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_lowest_mode5_020ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_lowest_mode5_420ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_lowest_mode6_centralgroundingpointcurrent.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_lowest_mode6_020ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m1_aggregation_lowest_mode6_420ma.ToString(CultureInfo.InvariantCulture) + "',");
            // M2 values, columns 214 to 234, the last float columns.
            builder.Append("'" + m2_aggregation_value_mode4.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_value_mode5adc2_residualcurrent.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_value_mode5_adc2_020ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_value_mode5_adc2_420ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_value_mode6_adc3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_value_mode6_adc3_020ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_value_mode6_adc3_420ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_greatest_mode4.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_greatest_mode5adc2_residualcurrent.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_greatest_mode5_adc2_020ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_greatest_mode5_adc2_420ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_greatest_mode6_adc3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_greatest_mode6_adc3_020ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_greatest_mode6_adc3_420ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_lowest_mode4.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_lowest_mode5adc2_residualcurrent.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_lowest_mode5_adc2_020ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_lowest_mode5_adc2_420ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_lowest_mode6_adc3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_lowest_mode6_adc3_020ma.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + m2_aggregation_lowest_mode6_adc3_420ma.ToString(CultureInfo.InvariantCulture) + "',");
            // Energy doubles use the same invariant formatting. A double keeps more digits than
            // the floats above, so a total such as 123456789.5 prints in full rather than rounded
            // to float precision.
            builder.Append("'" + energy_wh_import_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_wh_export_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // Counters are uint. Invariant formatting of an integer gives plain digits with no
            // group separators, so 4294967295 appends '4294967295'.
            builder.Append("'" + counter_universal1.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + counter_universal2.ToString(CultureInfo.InvariantCulture) + "',");
            // Off-peak Wh and then the four varh totals, columns 239 to 244.
            builder.Append("'" + energy_wh_import_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_wh_export_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_varh_import_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_varh_export_onpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + energy_varh_import_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "',");
            // The last value closes its quote without a comma, so the row holds 243 commas for its
            // 244 values, the same count as the header. Any separator or line end between rows is
            // left to the caller.
            builder.Append("'" + energy_varh_export_offpeaktariff_sum.ToString(CultureInfo.InvariantCulture) + "'");
        }
    }

}
