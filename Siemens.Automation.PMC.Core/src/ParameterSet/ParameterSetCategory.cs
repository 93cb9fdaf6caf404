namespace Siemens.Automation.PMC.Core.ParameterSet
{
    /// <summary>
    /// Describes a category in the parameter set.
    /// </summary>
    public enum ParameterSetCategory
    {
        /// <summary>
        /// No category.
        /// </summary>
        None = 0,

        /// <summary>
        /// The Channels.
        /// </summary>
        Channels = 1,

        /// <summary>
        /// The Cockpits.
        /// </summary>
        Cockpits = 2,

        /// <summary>
        /// The Commands.
        /// </summary>
        Commands = 3,

        /// <summary>
        /// The Device commands.
        /// </summary>
        DeviceCommands = 4,

        /// <summary>
        /// The DropDownLists.
        /// </summary>
        DropDownLists = 5,

        /// <summary>
        /// The Properties.
        /// </summary>
        Properties = 6,

        /// <summary>
        /// The Widgets.
        /// </summary>
        Widgets = 7
    }
}
