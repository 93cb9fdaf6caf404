/*
 * Holds the value format, scale factor, display format, unit and verifier used to show and check a
 * parameter value, exposed through IValueFormat. Scale factor and display format can be changed
 * through the interface; the rest is fixed at construction.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using ParameterSet;

	[SuppressMessage( "ReSharper", "InconsistentlySynchronizedField" )]
	public class ValueFormatImpl : IValueFormat
	{
		private readonly ValueFormat _valueFormat;
		private float  _scaleFactor;
		private DisplayFormat _displayFormat;
		private readonly string _unit;
		private readonly IValueVerifier _valueVerifier;

		public ValueFormatImpl( ValueFormat valueFormat, float scaleFactor = 1.0f, DisplayFormat displayFormat = DisplayFormat.Scale, string unit = "", IValueVerifier valueVerifier = null )
		{
			_valueFormat = valueFormat;
			_scaleFactor = scaleFactor;
			_displayFormat = displayFormat;
			_unit = unit;
			// With no verifier given, DefaultValueVerifier is used, so VerifyValue always has one
			// to pass on.
			_valueVerifier = valueVerifier ?? new DefaultValueVerifier();
		}

		ValueFormat IValueFormat.ValueFormat => _valueFormat;

		IDropDownList IValueFormat.DropDownList => null;

		DisplayFormat IValueFormat.DisplayFormat
		{
			get => _displayFormat;
			set => _displayFormat = value;
		}

		float IValueFormat.ScaleFactor
		{
			get => _scaleFactor;
			set => _scaleFactor = value;
		}

		string IValueFormat.Unit => _unit;

		bool IValueFormat.VerifyValue( object value, ChannelValue channelValue, CultureInfo culture )
		{
			// Passes this instance with the verifier and channel value to ValueFormatter, which
			// decides the result.
			return ValueFormatter.VerifyValue( _valueVerifier, value, this, channelValue );
		}
	}
}
