/*
 * Keys for drop-down lists. Each key is the name of an enum in this namespace, with spaces in
 * place of underscores in some keys, for example "Format15 Trip log Reason".
 */
namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public static class DropDownName
    {
        public const string DDC_RatingPlug = "DDC_RatingPlug";
        public const string DDC_Ue = "DDC_Ue";
        public const string Format15_Trip_log_Reason = "Format15 Trip log Reason";
        public const string Format16_Event_log_Event = "Format16 Event log Event";
        public const string PROP_DETAIL_Switching_capacity_class = "PROP DETAIL Switching capacity class";
        public const string PROP_METER_SETTINGS_ParaDemandSubPeriods = "PROP METER SETTINGS ParaDemandSubPeriods";
        public const string TextsStatusDisplay = "TextsStatusDisplay";
    }
}
