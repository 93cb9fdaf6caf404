/*
 * Event argument that carries one read-only value of any type.
 */
using System;



namespace Siemens.Automation.PMC.Core
{
    public class EventArgs <T>: EventArgs
    {
        public T Value { get; }

        public EventArgs(T value)
        {
            Value = value;
        }
    }
}
