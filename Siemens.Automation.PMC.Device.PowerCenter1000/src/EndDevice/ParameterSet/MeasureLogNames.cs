/*
 * Builds log data point names by inserting an integer into fixed name patterns; the "x" in "UNITx"
 * stays literal.
 */
namespace Siemens.Automation.PMC.Device.EndDevice.ParameterSet
{
    public static class MeasureLogNames
    {
        public static string GetNameOf_PARAM_UNITx_LOGx_OID_DATE_OF_NEWEST_ENTRY_OID(int address)
        {
            // For example, address 2 gives "PARAM_UNITx_LOG2_OID_DATE_OF_NEWEST_ENTRY_OID".
            return string.Format("PARAM_UNITx_LOG{0}_OID_DATE_OF_NEWEST_ENTRY_OID", address);
        }
        public static string GetNameOf_PARAM_UNITx_LOGx_OID_DATE_OF_NEWEST_ENTRY_DATE(int address)
        {
            return string.Format("PARAM_UNITx_LOG{0}_OID_DATE_OF_NEWEST_ENTRY_DATE", address);
        }

        public static string GetNameOf_PARAM_UNITx_LOGx_NUMBER_OF_ENTRIES(int address)
        {
            return string.Format("PARAM_UNITx_LOG{0}_NUMBER_OF_ENTRIES", address);
        }

        public static string GetNameOf_UNITx_LOGx_ENTRY0(int address)
        {
            return string.Format("UNITx_LOG{0}_ENTRY0", address);
        }

        public static string GetNameOf_PARAM_UNITx_LOG1_INTERVALx(int address)
        {
            // Here the number fills the interval index while the log stays 1, so 3 gives
            // "PARAM_UNITx_LOG1_INTERVAL3".
            return string.Format("PARAM_UNITx_LOG1_INTERVAL{0}", address);
        }
    }


}
