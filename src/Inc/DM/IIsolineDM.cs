/*
 * Holds an optional dose value and its units for an isoline.
 */
namespace DM
{
  public interface IIsolineDM
  {
    double? Value { get; set; }
    DoseUnits Units { get; set; }
  }
}
