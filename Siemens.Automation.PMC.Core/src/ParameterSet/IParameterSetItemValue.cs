/*
 * Wraps one value of a parameter-set item together with its IValueContext. It converts that value
 * on demand into plain numbers, network types, NodaTime zones, versions or text. SetValue reports
 * a bool, and its forceChangeEvent flag defaults to false.
 */
using System;
using System.Globalization;
using System.Net;
using NodaTime;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public interface IParameterSetItemValue: IEquatable<object>, ICloneable
    {
        IValueContext Context { get; }

        bool SetValue(object value, bool forceChangeEvent = false);

        string ToDisplayString(CultureInfo culture = null);
        /// <summary>
        /// ToStorageString takes no culture argument, unlike ToDisplayString.
        /// </summary>
        string ToStorageString();

        CultureInfo ToCultureInfo();
        DateTimeZone ToDateTimeZone();
        DeviceVersion ToDeviceVersion();
        T ToEnum<T>();
        IPAddress ToIpAddress();
        TcpPort ToTcpPort();
        MacAddress ToMacAddress();
        bool ToBool();
        byte ToByte();
        double ToDouble();
        float ToFloat();
        int ToInt();
        ushort ToUShort();
        uint ToUInt();
        /// <summary>
        /// count defaults to 3, so a caller wanting a different number of version parts must pass
        /// it.
        /// </summary>
        Version ToVersion(int count = 3);
        VersionDesignator ToVersionDesignator();
    }
}
