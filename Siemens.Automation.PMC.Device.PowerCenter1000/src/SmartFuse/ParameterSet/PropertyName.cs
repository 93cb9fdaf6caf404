namespace Siemens.Automation.PMC.Device.SmartFuse.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    /// <summary>
    /// Property names for the smart fuse, covering identity, fuse data, size and characteristic.
    /// </summary>
    public static class PropertyName
    {
        public const string Variant = "Variant";
        public const string IDENT_IM0 = "IDENT_IM0";
        public const string IDENT_FUSE_ORDER_NUMBER = "IDENT_FUSE_ORDER_NUMBER";
        public const string IDENT_FUSE_I_RATED_CURRENT = "IDENT_FUSE_I_RATED_CURRENT";
        public const string Size = "Size";
        public const string Characteristic = "Characteristic";
    }
}
