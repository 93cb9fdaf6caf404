/*
 * Holds plant and location identifier strings as settable properties.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	public class Im1Data
	{
		public string PlantIdentifier { get; set; }
		public string LocationIdentifier { get; set; }
	}
}
