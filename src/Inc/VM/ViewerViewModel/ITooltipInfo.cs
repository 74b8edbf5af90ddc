/*
 * Anything offering tooltip text, which the tests show may be null.
 */
namespace VM.ViewerViewModel
{
  public interface ITooltipInfo
  {
    string ToolTip { get; }
  }
}
