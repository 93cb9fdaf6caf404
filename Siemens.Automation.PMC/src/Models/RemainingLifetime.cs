namespace Siemens.Automation.PMC.Models
{
    /// <summary>
    /// Ranges of remaining lifetime; DataNotAvailable is used when no value can be given.
    /// </summary>
    public enum RemainingLifetime
    {
        MoreThan3Years,
        LessThan3MoreThan1Year,
        LessThan1Year,
        DataNotAvailable,

        // The names the app's 3VA overview uses.
        Reserve = MoreThan3Years,
        Months = LessThan3MoreThan1Year,
        Weeks = LessThan1Year
    }
}
