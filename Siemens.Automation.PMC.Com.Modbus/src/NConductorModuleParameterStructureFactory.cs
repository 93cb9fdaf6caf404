using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Only bytes 188 to 239 of the 240-byte block are mapped. The I6 fields sit exactly
    /// _offsetI5ToI6 = 20 bytes after the matching I5 fields.
    /// </summary>
    public class NConductorModuleParameterStructureFactory
        : IStructureFactory
    {
        #region constants
        
        private const int _offsetI5ToI6 = 20;

        #endregion

        #region public properties

        public BigEndianByteArray Bytes => _bytes;

        #endregion

        #region private members

        private readonly BigEndianByteArray _bytes;

        #endregion

        #region construction
        
        public NConductorModuleParameterStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        public NConductorModuleParameterStructureFactory(NConductorModuleParameter parameter)
        {
            // Bytes that are not mapped stay zero when writing.
            _bytes = new BigEndianByteArray(240);

            _bytes.Set(parameter.PrimaryCurrent, 188);
            _bytes.Set(parameter.SecondaryCurrent, 192);

            _bytes.Set(parameter.I5Mode, 208);
            _bytes.Set(parameter.I5TransformerRatio, 204);
            _bytes.Set(parameter.I5LowerMappingValue, 196);
            _bytes.Set(parameter.I5UpperMappingValue, 200);
            // Units take fixed 4-byte fields, padded with spaces on write and trimmed on read.
            _bytes.Set(parameter.I5Unit.PadRightOrMax(4), 212);

            _bytes.Set(parameter.I6Mode, 228);
            _bytes.Set(parameter.I6TransformerRatio, 224);
            _bytes.Set(parameter.I6LowerMappingValue, 216);
            _bytes.Set(parameter.I6UpperMappingValue, 220);
            _bytes.Set(parameter.I6Unit.PadRightOrMax(4), 232);

            _bytes.Set(parameter.Status, 236);
        }

        #endregion

        #region implementation of IStructureFactory

        T IStructureFactory.Get<T>()
        {
            return new NConductorModuleParameter
            {
                PrimaryCurrent = _bytes.ToUInt(188, 4),
                SecondaryCurrent = _bytes.ToUInt(192, 4),

                I5Mode = _bytes.ToUInt(208, 4),
                I5TransformerRatio = _bytes.ToUInt(204, 4),
                I5LowerMappingValue = _bytes.ToFloat(196),
                I5UpperMappingValue = _bytes.ToFloat(200),
                I5Unit = _bytes.ToString(212, 4).Trim(' '),

                I6Mode = _bytes.ToUInt(228, 4),
                I6TransformerRatio = _bytes.ToUInt(224, 4),
                I6LowerMappingValue = _bytes.ToFloat(216),
                I6UpperMappingValue = _bytes.ToFloat(220),
                I6Unit = _bytes.ToString(232, 4).Trim(' '),

                Status = _bytes.ToUInt(236, 4)
            } as T;
        }

        #endregion
    }
}
