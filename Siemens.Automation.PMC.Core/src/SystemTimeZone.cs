using NodaTime;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// The time zone values are shown in; the host's zone until another one is set.
    /// </summary>
    public class SystemTimeZone : ISystemTimeZone
    {
        public static readonly SystemTimeZone Instance = new SystemTimeZone();

        private DateTimeZone _current;

        private SystemTimeZone()
        {
        }

        /// <summary>
        /// While no zone is set the host's zone is read on every access, so a change of it is
        /// followed; setting null returns to that behaviour.
        /// </summary>
        public DateTimeZone Current
        {
            get => _current ?? DateTimeZoneProviders.Tzdb.GetSystemDefault();
            set => _current = value;
        }
    }
}
