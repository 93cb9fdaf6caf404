/*
 * Device action setup whose work is supplied as an asynchronous delegate.
 */
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IDefaultDeviceActionInit : IDeviceActionInit {
    Func<Task> ExecuteAsync { set; }
  }
}
