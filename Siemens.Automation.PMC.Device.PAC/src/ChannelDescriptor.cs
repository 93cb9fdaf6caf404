/*
 * Derives an integer minimum and maximum range for one measurement channel from the device's
 * PrimaryVoltage, SecondaryVoltage and PrimaryCurrent properties. InitAsync must run first: it
 * reads those properties and then calls AdjustValues, which picks the limits by the channel's
 * exact name. Voltage, current and power channels are scaled through the helper formulas. Angle,
 * factor, distortion, balance, frequency and counter channels get fixed ranges. MinValue and
 * MaxValue wrap the stored integers in a new ExtremeValue on each read, so they reflect the limits
 * from the last InitAsync.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC
{
    public class ChannelDescriptor
    {
        #region Fields

        /// <summary>
        /// Computed once; it scales the V_LN limits up for the V_LL channels and divides the
        /// primary voltage in GetMaxUphn.
        /// </summary>
        private static readonly float _squareRoot3 = (float) Math.Sqrt(3);

        /// <summary>
        /// This 480, multiplied by the primary/secondary ratio, is the base for 5 % in GetMinUphn
        /// and for 120 %/√3 in the fallback of GetMaxUphn.
        /// </summary>
        private const float Us_PH_N_MAXf = 480.0f;

        private IChannel _channel;
        /// <summary>
        /// All three values stay 0 when their property is missing on the first call, and keep their
        /// previous value on a later call.
        /// </summary>
        private float _primaryVoltage;
        private float _secondaryVoltage;
        private float _primaryCurrent;
        /// <summary>
        /// Both limits are truncated from float formulas. They stay 0 until InitAsync runs with a
        /// non-null channel.
        /// </summary>
        private int _minLimit;
        private int _maxLimit;

        #endregion

        #region Properties

        public ExtremeValue MinValue => new ExtremeValue(_minLimit);

        public ExtremeValue MaxValue => new ExtremeValue(_maxLimit);

        #endregion

        #region Methods

        /// <summary>
        /// A null channel returns at once, leaving every field and both limits unchanged. The
        /// device must implement IParameterSetContainer, or the explicit cast throws.
        /// </summary>
        public async Task InitAsync(IChannel channel, IDevice device)
        {
            if (channel == null)
            {
                return;
            }

            _channel = channel;

            var properties = await ((IParameterSetContainer) device).GetPropertiesAsync().ConfigureAwait(false);
            var primaryVoltageProperty = properties.Get<IProperty>("PrimaryVoltage");
            if (primaryVoltageProperty != null)
            {
                _primaryVoltage = primaryVoltageProperty.Value.ToFloat();
            }

            var secondaryVoltageProperty = properties.Get<IProperty>("SecondaryVoltage");
            // Without a SecondaryVoltage property the secondary value copies the primary one, so
            // for any nonzero primary voltage the primary/secondary ratio in the voltage formulas
            // is 1.
            _secondaryVoltage = (secondaryVoltageProperty != null) ? secondaryVoltageProperty.Value.ToFloat() : _primaryVoltage;


            var primaryCurrentProperty = properties.Get<IProperty>("PrimaryCurrent");
            if (primaryCurrentProperty != null)
            {
                _primaryCurrent = primaryCurrentProperty.Value.ToFloat();
            }

            // Runs last because the limits need the channel name and all three values read above.
            AdjustValues();
        }

        /// <summary>
        /// Matches the channel name exactly and case-sensitively. Any unlisted name, including one
        /// differing only by a trailing "#", falls to the default range of 1 to 1000.
        /// </summary>
        private void AdjustValues()
        {
            switch (_channel.Name)
            {
                case "V_LN/Inst/Value/L1N":
                case "V_LN/Inst/Value/L2N":
                case "V_LN/Inst/Value/L3N":
                case "V_LN/Inst/Value/AVG":

                case "V_LN/Sliding/Value/L1N":
                case "V_LN/Sliding/Value/L2N":
                case "V_LN/Sliding/Value/L3N":
                    
                case "HV_LN/1/Inst/Value/L1N":
                case "HV_LN/1/Inst/Value/L2N":
                case "HV_LN/1/Inst/Value/L3N":
                    // Example with primary and secondary voltage 400: the max is 400·1.2/√3 ≈
                    // 277.1, truncated to 277. The min is 1·480·0.05 = 24.
                    _maxLimit = (int)GetMaxUphn();
                    _minLimit = (int)GetMinUphn();
                    break;

                case "V_LL/Inst/Value/L1L2":
                case "V_LL/Inst/Value/L2L3":
                case "V_LL/Inst/Value/L3L1":
                case "V_LL/Inst/Value/AVG":

                case "V_LL/Sliding/Value/L1L2":
                case "V_LL/Sliding/Value/L2L3":
                case "V_LL/Sliding/Value/L3L1":
                    
                case "HV_LL/1/Inst/Value/L1L2":
                case "HV_LL/1/Inst/Value/L2L3":
                case "HV_LL/1/Inst/Value/L3L1":
                    // The V_LL channels take the V_LN limits times √3. With 400 V the max is
                    // 277.1·1.732 ≈ 480, and the min is 24·1.732 ≈ 41.6, truncated to 41.
                    _maxLimit = (int)(GetMaxUphn() * _squareRoot3);
                    _minLimit = (int)(GetMinUphn() * _squareRoot3);
                    break;

                case "I/Inst/Value/L1":
                case "I/Inst/Value/L2":
                case "I/Inst/Value/L3":
                case "I/Inst/Value/LN":
                case "I/Inst/Value/AVG":

                case "I/Sliding/Value/L1":
                case "I/Sliding/Value/L2":
                case "I/Sliding/Value/L3":
                case "I/Sliding/Value/LN":
                case "THD/Distortion_I/Inst/Value/L1":
                case "THD/Distortion_I/Inst/Value/L2":
                case "THD/Distortion_I/Inst/Value/L3":
                    // With primary current 100 the max is 100·1.2 + 1 = 121 and the min is
                    // 100·0.01 = 1. A product of exactly 120 also ends at 121.
                    _maxLimit = (int)(GetMaxI() + 1.0f);    // Use ceiling instead of simple cut of decimals
                    _minLimit = (int)GetMinI();
                    break;

                case "Power/VA/Inst/Value/L1":
                case "Power/VA/Inst/Value/L2":
                case "Power/VA/Inst/Value/L3":
                    
                case "Power/VA/Sliding/Value/L1":
                case "Power/VA/Sliding/Value/L2":
                case "Power/VA/Sliding/Value/L3":
                    // The per-phase VA max is GetMaxI·GetMaxUphn, e.g. 120·277.1 ≈ 33255.
                    // SetMaxLimit caps it at int.MaxValue, while the min (120·0.01… here 1·24 =
                    // 24) is cast directly.
                    SetMaxLimit(GetMaxS());
                    _minLimit = (int)GetMinS();
                    break;

                case "Power/VA/Inst/Value/Sum":
                    
                case "Power/VA/Sliding/Value/Sum":
                    // Sum channels triple the per-phase max, e.g. 3·33255 ≈ 99766, and keep the
                    // per-phase min.
                    SetMaxLimit(GetMaxS() * 3.0f);
                    _minLimit = (int)GetMinS();
                    break;

                case "Power/W/Inst/Value/L1":
                case "Power/W/Inst/Value/L2":
                case "Power/W/Inst/Value/L3":

                case "Power/var/Qn/Inst/Value/L1":
                case "Power/var/Qn/Inst/Value/L2":
                case "Power/var/Qn/Inst/Value/L3":

                case "Power/var/Q1/Inst/Value/L1":
                case "Power/var/Q1/Inst/Value/L2":
                case "Power/var/Q1/Inst/Value/L3":
                    
                case "Power/W/Sliding/Value/L1":
                case "Power/W/Sliding/Value/L2":
                case "Power/W/Sliding/Value/L3":
                    
                case "Power/var/Qn/Sliding/Value/L1":
                case "Power/var/Qn/Sliding/Value/L2":
                case "Power/var/Qn/Sliding/Value/L3":
                    
                case "Power/var/Q1/Sliding/Value/L1":
                case "Power/var/Q1/Sliding/Value/L2":
                case "Power/var/Q1/Sliding/Value/L3":
                    // These W and var channels use the per-phase VA max and mirror it below zero,
                    // e.g. −33255 to 33255. If the max was capped, the min is −int.MaxValue, which
                    // still fits in an int.
                    SetMaxLimit(GetMaxS());
                    _minLimit = -_maxLimit;
                    break;    

                case "Power/var/Qtot/Inst/Value/L1":
                case "Power/var/Qtot/Inst/Value/L2":
                case "Power/var/Qtot/Inst/Value/L3":
                
                case "Power/var/Qtot/Sliding/Value/L1":
                case "Power/var/Qtot/Sliding/Value/L2":
                case "Power/var/Qtot/Sliding/Value/L3":
                    // Qtot channels keep the same max but start at 0 instead of mirroring.
                    SetMaxLimit(GetMaxS());
                    _minLimit = 0;
                    break; 
                    
                case "Power/W/Inst/Value/Sum":
                   
                case "Power/var/Qn/Inst/Value/Sum":
                   
                case "Power/var/Q1/Inst/Value/Sum":
                    
                case "Power/W/Sliding/Value/Sum":
                    
                case "Power/var/Qn/Sliding/Value/Sum":
                    
                case "Power/var/Q1/Sliding/Value/Sum":
                    // The summed W, Qn and Q1 channels combine the tripled max with a mirrored
                    // min, e.g. −99766 to 99766.
                    SetMaxLimit(GetMaxS() * 3.0f);
                    _minLimit = -_maxLimit;
                    break;
                case "Power/var/Qtot/Inst/Value/Sum":
                   
                case "Power/var/Qtot/Sliding/Value/Sum":
                    // The Qtot sums take the tripled max with 0 as min.
                    SetMaxLimit(GetMaxS() * 3.0f);
                    _minLimit = 0;
                    break;

                case "Power/Factor/Inst/Value/L1":
                case "Power/Factor/Inst/Value/L2":
                case "Power/Factor/Inst/Value/L3":
                case "Power/Factor/Inst/Value/AVG":

                case "Power/Factor/Sliding/Value/L1":
                case "Power/Factor/Sliding/Value/L2":
                case "Power/Factor/Sliding/Value/L3":
                case "Power/Factor/Sliding/Value/AVG":
                    // From here on the ranges are fixed and do not depend on the device
                    // properties. The Power/Factor channels span 0 to 1.
                    _maxLimit = 1;
                    _minLimit = 0;
                    break;

                case "ThreePhaseSystem/Value/SysAngleL1L1":
                case "ThreePhaseSystem/Value/SysAngleL1L2":
                case "ThreePhaseSystem/Value/SysAngleL1L3":
                    // The system angle channels run entirely below zero, from −360 to −1.
                    _maxLimit = -1;
                    _minLimit = -360;
                    break;

                case "PhaseShift/PhaseAngle/Value/L1":
                case "PhaseShift/PhaseAngle/Value/L2":
                case "PhaseShift/PhaseAngle/Value/L3":
                    // Phase angle spans −180 to 180.
                    _maxLimit = 180;
                    _minLimit = -_maxLimit;
                    break;

                case "PhaseShift/CosPhi/Value/L1":
                case "PhaseShift/CosPhi/Value/L2":
                case "PhaseShift/CosPhi/Value/L3":
                    // CosPhi spans −1 to 1.
                    _maxLimit = 1;
                    _minLimit = -_maxLimit;
                    break;

                case "THD/V_LN/Inst/Value/L1N#":
                case "THD/V_LN/Inst/Value/L2N#":
                case "THD/V_LN/Inst/Value/L3N#":

                case "THD/I/Inst/Value/L1#":
                case "THD/I/Inst/Value/L2#":
                case "THD/I/Inst/Value/L3#":

                case "THD/V_LL/Inst/Value/L1L2#":
                case "THD/V_LL/Inst/Value/L2L3#":
                case "THD/V_LL/Inst/Value/L3L1#":
                    // The "#" is part of the channel name. These THD channels range from 1 to 200,
                    // while the THD/Distortion_I channels without "#" use the current limits
                    // above.
                    _maxLimit = 200;
                    _minLimit = 1;
                    break;

                case "ThreePhaseSystem/Value/V_Bal#":
                case "ThreePhaseSystem/Value/I_Bal#":
                case "ThreePhaseSystem/Value/V_AmplBal#":
                case "ThreePhaseSystem/Value/I_AmplBal#":
                case "ThreePhaseSystem/V_AmplBal#":
                case "ThreePhaseSystem/I_AmplBal#":
                    // Every balance channel listed here, with or without "Value/" in its path,
                    // ranges from 1 to 99.
                    _maxLimit = 99;
                    _minLimit = 1;
                    break;

                case "Frequency/Inst/Value/Common":
                    // Frequency gets a fixed window of 45 to 65.
                    _maxLimit = 65;
                    _minLimit = 45;
                    break;

                case "HI/1/Inst/Value/L1":
                case "HI/1/Inst/Value/L2":
                case "HI/1/Inst/Value/L3":
                case "HI/3/Inst/Value/L1":
                case "HI/3/Inst/Value/L2":
                case "HI/3/Inst/Value/L3":
                case "HI/5/Inst/Value/L1":
                case "HI/5/Inst/Value/L2":
                case "HI/5/Inst/Value/L3":
                case "HI/7/Inst/Value/L1":
                case "HI/7/Inst/Value/L2":
                case "HI/7/Inst/Value/L3":
                case "HI/9/Inst/Value/L1":
                case "HI/9/Inst/Value/L2":
                case "HI/9/Inst/Value/L3":
                case "HI/11/Inst/Value/L1":
                case "HI/11/Inst/Value/L2":
                case "HI/11/Inst/Value/L3":
                case "HI/13/Inst/Value/L1":
                case "HI/13/Inst/Value/L2":
                case "HI/13/Inst/Value/L3":
                case "HI/15/Inst/Value/L1":
                case "HI/15/Inst/Value/L2":
                case "HI/15/Inst/Value/L3":
                case "HI/17/Inst/Value/L1":
                case "HI/17/Inst/Value/L2":
                case "HI/17/Inst/Value/L3":
                case "HI/19/Inst/Value/L1":
                case "HI/19/Inst/Value/L2":
                case "HI/19/Inst/Value/L3":
                case "HI/21/Inst/Value/L1":
                case "HI/21/Inst/Value/L2":
                case "HI/21/Inst/Value/L3":
                case "HI/23/Inst/Value/L1":
                case "HI/23/Inst/Value/L2":
                case "HI/23/Inst/Value/L3":
                case "HI/25/Inst/Value/L1":
                case "HI/25/Inst/Value/L2":
                case "HI/25/Inst/Value/L3":
                case "HI/27/Inst/Value/L1":
                case "HI/27/Inst/Value/L2":
                case "HI/27/Inst/Value/L3":
                case "HI/29/Inst/Value/L1":
                case "HI/29/Inst/Value/L2":
                case "HI/29/Inst/Value/L3":
                case "HI/31/Inst/Value/L1":
                case "HI/31/Inst/Value/L2":
                case "HI/31/Inst/Value/L3":
                    // Odd-order HI channels 1 to 31 reuse the phase current limits, e.g. 1 to 121
                    // with primary current 100.
                    _maxLimit = (int)(GetMaxI() + 1.0f);    // Use ceiling instead of simple cut of decimals
                    _minLimit = (int)GetMinI();
                    break;

                case "HV_LN/3/Inst/Value/L1N#":
                case "HV_LN/3/Inst/Value/L2N#":
                case "HV_LN/3/Inst/Value/L3N#":
                case "HV_LN/5/Inst/Value/L1N#":
                case "HV_LN/5/Inst/Value/L2N#":
                case "HV_LN/5/Inst/Value/L3N#":
                case "HV_LN/7/Inst/Value/L1N#":
                case "HV_LN/7/Inst/Value/L2N#":
                case "HV_LN/7/Inst/Value/L3N#":
                case "HV_LN/9/Inst/Value/L1N#":
                case "HV_LN/9/Inst/Value/L2N#":
                case "HV_LN/9/Inst/Value/L3N#":
                case "HV_LN/11/Inst/Value/L1N#":
                case "HV_LN/11/Inst/Value/L2N#":
                case "HV_LN/11/Inst/Value/L3N#":
                case "HV_LN/13/Inst/Value/L1N#":
                case "HV_LN/13/Inst/Value/L2N#":
                case "HV_LN/13/Inst/Value/L3N#":
                case "HV_LN/15/Inst/Value/L1N#":
                case "HV_LN/15/Inst/Value/L2N#":
                case "HV_LN/15/Inst/Value/L3N#":
                case "HV_LN/17/Inst/Value/L1N#":
                case "HV_LN/17/Inst/Value/L2N#":
                case "HV_LN/17/Inst/Value/L3N#":
                case "HV_LN/19/Inst/Value/L1N#":
                case "HV_LN/19/Inst/Value/L2N#":
                case "HV_LN/19/Inst/Value/L3N#":
                case "HV_LN/21/Inst/Value/L1N#":
                case "HV_LN/21/Inst/Value/L2N#":
                case "HV_LN/21/Inst/Value/L3N#":
                case "HV_LN/23/Inst/Value/L1N#":
                case "HV_LN/23/Inst/Value/L2N#":
                case "HV_LN/23/Inst/Value/L3N#":
                case "HV_LN/25/Inst/Value/L1N#":
                case "HV_LN/25/Inst/Value/L2N#":
                case "HV_LN/25/Inst/Value/L3N#":
                case "HV_LN/27/Inst/Value/L1N#":
                case "HV_LN/27/Inst/Value/L2N#":
                case "HV_LN/27/Inst/Value/L3N#":
                case "HV_LN/29/Inst/Value/L1N#":
                case "HV_LN/29/Inst/Value/L2N#":
                case "HV_LN/29/Inst/Value/L3N#":
                case "HV_LN/31/Inst/Value/L1N#":
                case "HV_LN/31/Inst/Value/L2N#":
                case "HV_LN/31/Inst/Value/L3N#":

                case "HV_LL/3/Inst/Value/L1L2#":
                case "HV_LL/3/Inst/Value/L2L3#":
                case "HV_LL/3/Inst/Value/L3L1#":
                case "HV_LL/5/Inst/Value/L1L2#":
                case "HV_LL/5/Inst/Value/L2L3#":
                case "HV_LL/5/Inst/Value/L3L1#":
                case "HV_LL/7/Inst/Value/L1L2#":
                case "HV_LL/7/Inst/Value/L2L3#":
                case "HV_LL/7/Inst/Value/L3L1#":
                case "HV_LL/9/Inst/Value/L1L2#":
                case "HV_LL/9/Inst/Value/L2L3#":
                case "HV_LL/9/Inst/Value/L3L1#":
                case "HV_LL/11/Inst/Value/L1L2#":
                case "HV_LL/11/Inst/Value/L2L3#":
                case "HV_LL/11/Inst/Value/L3L1#":
                case "HV_LL/13/Inst/Value/L1L2#":
                case "HV_LL/13/Inst/Value/L2L3#":
                case "HV_LL/13/Inst/Value/L3L1#":
                case "HV_LL/15/Inst/Value/L1L2#":
                case "HV_LL/15/Inst/Value/L2L3#":
                case "HV_LL/15/Inst/Value/L3L1#":
                case "HV_LL/17/Inst/Value/L1L2#":
                case "HV_LL/17/Inst/Value/L2L3#":
                case "HV_LL/17/Inst/Value/L3L1#":
                case "HV_LL/19/Inst/Value/L1L2#":
                case "HV_LL/19/Inst/Value/L2L3#":
                case "HV_LL/19/Inst/Value/L3L1#":
                case "HV_LL/21/Inst/Value/L1L2#":
                case "HV_LL/21/Inst/Value/L2L3#":
                case "HV_LL/21/Inst/Value/L3L1#":
                case "HV_LL/23/Inst/Value/L1L2#":
                case "HV_LL/23/Inst/Value/L2L3#":
                case "HV_LL/23/Inst/Value/L3L1#":
                case "HV_LL/25/Inst/Value/L1L2#":
                case "HV_LL/25/Inst/Value/L2L3#":
                case "HV_LL/25/Inst/Value/L3L1#":
                case "HV_LL/27/Inst/Value/L1L2#":
                case "HV_LL/27/Inst/Value/L2L3#":
                case "HV_LL/27/Inst/Value/L3L1#":
                case "HV_LL/29/Inst/Value/L1L2#":
                case "HV_LL/29/Inst/Value/L2L3#":
                case "HV_LL/29/Inst/Value/L3L1#":
                case "HV_LL/31/Inst/Value/L1L2#":
                case "HV_LL/31/Inst/Value/L2L3#":
                case "HV_LL/31/Inst/Value/L3L1#":
                    // HV channels of orders 3 to 31 with "#" range from 0 to 200, unlike the THD
                    // group, which starts at 1. The HV channels of order 1 without "#" use the
                    // voltage limits above.
                    _maxLimit = 200;
                    _minLimit = 0;
                    break;

                case "Counter/ProcessOperatingHours":
                    // The counter gets a fixed range starting at 0.
                    _maxLimit = 235929232;
                    _minLimit = 0;
                    break;

                default:
                    // The fallback range for every name not listed above.
                    _maxLimit = 1000;
                    _minLimit = 1;
                    break;
            }
        }

        /// <summary>
        /// 120 % of the primary current. Without a PrimaryCurrent property this is 0, so every
        /// current-based max becomes 1 after the +1 and every min becomes 0.
        /// </summary>
        private float GetMaxI()
        {
            return (float)(_primaryCurrent * 1.2);
        }

        /// <summary>
        /// 1 % of the primary current, e.g. 1 for a primary current of 100.
        /// </summary>
        private float GetMinI()
        {
            return (float)(_primaryCurrent * 0.01);
        }

        /// <summary>
        /// Starts from 120 % of the primary voltage over √3. When that falls below the minimum, it
        /// switches to the ratio-based value: e.g. primary and secondary 20 give 13.86 &lt; 24, so
        /// the result becomes 1·480·1.2/√3 ≈ 332.6.
        /// </summary>
        private float GetMaxUphn()
        {
            float maxUphn = (_primaryVoltage * 1.2f) / _squareRoot3;

            if (maxUphn < GetMinUphn())
            {
                maxUphn = (_primaryVoltage / _secondaryVoltage) * Us_PH_N_MAXf * 1.2f / _squareRoot3;
            }

            return maxUphn;
        }

        /// <summary>
        /// 5 % of 480 scaled by primary/secondary, e.g. a 20000/100 ratio gives 200·480·0.05 =
        /// 4800. This is below GetMaxUphn's 20000·1.2/√3 ≈ 13856, so no fallback applies there.
        /// </summary>
        private float GetMinUphn()
        {
            return (float)(((_primaryVoltage / _secondaryVoltage) * Us_PH_N_MAXf) * 0.05);
        }

        /// <summary>
        /// The product of the two maxima, used per phase; sum channels multiply it by 3.
        /// </summary>
        private float GetMaxS()
        {
            return GetMaxI() * GetMaxUphn();
        }

        /// <summary>
        /// The product of the two minima, e.g. 1·24 = 24 for 100 A and 400 V.
        /// </summary>
        private float GetMinS()
        {
            return GetMinI() * GetMinUphn();
        }

        /// <summary>
        /// A float at or beyond int.MaxValue has no defined int conversion in an unchecked cast, so
        /// it is pinned to int.MaxValue; e.g. 3e9 gives 2147483647. Smaller values are truncated
        /// toward zero.
        /// </summary>
        private void SetMaxLimit(float max)
        {
            if (max >= int.MaxValue)
            {
                _maxLimit = int.MaxValue;
            }
            else
            {
                _maxLimit = (int)max;
            }
        }

        #endregion
    }
}
