/*
 * Wraps a Modbus TCP frame held as a byte array: a seven-byte header (transaction id, protocol id,
 * length, unit id) followed by the PDU, whose first byte is the function code. Header fields are
 * read by offset on demand. The composing constructors build the header around a given PDU, so the
 * length field counts the unit id plus the PDU.
 */
using System.Linq;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.Modbus
{
  public class ModbusIpFrame
  {
    public byte[] Frame { get; }

    public

      ushort TransactionIdentifier => Frame.Take(2).ToUShort();

    public

      ushort ProtocolIdentifier => Frame.Skip(2).Take(2).ToUShort();

    public ushort Length => Frame.Skip(4).Take(2).ToUShort();

    public byte UnitIdentifier
    {
      get { return Frame[6]; }
      set { Frame[6] = value; }
    }

    public byte FunctionCode => Pdu.Get(0);

    /// <summary>
    /// Length counts the unit id plus the PDU, so after the seven header bytes Length - 1 bytes
    /// remain; e.g. Length 6 yields a five-byte PDU, and any trailing bytes are dropped.
    /// </summary>
    public byte[] Pdu => Trim(Frame).Take(Length - 1).ToArray();

    /// <summary>
    /// Keeps the caller's array, so setting UnitIdentifier writes into it.
    /// </summary>
    public ModbusIpFrame(byte[] frame)
    {
      Frame = frame;
    }

    public ModbusIpFrame(ushort transactionIdentifier, ushort protocolIdentifier, byte unitIdentifier, byte[] pdu)
    {
      var transactionIdentifierBytes = transactionIdentifier.GetBytes();
      var protocolIdentifierBytes = protocolIdentifier.GetBytes();
      var lengthBytes = ((ushort)(pdu.Length + 1)).GetBytes();

      var bytes = transactionIdentifierBytes
        .Concat(protocolIdentifierBytes)
        .Concat(lengthBytes)
        .ConcatElement(unitIdentifier)
        .Concat(pdu);

      Frame = bytes.ToArray();
    }

    public ModbusIpFrame(ushort transactionId, byte unitIdentifier, IModbusRequest modbusRequest) : this(transactionId,
      0, unitIdentifier, modbusRequest.Frame)
    {
    }

    /// <summary>
    /// Reuses the ids of an existing frame around a new PDU; the length field is recomputed from
    /// that PDU.
    /// </summary>
    public ModbusIpFrame(ModbusIpFrame frame, byte[] pdu) : this(frame.TransactionIdentifier, frame.ProtocolIdentifier,
      frame.UnitIdentifier, pdu)
    {
    }

    public static bool IsModbusIpFrame(byte[] bytes, int count)
    {
      // Requires the header plus at least one PDU byte.
      if (bytes.Length <= 7 || count <= 7)
      {
        return false;
      }

      // modbus tcp protocol identifier is always zero
      if (bytes[2] != 0 || bytes[3] != 0)
      {
        return false;
      }

      // The length field covers every byte after the first six, so with count 12 it must read 6.
      if (bytes.ToUShort(4) != count - 6)
      {
        return false;
      }

      return true;
    }

    public static System.Collections.Generic.IEnumerable<byte> Trim(byte[] bytes)
    {
      return bytes.Skip(7);
    }
  }
}
