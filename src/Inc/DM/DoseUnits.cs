/*
 * Units a dose can carry; Relative, listed first, is the default value.
 */
namespace DM
{
  public enum DoseUnits
  {
    Relative,
    Gy
  }
}
