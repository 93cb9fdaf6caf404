using System;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// IConvertible base: every conversion goes through ToType, which gives the text for string,
    /// the instance itself for its own types, and refuses the rest. Subclasses override what they
    /// can convert.
    /// </summary>
    public abstract class BaseConvertible : IConvertible
    {
        public virtual TypeCode GetTypeCode() => TypeCode.Object;

        public virtual bool ToBoolean(IFormatProvider provider) => (bool)ToType(typeof(bool), provider);
        public virtual byte ToByte(IFormatProvider provider) => (byte)ToType(typeof(byte), provider);
        public virtual char ToChar(IFormatProvider provider) => (char)ToType(typeof(char), provider);
        public virtual DateTime ToDateTime(IFormatProvider provider) => (DateTime)ToType(typeof(DateTime), provider);
        public virtual decimal ToDecimal(IFormatProvider provider) => (decimal)ToType(typeof(decimal), provider);
        public virtual double ToDouble(IFormatProvider provider) => (double)ToType(typeof(double), provider);
        public virtual short ToInt16(IFormatProvider provider) => (short)ToType(typeof(short), provider);
        public virtual int ToInt32(IFormatProvider provider) => (int)ToType(typeof(int), provider);
        public virtual long ToInt64(IFormatProvider provider) => (long)ToType(typeof(long), provider);
        public virtual sbyte ToSByte(IFormatProvider provider) => (sbyte)ToType(typeof(sbyte), provider);
        public virtual float ToSingle(IFormatProvider provider) => (float)ToType(typeof(float), provider);
        public virtual ushort ToUInt16(IFormatProvider provider) => (ushort)ToType(typeof(ushort), provider);
        public virtual uint ToUInt32(IFormatProvider provider) => (uint)ToType(typeof(uint), provider);
        public virtual ulong ToUInt64(IFormatProvider provider) => (ulong)ToType(typeof(ulong), provider);

        public virtual string ToString(IFormatProvider provider) => ToString();

        public virtual object ToType(Type conversionType, IFormatProvider provider)
        {
            if (conversionType == typeof(string))
                return ToString(provider);
            if (conversionType.IsInstanceOfType(this))
                return this;
            throw new InvalidCastException($"{GetType().Name} cannot be converted to {conversionType.Name}");
        }
    }
}
