/*
 * Declares a cockpit that exposes its data interface and its connection handler.
 */
namespace Siemens.Automation.PMC.App.Common
{
    public interface ICockpit
    {
        ICockpitData Data { get; }
        IConnectionHandler ConnectionHandler { get; }
    }
}
