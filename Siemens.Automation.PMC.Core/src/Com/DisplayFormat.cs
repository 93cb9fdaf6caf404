/*
 * Lists how a value is shown; the names after TimePeriod are aliases that share numbers with
 * earlier members, so they add no new values.
 */
namespace Siemens.Automation.PMC.Core.Com
{
	public enum DisplayFormat
	{
		Undefined,
		Boolean,
		Button,
		ButtonOpenFile,
		DropDown,
		Hours,
		ImSupportedData,
		ManufacturerId,
		Password,
		Hex_X4,
		Scale,
		Scale_MinToX,
		Scale_MinToX_Timestamp,
		Scale_MinToX_X,
		Scale_MinToX_X_Timestamp,
		Scale_MinToX_XX,
		Scale_MinToX_XX_Timestamp,
		Scale_MinToX_XXX,
		Scale_MinToX_XXX_Timestamp,
		Scale_Timestamp,
		Timestamp,
		Text,
		X,
		X_Timestamp,
		X_X,
		X_XX,
		X_XX_Timestamp,
		X_XXkUnit,
		X_XXX,
		X_XXX_Timestamp,
		TimePeriod,

		// Names the callers use for the same formats.
		Hex = Hex_X4,
		/// <summary>
		/// An alias compares equal to its target, so ToString on Integer may give either name.
		/// </summary>
		Integer = X,
		Time = TimePeriod,
		IeeeFloat = Scale,
		IeeeFloat2 = Scale_MinToX,
		IeeeFloat3 = Scale_MinToX_X,
		IeeeFloat4 = Scale_MinToX_XX,
		IeeeFloat50 = Scale_MinToX_XXX
	}
}
