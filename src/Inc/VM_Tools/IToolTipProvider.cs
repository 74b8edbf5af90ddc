/*
 * Exposes a read-only list of tooltip sources and a way to register another.
 */
using System.Collections.Generic;
using VM.ViewerViewModel;

namespace VM_Tools
{
  public interface IToolTipProvider
  {
    IReadOnlyList<ITooltipInfo> TooltipInfoList { get; }
    void AddTooltipInfo (ITooltipInfo _tool_tip_info);
  }
}
