using System.Globalization;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Xunit;
using PS = Siemens.Automation.PMC.Core.ParameterSet.ParameterSet;

namespace Program.Tests
{
    public class CoreTests
    {
        [Fact]
        public void ParameterSet_FromEmbeddedXml_ItemsByNameAndCompareId()
        {
            var parameterSet = PS.OpenFromName("TestMeter", typeof(CoreTests).Assembly);

            Assert.Equal("V", parameterSet.ChannelTree.Get<Channel>("V_LN/Inst/Value/AVG").Unit);
            Assert.Equal("Plant", parameterSet.PropertyTree.GetByCompareId<Property>("PlantIdentifier").Name);
            Assert.Null(parameterSet.PropertyTree.Get<Property>("Missing"));
        }

        [Theory]
        [InlineData(230.14, "V", "230.1", "V")]
        [InlineData(12345.0, "V", "12.35", "kV")]
        public void ValueFormatter_ScalesLargeValuesToUnitPrefix(double value, string unit, string text, string shownUnit)
        {
            var channelValue = ChannelValue.Valid(null, CultureInfo.InvariantCulture);
            channelValue.Unit = unit;

            ValueFormatter.Format(value, new Format { DisplayFormat = DisplayFormat.Scale_MinToX_X, ScaleFactor = 1 }, channelValue);

            Assert.Equal(text, channelValue.Value);
            Assert.Equal(shownUnit, channelValue.Unit);
        }

        private class Format : IValueFormat
        {
            public DisplayFormat DisplayFormat { get; set; }
            public IDropDownList DropDownList => null;
            public float ScaleFactor { get; set; }
            public string Unit => "";
            public ValueFormat ValueFormat => ValueFormat.Float;
            public bool VerifyValue(object value, ChannelValue channelValue, CultureInfo culture) => true;
        }
    }
}
