using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Fixed 54-byte identification record. Offsets must match between the writer and the reader
    /// below.
    /// </summary>
    public class Im0DataStructureFactory
        : IStructureFactory
    {
        #region public properties

        public BigEndianByteArray Bytes => _bytes;

        #endregion

        #region private members

        private readonly BigEndianByteArray _bytes;

        #endregion

        #region construction
        
        public Im0DataStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        public Im0DataStructureFactory(Im0Data im0Data)
        {
            _bytes = new BigEndianByteArray(54);

            _bytes.Set(im0Data.ManufacturerId, 0);
            // Text fields take fixed widths: 20 bytes for the order id and 16 for the serial
            // number. They are padded with spaces, which the reader trims off again.
            _bytes.Set(im0Data.OrderId.PadRightOrMax(20), 2);
            _bytes.Set(im0Data.SerialNumber.PadRightOrMax(16), 22);
            // Offset 42 is skipped here while the software revision starts at 40, so the version
            // value takes four bytes.
            _bytes.Set(im0Data.HardwareRevision, 38);
            _bytes.Set(im0Data.SoftwareRevision, 40);
            _bytes.Set(im0Data.RevisionCounter, 44);
            _bytes.Set(im0Data.ProfileId, 46);
            _bytes.Set(im0Data.ProfileSpecificType, 48);
            _bytes.Set(im0Data.ImVersion.Item1, 50);
            _bytes.Set(im0Data.ImVersion.Item2, 51);
            _bytes.Set(im0Data.ImSupported, 52);
        }

        #endregion

        #region implementation of IStructureFactory

        T IStructureFactory.Get<T>()
        {
            return new Im0Data
            {
                ManufacturerId = _bytes.ToUShort(0),
                OrderId = _bytes.ToString(2, 20).Trim(' '),
                SerialNumber = _bytes.ToString(22, 16).Trim(' '),
                HardwareRevision = _bytes.ToUShort(38),
                SoftwareRevision = _bytes.ToDeviceVersion(40),
                RevisionCounter = _bytes.ToUShort(44),
                ProfileId = _bytes.ToUShort(46),
                ProfileSpecificType = _bytes.ToUShort(48),
                ImVersion = (_bytes.Bytes[50], _bytes.Bytes[51]),
                ImSupported = _bytes.ToUShort(52)
            } as T;
        }

        #endregion
    }
}
