/*
 * A value type that pairs a new Guid with the instant it was created. The timestamp comes from the
 * given clock or, when none is given, from the system clock.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    using System;
    using NodaTime;

    public struct RefCounter
    {
        /// <summary>
        /// Never assigned, so it holds the default value with default Id and Timestamp.
        /// </summary>
        public static readonly RefCounter Empty;

        public Guid Id { get; private set; }
        public Instant Timestamp { get; private set; }

        public static RefCounter Create(IClock clock)
        {
            // A null clock falls back to SystemClock.Instance, so Create always gets a timestamp.
            return new RefCounter{ Id = Guid.NewGuid(), Timestamp = clock?.GetCurrentInstant() ?? SystemClock.Instance.GetCurrentInstant()};
        }

        public override string ToString() => $"{Id},{Timestamp}";
    }
}
