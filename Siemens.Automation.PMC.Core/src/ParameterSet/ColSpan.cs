/*
 * Column spans whose values equal their column counts, from 2 to 12.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet {
  public enum ColSpan {
    Cols2 = 2,
    Cols3 = 3,
    Cols4 = 4,
    Cols6 = 6,
    Cols8 = 8,
    Cols9 = 9,
    Cols10 = 10,
    Cols12 = 12
  }
}
