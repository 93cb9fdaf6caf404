namespace Siemens.Automation.PMC.Commands
{
    using Siemens.Automation.PMC.Core.Project;
    using System;

    /// <summary>
    /// Specifies the associated device command to a specific device format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ChannelCommandAttribute : Attribute
    {
        /// <summary>
        /// Gets the device type id of the command.
        /// </summary>
        public TypeId SupportedDeviceType { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref='ChannelCommandAttribute'/> class.
        /// </summary>
        /// <param name="typeId">The supported device type id.</param>
        public ChannelCommandAttribute(string typeId)
        {
            // The string is parsed when the attribute is read, so a malformed type id fails during
            // command registration.
            SupportedDeviceType = Core.Project.TypeId.Parse(typeId);
        }
    }

    /// <summary>
    /// Registers this command for the type id parsed from "3VA".
    /// </summary>
    [ChannelCommand("3VA")]
    public class DemoCommand : IChannelCommand
    {
        public string Name { get; } = "DemoCommand";

        public System.Threading.Tasks.Task Execute(object payload)
        {
            Console.WriteLine("Execute");
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
