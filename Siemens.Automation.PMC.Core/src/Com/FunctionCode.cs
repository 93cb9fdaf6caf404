/*
 * Modbus function codes with one bit each, so a set of codes combines; the values are bits, not
 * Modbus code numbers.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com
{
	[Flags]
	public enum FunctionCode
	{
		Undefined = 0x00,
		ReadCoils = 0x01,
		ReadDiscreteInputs = 0x02,
		ReadHoldingRegisters = 0x04,
		ReadInputRegisters = 0x08,
		WriteSingleCoil = 0x10,
		WriteSingleRegister = 0x20,
		WriteMultipleCoils = 0x40,
		WriteMultipleRegisters = 0x80,
		ReadFileRecord = 0x100,
		WriteFileRecord = 0x200,
		ReadWriteMultipleRegisters = 0x400
	}
}
