namespace Siemens.Automation.PMC.Device.McbEm.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    /// <summary>
    /// Property names for McbEm; these match those of the arc-fault module.
    /// </summary>
    public static class PropertyName
    {
        public const string Variant = "Variant";
        public const string In = "In";
        public const string IDENT_IM0 = "IDENT_IM0";
        public const string OrderNumber = "OrderNumber";
    }
}
