namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public static class Commands
    {
        public const string SetBlinkingMode = "SetBlinkingMode";
    }
}
