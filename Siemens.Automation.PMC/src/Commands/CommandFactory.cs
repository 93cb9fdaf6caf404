namespace Siemens.Automation.PMC.Commands
{
    using Siemens.Automation.PMC.Core.Project;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Provides device commands based on their associated type ids and command names.
    /// </summary>
    /// <remarks>
    /// This class provides two helper methods to work with commands.
    /// The RegisterCommands() method registers all device commands in a provided assembly.
    /// The GetChannelCommand() method returns the device command for a type id and a command name.
    /// </remarks>
    public static class CommandFactory
    {
        /// <summary>
        /// One static map for the whole process, keyed by device type id. Registering an assembly
        /// twice adds duplicate instances.
        /// </summary>
        private static readonly Dictionary<TypeId, IList<IChannelCommand>> _commandMap = new();

        /// <summary>
        /// Register the device commands in the assembly.
        /// </summary>
        /// <remarks>
        /// Commands in the assembly will be registered as well as those from the assembly of this factory.
        /// </remarks>
        /// <param name="assembly">The assembly containing the commands.</param>
        public static void RegisterCommands(Assembly assembly)
        {
            Register(assembly);

            // The factory's own assembly is always registered too, but only once when the caller
            // passes that same assembly.
            Assembly core = Assembly.GetAssembly(typeof(CommandFactory));
            if (assembly.FullName != core.FullName)
            {
                Register(core);
            }
        }

        /// <summary>
        /// Gets the command to execute.
        /// The command implementation is based on its associated device format id and its command name.
        /// </summary>
        /// <param name="typeId">The type id of the device format to execute the command on.</param>
        /// <param name="commandName">The name of the command to execute.</param>
        /// <returns>The command to execute for a given device format and its command name.</returns>
        public static IChannelCommand GetChannelCommand(TypeId typeId, string commandName)
        {
            if (_commandMap.TryGetValue(typeId, out var commands))
            {
                // With several commands under the same name for one type, the first registered
                // wins. Returns null when none match.
                return commands.FirstOrDefault(x => x.Name == commandName);
            }
            return null;
        }

        private static void Register(Assembly assembly)
        {
            Type parentType = typeof(IChannelCommand);
            // Only types that implement IChannelCommand directly or through inheritance are taken;
            // the attribute alone is not enough.
            foreach (var type in assembly.GetTypes().Where(x => x.GetInterfaces().Contains(parentType)))
            {
                foreach (var attr in Attribute.GetCustomAttributes(type, typeof(ChannelCommandAttribute)))
                {
                    if (attr is ChannelCommandAttribute aliasAttr)
                    {
                        TypeId id = aliasAttr.SupportedDeviceType;
                        if (_commandMap.TryGetValue(id, out var commands))
                        {
                            // A new instance is created for each attribute, so a class with
                            // several type ids gets separate instances. A parameterless
                            // constructor is required.
                            object obj = Activator.CreateInstance(type);
                            commands.Add(obj as IChannelCommand);
                        }
                        else
                        {
                            commands = new List<IChannelCommand>();
                            object obj = Activator.CreateInstance(type);
                            commands.Add(obj as IChannelCommand);
                            _commandMap[id] = commands;
                        }
                    }
                }
            }
        }
    }
}
