namespace Siemens.Automation.PMC.Core.Com
{
  /// <summary>
  /// The parameters of the neutral conductor acquisition module.
  /// </summary>
  public class NConductorModuleParameter
  {
    /// <summary>
    /// Gets or sets the primary current value of the current transformer.
    /// </summary>
    public uint PrimaryCurrent { get; set; }

    /// <summary>
    /// Gets or sets the secondary current value of the current transformer.
    /// </summary>
    public uint SecondaryCurrent { get; set; }

    /// <summary>
    /// Gets or sets the mode of the I5 channel.
    /// </summary>
    public uint I5Mode { get; set; }

    /// <summary>
    /// Gets or sets the transformer ratio for the I5 channel. Value is available only in mode voltage via current transformer (-55 mV  +55 mV).
    /// </summary>
    public uint I5TransformerRatio { get; set; }

    /// <summary>
    /// Gets or sets the mapping lower limit for the I5 channel. Value is available only in mode voltage with mapping (0 V  10 V).
    /// </summary>
    public float I5LowerMappingValue { get; set; }

    /// <summary>
    /// Gets or sets the mapping upper limit for the I5 channel. Value is available only in mode voltage with mapping (0 V  10 V).
    /// </summary>
    public float I5UpperMappingValue { get; set; }

    /// <summary>
    /// Gets or sets the measurement unit name for the I5 channel (up to 16 characters). The default is A. Value is available only in mode voltage with mapping (0 V  10 V).
    /// </summary>
    public string I5Unit { get; set; }

    /// <summary>
    /// Gets or sets the mode of the I6 channel.
    /// </summary>
    public uint I6Mode { get; set; }

    /// <summary>
    /// Gets or sets the transformer ratio for the I6 channel. Value is available only in mode voltage via current transformer (-55 mV  +55 mV)
    /// </summary>
    public uint I6TransformerRatio { get; set; }

    /// <summary>
    /// Gets or sets the mapping lower limit for the I6 channel. Value is available only in mode voltage with mapping (0 V  10 V).
    /// </summary>
    public float I6LowerMappingValue { get; set; }

    /// <summary>
    /// Gets or sets the mapping upper limit for the I6 channel. Value is available only in mode voltage with mapping (0 V  10 V).
    /// </summary>
    public float I6UpperMappingValue { get; set; }

    /// <summary>
    /// Gets or sets the measurement unit name for the I6 channel (up to 16 characters). The default is A. Value is available only in mode voltage with mapping (0 V  10 V).
    /// </summary>
    public string I6Unit { get; set; }

    /// <summary>
    /// Gets or sets the measurement status of the I5 and I6 channels
    /// </summary>
    public uint Status { get; set; }
  }
}
