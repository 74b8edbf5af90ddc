/*
 * Holds where the tooltip sits and whether it is shown.
 */
using System.Windows;

namespace VM.ViewerViewModel
{
  public interface IToolTip_VM
  {
    Point Position { get; set; }
    bool IsToolTipVisible { get; set; }
  }
}
