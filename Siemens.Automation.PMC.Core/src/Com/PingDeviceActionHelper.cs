using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com
{
  /// <summary>
  /// This class provides helper methods for the ping device action. 
  /// </summary>
  public class PingDeviceActionHelper
  {
    private ILog _logger;
    private bool _isSuccess;
    private TypeId _foundTypeId;
    private string _foundTypeName;

    /// <summary>
    /// The flag, if the device detection was successful.
    /// </summary>
    public bool IsSuccess => _isSuccess;

    /// <summary>
    /// The <see cref="TypeId"/> which was found.
    /// </summary>
    public TypeId FoundType => _foundTypeId;

    /// <summary>
    /// The payload of the action result.
    /// </summary>
    public JObject Payload
    {
      get
      {
        return new JObject
        {
          new JProperty("success", _isSuccess),
          new JProperty("found_type_name", _foundTypeName)
        };
      }
    }

    /// <summary>
    /// Initializes the action initialization helper.
    /// </summary>
    /// <param name="init">The initialization helper instance</param>
    /// <param name="logger">The logger instance</param>
    /// <returns>Instance of the ping action helper</returns>
    public PingDeviceActionHelper Init(IDeviceActionInit init, ILog logger = null)
    {
      // A ping must run silently: no confirmation, no device or password check and no error
      // dialog, since a failed detection is a normal outcome.
      init.IsConfirmationEnabled = false;
      init.IsDeviceValidationEnabled = false;
      init.IsPasswordValidationEnabled = false;
      init.IsDisplayErrorEnabled = false;
      init.IsQuiet = true;
      // A null logger is allowed; log calls in this class use the null-conditional operator.
      _logger = logger;
      return this;
    }

    /// <summary>
    /// Executes the generic device actions.
    /// </summary>
    /// <param name="context">The device action context.</param>
    public async Task ExecuteAsync(DeviceActionContext context)
    {
      await context.ReadProductNameAsync().ConfigureAwait(false);
      var typeIdentifier = await context.Device.TypeId.GetIdentifierAsync().ConfigureAwait(false);
      // Success means the product name read from the device matches the identifier of the
      // configured type. The found type is still recorded on a mismatch, so the caller can report
      // which device actually answered.
      _isSuccess = context.DeviceInformation.IsProductName(typeIdentifier);
      _foundTypeId = TypeId.Parse(context.DeviceInformation.ProductName);
      var foundTypeIdentifier = await _foundTypeId.GetIdentifierAsync().ConfigureAwait(false);
      // First throws if the found type has no identifier.
      _foundTypeName = foundTypeIdentifier.First();
      // Lets the action queue go on after detection; the ICMP ping below does not do this.
      context.Queue.Continue();
    }

    /// <summary>
    /// Executes an icmp ping to the device instance network address according to the 0x09 icmp ping service.
    /// </summary>
    /// <param name="context">The device action context.</param>
    public async Task ExecuteIcmpPingAsync(DeviceActionContext context)
    {
        // The as cast gives null for a non-TCP interface, and the next line then throws a
        // NullReferenceException.
        var tcpInterface = await context.Device.GetComInterfaceAsync().ConfigureAwait(false) as ITcpComInterface;
        using (var pinger = new System.Net.NetworkInformation.Ping())
        {
            // A reply status other than Success, such as a timeout, only clears the flag, whereas
            // send errors surface as exceptions.
            var reply = await pinger.SendPingAsync(tcpInterface.HostAddress.ToHostString()).ConfigureAwait(false);
            _logger?.Info($"Received ping reply '{reply.Status}'");
            _isSuccess = reply.Status == System.Net.NetworkInformation.IPStatus.Success;
        }
    }
  }
}
