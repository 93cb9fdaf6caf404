/*
 * Delivers cockpit data from a device to caller callbacks. ReceiveDetailsDataFromDeviceAsync walks
 * an XML layout of categories and data points and resolves each name to a channel pollable. It
 * filters points by visibility and calls the delegate once per accepted point, passing the point's
 * category title and abbreviation. The two message methods run the device's "ReadMessageLog"
 * action and batch read messages into time windows. They forward the batches, errors and
 * completion to an IReceiveMessagesData receiver. One reads from the last known message oid; the
 * other calls SetOnlyTripLog first.
 */
using NodaTime;
using Siemens.Automation.PMC._Interfaces;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WL;
using System;
using System.Globalization;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;


namespace Siemens.Automation.PMC
{

    public static class CockpitDataHandler
    {
        public static async Task ReceiveDetailsDataFromDeviceAsync(IParameterSetItemInstances channels, XDocument xml, IDevice device, OnDataReceivedDelegate receiveData)
        {
            foreach (XElement xmlCategory in xml.GetElement("DetailsCockpit").GetElements("Category"))// X: foreach categories
            {
                // Missing attributes read as empty strings, which steers the title choice below.
                string parameterSetItemId = xmlCategory.GetAttributeValue("name", "");
                string categoryAbbreviation = xmlCategory.GetAttributeValue("dataPointAbbreviation", "");
                string dataPointName = xmlCategory.GetAttributeValue("dataPointName", "");
                string channelGroup = xmlCategory.GetAttributeValue("channelGroup", "");
                // The category's pollable is resolved once and reused for every data point in the
                // category.
                IPollable categoryPollable = channels.Get<IPollable>(dataPointName);

                string categoryTitle = "";
                // Title precedence: with a channelGroup, the alternateName attribute is used.
                // Otherwise, with a name, that parameter set item's text in the current UI culture
                // is used. Otherwise the title stays empty and is filled per data point.
                if (channelGroup.IsNotNullOrEmpty())
                {
                    categoryTitle = xmlCategory.GetAttributeValue("alternateName", "");
                }
                else if (parameterSetItemId.IsNotNullOrEmpty())
                {
                    categoryTitle = channels.Get<IParameterSetItem>(parameterSetItemId).GetText(CultureInfo.CurrentUICulture);
                }

                foreach (XElement xmlDataPoint in xmlCategory.Elements("DataPoint"))// X: foreach DataPoints in each Category
                {
                    var dataPointId = xmlDataPoint.GetAttributeValue("name", "");
                    var dataPointAbbreviation = xmlDataPoint.GetAttributeValue("abbreviation", "");
                    IPollable pollable = channels.Get<IPollable>(dataPointId);

                    // Devices of the 3WL type accept every data point without a visibility check;
                    // every other type asks the pollable.
                    var valid = device.TypeId == Sentron3WL.TypeId;
                    if (!valid)
                    {
                        valid = await pollable.IsVisibleAsync().ConfigureAwait(false);
                    }
                    if (valid)
                    {
                        // An empty title falls back to the text of the pollable's parent item.
                        // This cast throws if the pollable is not an IParameterSetItem. A null
                        // text becomes an empty string.
                        var categoryTmp = categoryTitle.IsNullOrEmpty() ? ((IParameterSetItem)pollable).Parent.GetText(CultureInfo.CurrentUICulture) ?? "" : categoryTitle;
                        // The category pollable's visibility is checked again for each data point.
                        // When it is hidden, the delegate gets an empty category abbreviation and
                        // a null category pollable.
                        if (await categoryPollable.IsVisibleAsync().ConfigureAwait(false))
                        {
                            receiveData(pollable, dataPointAbbreviation, categoryTmp, categoryAbbreviation, categoryPollable);
                        }
                        else
                        {
                            receiveData(pollable, dataPointAbbreviation, categoryTmp, "", null);
                        }
                    }
                }
            }
        }

        public static async Task ReceiveMessagesDataFromDeviceAsync(IPollable lastMessageOidChannel, IDevice device, ChangedValues values, CancellationTokenSource cancellationTokenSource, IReceiveMessagesData receiveData)
        {
            // The last message oid is read as the raw text of that channel's changed value, using
            // the invariant culture and UTC.
            string lastMessageOid = values.Values.GetValue(lastMessageOidChannel, CultureInfo.InvariantCulture, DateTimeZone.Utc).RawValue;
            await device.Runtime.ExecuteDeviceActionAsync<IReadMessageLogDeviceActionInit>("ReadMessageLog", init =>
            {
                // The range runs from EventOid.Invalid to the parsed last oid, with 50 passed as
                // the third argument to EventOidRange.From.
                init.Range = EventOidRange.From(EventOid.Invalid, EventOid.Parse(lastMessageOid), 50);

                // Buffer groups messages arriving within each 100 ms window into one list, so the
                // receiver gets batches; errors and completion pass straight through.
                init.WhenMessageRead.Buffer(TimeSpan.FromMilliseconds(100)).Subscribe(
                    receiveData.OnMessagesDataReceived,
                    receiveData.OnErrorToReceiveMessageData,
                    receiveData.OnCompletedReceivingMessages);
            }, token: (cancellationTokenSource ?? new CancellationTokenSource()).Token);
        }

        /// <summary>
        /// Reads the trip log from VA device
        /// </summary>
        /// <param name="device"></param>
        /// <param name="cancellationTokenSource"></param>
        public static async Task ReceiveTripDataFromDeviceAsync(IDevice device, CancellationTokenSource cancellationTokenSource, IReceiveMessagesData receiveData)
        {
            // With a null source, a fresh CancellationTokenSource is used, so the action cannot be
            // cancelled from the caller.
            await device.Runtime.ExecuteDeviceActionAsync<IReadMessageLogDeviceActionInitSentron3VA>("ReadMessageLog", init =>
            {
                init.SetOnlyTripLog();
                // A one-second window is used here, so batches cover a longer span than the 100 ms
                // windows in ReceiveMessagesDataFromDeviceAsync.
                init.WhenMessageRead.Buffer(TimeSpan.FromSeconds(1)).Subscribe(
                receiveData.OnMessagesDataReceived,
                receiveData.OnErrorToReceiveMessageData,
                receiveData.OnCompletedReceivingMessages);
            }, token: (cancellationTokenSource ?? new CancellationTokenSource()).Token);
        }
    }
}
