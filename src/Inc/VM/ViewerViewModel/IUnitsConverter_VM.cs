/*
 * Turns optional dose units into the text shown after a dose.
 */
using DM;

namespace VM.ViewerViewModel
{
  public interface IUnitsConverter_VM
  {
    string DoseUnitsToString (DoseUnits? _dose_units);
  }
}
