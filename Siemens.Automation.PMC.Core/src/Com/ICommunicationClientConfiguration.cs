/*
 * Configuration that exposes one TimeSpan, the delay between requests.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com {
  public interface ICommunicationClientConfiguration {
    TimeSpan DelayBetweenRequests { get; }
  }
}
