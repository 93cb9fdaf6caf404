/*
 * A disposable device connection that also hands out communication features and services.
 * Disconnect is told whether the exit is clean.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com {
  public interface ICommunication : IDisposable, ICommunicationFeatureProvider, IServiceProvider {
    bool IsConnected { get; }
    Task<ICommunication> ConnectAsync(CancellationToken token);
    void Disconnect(bool isCleanExit);
  }
}
