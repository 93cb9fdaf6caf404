using System;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Names the resource set and key that hold the display name of an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DisplayNameResourceAttribute : Attribute
    {
        public Type ResourceType { get; }
        public string ResourceName { get; }

        public DisplayNameResourceAttribute(Type resourceType, string resourceName)
        {
            ResourceType = resourceType;
            ResourceName = resourceName;
        }
    }
}
