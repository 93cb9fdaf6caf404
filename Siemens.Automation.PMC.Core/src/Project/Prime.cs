/*
 * Finds the next integer above a number that is either prime or merely free of the factors 2, 3, 5
 * and 7. Each answer is cached per input in a concurrent dictionary, and when two threads add the
 * same key, TryAdd keeps the first answer.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace Siemens.Automation.PMC.Core.Project
{
	public static class Prime
	{
		private static readonly ConcurrentDictionary<int, int> _nextPrimes = new ConcurrentDictionary<int, int>();
		private static readonly ConcurrentDictionary<int, int> _almostNextPrimes = new ConcurrentDictionary<int, int>();

		public static int GetAlmostNext(int number)
		{
			if (_almostNextPrimes.TryGetValue(number, out int nextPrime))
				return nextPrime;

			// Only small factors are excluded, so the result need not be prime; for example, 120
			// gives 121, which is 11 squared.
			int i = number;
			do
			{
				i++;
			} while (i % 2 == 0
			         || i % 3 == 0
			         || i % 5 == 0
			         || i % 7 == 0);

			_almostNextPrimes.TryAdd(number, i);
			return i;
		}

		public static int GetAlmostSecondNext(int number)
		{
			return GetAlmostNext(GetAlmostNext(number));
		}

		public static int GetNext(int number)
		{
			if (_nextPrimes.TryGetValue(number, out int nextPrime))
				return nextPrime;

			int i = number;
			bool found;
			do
			{
				found = true;
				i++;

				// Trial division runs up to the floor of the square root: 13 tries 14, 15 and 16
				// and then returns 17. For 0, the first candidate is 1, the loop body never runs,
				// and 1 is returned.
				for (int j = 2; j <= (int) System.Math.Sqrt(i); j++)
				{
					if (i % j == 0)
					{
						found = false;
						break;
					}
				}
			} while (!found);

			_nextPrimes.TryAdd(number, i);
			return i;
		}
	}
}
