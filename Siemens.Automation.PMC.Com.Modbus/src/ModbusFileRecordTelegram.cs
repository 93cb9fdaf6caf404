using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Represents a modbus telegram for the <see cref="ModbusFunctionCode.ReadFileRecord"/> function.
    /// </summary>
    public class ModbusFileRecordTelegram
    {
        /// <summary>
        /// The modbus request function header size in bytes (modbus address + function code).
        /// </summary>
        private const int RequestHeaderByteCount = 2;

        /// <summary>
        /// The modbus response function header size in bytes (modbus address + function code).
        /// </summary>
        private const int ResponseHeaderByteCount = 2;

        private readonly List<IDataPointAddress> _dataPoints = new List<IDataPointAddress>();
        private readonly List<ReadFileRecordSubRequest> _subRequests = new List<ReadFileRecordSubRequest>();
        
        /// <summary>
        /// Gets the data points contained in this telegram.
        /// </summary>
        public IReadOnlyCollection<IDataPointAddress> DataPoints => _dataPoints;

        /// <summary>
        /// Gets or sets the remote modbus station address.
        /// </summary>
        public byte ModbusAddress { get; set; }

        /// <summary>
        /// Gets the sub requests contained in this telegram.
        /// </summary>
        public IReadOnlyCollection<ReadFileRecordSubRequest> SubRequests => _subRequests;

        /// <summary>
        /// Tries to add a sub request.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="subRequest"></param>
        /// <param name="maxByteCount"></param>
        /// <returns></returns>
        internal bool TryAddSubRequest(IDataPointAddress address, ReadFileRecordSubRequest subRequest, byte maxByteCount)
        {
            // If can merge sub requests, perform this first
            var lastSubRequest = _subRequests.Count > 0 ? _subRequests[_subRequests.Count - 1] : default(ReadFileRecordSubRequest?);
            if (lastSubRequest != null)
            {
                // Always check if the last item can be just too merged with this one.
                if (lastSubRequest.Value.TryMerge(subRequest, out var mergedSubRequest))
                {
                    // Ensure we do not exceed the response limit
                    if (GetResponseSize(_subRequests.TakeWhile((x, i) => i < _subRequests.Count)) + subRequest.GetResponseSize() > maxByteCount)
                    {
                        return false;
                    }

                    _dataPoints.Add(address);
                    _subRequests[_subRequests.Count - 1] = mergedSubRequest;
                    return true;
                }
            }

            if (GetResponseSize(_subRequests) + subRequest.GetResponseSize() > maxByteCount)
            {
                return false;
            }

            if (GetRequestSize() + ReadFileRecordSubRequest.RequestByteCount > maxByteCount)
            {
                return false;
            }

            _dataPoints.Add(address);
            _subRequests.Add(subRequest);
            return true;
        }

        private int GetRequestSize()
        {
            return RequestHeaderByteCount + SubRequests.Count * ReadFileRecordSubRequest.RequestByteCount;
        }

        private int GetResponseSize(IEnumerable<ReadFileRecordSubRequest> subRequests)
        {
            return ResponseHeaderByteCount + subRequests.Aggregate(0, (c, r) => c + r.GetResponseSize());
        }
    }
}
