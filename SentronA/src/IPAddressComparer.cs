using System.Collections.Generic;
using System.Net;

namespace SentronA
{
    /// <summary>
    /// Orders addresses by their bytes, most significant first, so 10.0.0.9 comes before 10.0.0.10;
    /// the same address compares equal. Shorter (IPv4) addresses come before longer ones.
    /// </summary>
    public class IPAddressComparer : IComparer<IPAddress>
    {
        public int Compare(IPAddress x, IPAddress y)
        {
            var a = x.GetAddressBytes();
            var b = y.GetAddressBytes();
            if (a.Length != b.Length)
                return a.Length.CompareTo(b.Length);
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                    return a[i].CompareTo(b[i]);
            }
            return 0;
        }
    }
}
