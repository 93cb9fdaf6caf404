/*
 * Per-width CRC parameters: seed, polynomial step, overflow test and register shift.
 */
namespace Siemens.Automation.PMC.Core
{
	internal interface ICrcTraits<T>
	{
		T Seed { get; }

		T ApplyPoly(T register);

		bool OverflowOccures(T register);

		T ShiftRegister(T register);
	}
}
