using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Groups the file record addresses to modbus telegrams which are sent to devices.
    /// </summary>
    public class ModbusFileRecordAccessor
    {
        private readonly List<ModbusFileRecordTelegram> _telegrams;


        private ModbusFileRecordAccessor(int reserve = 32)
        {
            _telegrams = new List<ModbusFileRecordTelegram>(reserve);
        }

        /// <summary>
        /// Gets the telegrams contained in this accessor.
        /// </summary>
        public IReadOnlyCollection<ModbusFileRecordTelegram> Telegrams => _telegrams;

        /// <summary>
        /// Creates a <see cref="ModbusFileRecordAccessor"/> for the specified modbus addresses.
        /// </summary>
        /// <param name="addresses">The <see cref="IDataPointAddress"/> collection to build the <see cref="ModbusFileRecordAccessor"/>.</param>
        /// <param name="configuration">The modbus configuration.</param>
        /// <returns></returns>
        public static async Task<ModbusFileRecordAccessor> CreateAsync(
            IReadOnlyCollection<IDataPointAddress> addresses, 
            IReadFileRecordConfiguration configuration = null)
        {
            var maxByteCount = configuration?.MaxByteCount ?? ReadFileRecordRequest.MaxByteCount;

            var accessor = new ModbusFileRecordAccessor(addresses.Count);

            var groups = await Task.WhenAll(addresses
                .Where(x => x != null && x.SelectorAddress > 0 && x.RegisterAddress > 0 && x.RegisterCount > 0)
                .OrderBy(x => x.SelectorAddress)
                .ThenBy(x => x.RegisterAddress)
                .Select(
                    async x =>
                    {
                        var device = await x.GetDeviceAddressAsync().ConfigureAwait(false);
                        return new { DataPointAddress = x, DeviceAddress = device };
                    }))
                .ConfigureAwait(false);

            foreach (var group in groups
                .GroupBy(x => 
                    $"{x.DeviceAddress.ToModbusAddress()}"))
            {
                var telegram = new ModbusFileRecordTelegram();

                foreach (var datum in group)
                {
                    if (telegram.DataPoints.Count == 0)
                    {
                        telegram.ModbusAddress = datum.DeviceAddress.ToModbusAddress();
                    }

                    // And add the current sub telegram. In case the telegram is full, create a new one and add the current
                    // sub telegram to this new one.
                    var subRequest = new ReadFileRecordSubRequest
                    {
                        FileNumber = datum.DataPointAddress.SelectorAddress,
                        RecordLength = datum.DataPointAddress.RegisterCount,
                        RecordNumber = datum.DataPointAddress.RegisterAddress
                    };
                    if (!telegram.TryAddSubRequest(datum.DataPointAddress, subRequest, maxByteCount))
                    {
                        // Start a new telegram
                        AddTelegram(telegram, accessor);

                        telegram = new ModbusFileRecordTelegram { ModbusAddress = datum.DeviceAddress.ToModbusAddress() };
                        telegram.TryAddSubRequest(datum.DataPointAddress, subRequest, maxByteCount);
                    }
                }

                AddTelegram(telegram, accessor);
            }

            return accessor;
        }

        private static void AddTelegram(ModbusFileRecordTelegram telegram, ModbusFileRecordAccessor accessor)
        {
            if (telegram.SubRequests.Count > 0)
            {
                accessor._telegrams.Add(telegram);
            }
        }
    }
}
