/*
 * Two event registration states, with Going at implicit value 0 and Coming at 1.
 */
namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    public enum EventRegistration
    {
        Going,
        Coming
    }
}
