/*
 * Builds and parses Read Device Identification (function code 43, MEI type 14). The request is 4
 * bytes. Return reads the response header through the Offsets constants. ObjectCollection walks
 * the object list from offset 7, where each Object is an id byte, a length byte and that many
 * value bytes. Objects read their fields from the shared response array on demand and do not copy
 * it. Return can also build a response from strings.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Core;
    using static Core.IListExtensions;

    public class ReadDeviceIdentificationRequest : ModbusRequest
    {
        private const byte _functionCode = 43;
        private const byte _meiType = 14;

        public byte MeiType => Frame[1];
        public byte ReadDeviceIdCode => Frame[2];
        public byte ObjectId => Frame[3];

        public ReadDeviceIdentificationRequest(ReadDeviceIdCode code, byte objectId) : base(_functionCode)
        {
            // The fixed 4-byte layout is function code, MEI type, read code and object id,
            // matching the getters above.
            Frame = new[] {FunctionCode, _meiType, (byte) code, objectId};
        }

        public ReadDeviceIdentificationRequest(byte[] pdu) : base(_functionCode)
        {
            Frame = pdu;
        }

        public static Return Parse(IEnumerable<byte> bytes) => new Return(bytes.ToArray());

        public override string ToString() => $"0x{FunctionCode:x2},MeiType=0x{MeiType:x2},ReadDeviceIdCode=0x{ReadDeviceIdCode:x2},ObjectId=0x{ObjectId:x2}";

        public class Return : ReturnBase
        {
            public byte MeiType => Pdu[1];
            public ReadDeviceIdCode ReadDeviceIdCode => (ReadDeviceIdCode)Pdu[2];
            public ConformityLevel ConformityLevel => (ConformityLevel)Pdu[Offsets.ConformityLevel];
            /// <summary>
            /// Only a byte of 0xFF counts as more objects following; any other value reads as
            /// false.
            /// </summary>
            public bool MoreFollows => Pdu[Offsets.MoreFollows] == 0b11111111;
            public byte NextObjectId => Pdu[Offsets.NextObjectId];
            public byte NumberOfObjects => Pdu[Offsets.NumberOfObjects];

            public Return(byte[] pdu) : base(_functionCode, pdu)
            {
                Objects = new ObjectCollection(pdu);
            }

            /// <summary>
            /// Builds a response PDU from the given strings and then parses it as if it had been
            /// received.
            /// </summary>
            public Return(params string[] objects) : this(Create(objects))
            {

            }

            private static byte[] Create(string[] objects)
            {
                // Starts from a 7-byte header: function code, MEI type, read code 1, conformity
                // level 1, more-follows 0, next object id 1 and an object count of 0.
                List<byte> bytes = new List<byte>(new byte[] {_functionCode, _meiType, 1, 1, 0, 1, 0});
                foreach (var text in objects)
                {
                    var textBytes = BigEndianConverter.GetBytes(text).ToArray();
                    // Each new object's id is the current count, so ids run 0, 1, 2. For example,
                    // "AB" and "C" become [0,2,'A','B'] then [1,1,'C'], and the count ends at 2.
                    bytes.Add(bytes[Offsets.NumberOfObjects]); // increase object id
                    // The length is cast to byte, so text over 255 bytes wraps.
                    bytes.Add((byte)textBytes.Length); // length
                    bytes.AddRange(textBytes);
                    bytes[Offsets.NumberOfObjects]++; // increase counter for number of objects
                }
                return bytes.ToArray();
            }

            public ObjectCollection Objects { get; }

            public class ObjectCollection : IEnumerable<Object>
            {
                private readonly Object[] _objects;

                public ObjectCollection(byte[] returnedBytes)
                {
                    // The object count at index 6 sizes the array. Each object then starts where
                    // the previous one ended, because the offset grows by the length plus 2.
                    _objects = new Object[returnedBytes.Get(Offsets.NumberOfObjects)];
                    int offset = 0;
                    for (int index = 0; index < _objects.Length; index++)
                    {
                        var obj = new Object(returnedBytes, Offsets.ListOf + offset);
                        _objects[index] = obj;
                        offset += obj.GetSize();
                    }
                }

                public ObjectCollection(IEnumerable<Object> objects)
                {
                    _objects = objects.ToArray();
                }

                public Object this[int index] => _objects[index];

                /// <summary>
                /// Returns the first object with that id, or null when none matches.
                /// </summary>
                public Object Get(ReadDeviceIdObjectId objectId) => _objects.FirstOrDefault(x => x.ObjectId == objectId);

                public IEnumerator<Object> GetEnumerator() => _objects.Cast<Object>().GetEnumerator();
                IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();


            }

            [DebuggerDisplay("{ObjectId}={ValueAsString}")]
            public class Object
            {
                private readonly byte[] _bytes;
                private readonly int _offset;

                public ReadDeviceIdObjectId ObjectId => (ReadDeviceIdObjectId)_bytes[_offset];
                /// <summary>
                /// When the offset is at or past the end of the array, the length reads as 0 and
                /// the value is empty.
                /// </summary>
                public byte Length => _offset < _bytes.Length ? _bytes[_offset + 1] : (byte)0;
                /// <summary>
                /// Skips the id and length bytes, then takes Length bytes of value.
                /// </summary>
                public IEnumerable<byte> Value => _bytes.Skip(_offset + 2).Take(Length);
                private string ValueAsString => VisibleAsciiCharsEncoding.GetTextString(Value.ToArray());

                public Object(byte[] bytes, int offset)
                {
                    _bytes = bytes;
                    _offset = offset;
                }

                public int GetSize() => Length + 2;

                public string GetString() => VisibleAsciiCharsEncoding.GetTextString(Value.ToArray());
            }

            /// <summary>
            /// Fixed byte positions in the response PDU: the header runs to index 6 and the object
            /// list starts at 7.
            /// </summary>
            public static class Offsets
            {
                public const int ConformityLevel = 3;
                public const int MoreFollows = 4;
                public const int NextObjectId = 5;
                public const int NumberOfObjects = 6;
                public const int ListOf = 7;
            }
        }
    }
}
