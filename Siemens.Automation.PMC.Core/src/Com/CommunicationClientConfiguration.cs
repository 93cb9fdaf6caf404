/*
 * Settable delay between requests, exposed read-only through the client configuration interface.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com
{
    public class CommunicationClientConfiguration : ICommunicationClientConfiguration
    {
        public TimeSpan DelayBetweenRequests { get; set; }
        TimeSpan ICommunicationClientConfiguration.DelayBetweenRequests => DelayBetweenRequests;
    }
}
