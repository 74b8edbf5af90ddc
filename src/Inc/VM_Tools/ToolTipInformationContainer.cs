/*
 * Gathers tooltip sources, in registration order, for ToolTipTool to read. Null entries are
 * dropped and duplicates are kept.
 */
using System.Collections.Generic;
using VM.ViewerViewModel;

namespace VM_Tools
{
  public class ToolTipInformationContainer : IToolTipProvider
  {
    public ToolTipInformationContainer ()
    {
    }
    public IReadOnlyList<ITooltipInfo> TooltipInfoList
    {
      // Returns the backing list itself, so a reference obtained earlier also shows later
      // additions.
      get { return TooltipInfoContainer; }
    }
    public void AddTooltipInfo (ITooltipInfo _tool_tip_info)
    {
      if (_tool_tip_info != null)
      {
        TooltipInfoContainer.Add(_tool_tip_info);
      }
    }
    private List<ITooltipInfo> TooltipInfoContainer { get; } = new List<ITooltipInfo>();
  }
}
