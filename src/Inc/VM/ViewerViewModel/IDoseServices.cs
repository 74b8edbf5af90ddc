/*
 * Looks up the dose at a patient point, exposes display and live-dose flags, and raises change
 * notifications.
 */
using System.ComponentModel;
using DM;
using MathNet.Spatial.Euclidean;

namespace VM.ViewerViewModel
{
  public interface IDoseServices : INotifyPropertyChanged
  {
    bool IsDoseToDisplay { get; }
    bool LiveDoseActive { get; set; }
    void GetDoseValue (Point3D? _point, out double? _dose_value, out DoseUnits? _dose_units);
  }
}
