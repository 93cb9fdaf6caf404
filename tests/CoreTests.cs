using System.Globalization;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Dependencies.Autofac;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Xunit;
using PS = Siemens.Automation.PMC.Core.ParameterSet.ParameterSet;

namespace Program.Tests
{
    public class CoreTests
    {
        [Fact]
        public async Task ProjectFromContainer_MasterDataPropertiesReadAndWrite()
        {
            using var container = new ContainerBuilder().AddCoreSupport().Build();
            var project = container.Resolve<IProject>();

            var properties = await project.MasterData.GetPropertiesAsync();
            await Using.Async(project.Changes.Begin(), () =>
            {
                properties.Get<IProperty>("Version").Value.SetValue("V1.3.7");
                project.MasterData.Name = "Plant";
            });

            Assert.Equal("V1.3.7", (await project.MasterData.GetPropertiesAsync()).Get<IProperty>("Version").Value.ToStorageString());
            Assert.Equal("", properties.Get<IProperty>("Description").Value.ToStorageString());
            Assert.Equal("Plant", project.MasterData.Name);
        }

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

        [Fact]
        public void Ids_ParseFromText()
        {
            var id = ObjectId.Create();

            Assert.Equal(TypeId.Project, TypeId.Parse("1"));

            Assert.Equal(id, ObjectId.Parse(id.ToString()));
            Assert.Equal(ObjectId.Empty, ObjectId.Parse("not an id"));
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
