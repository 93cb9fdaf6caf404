/*
 * Turns big-endian bytes into a typed structure by looking up a registered structure factory. The
 * lookup key pairs ModbusTcp.ProtocolId with the requested type; the factory found is called with
 * the bytes, and the result is read as T.
 */
using System;

using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class ModbusStructureFactory : IModbusStructureFactory
    {
        private readonly IKeyed<Tuple<ProtocolId, Type>, Func<BigEndianByteArray, IStructureFactory>> _structureFactory;

        public ModbusStructureFactory(IKeyed<Tuple<ProtocolId, Type>, Func<BigEndianByteArray, IStructureFactory>> structureFactory)
        {
            _structureFactory = structureFactory;
        }

        T IModbusStructureFactory.Create<T>(BigEndianByteArray bytes)
        {
            return _structureFactory[Tuple.Create(ModbusTcp.ProtocolId, typeof(T))](bytes).Get<T>();
        }
    }
}
