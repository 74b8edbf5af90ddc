/*
 * Drives one shared tooltip view model that follows the pointer. Entering the view, leaving it and
 * changes of activation toggle the tooltip's visibility, and mouse moves set its position.
 * GetToolTipInfo merges the current texts of every registered source into one string. The enabled
 * state starts true and is never changed in this class.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using VM.ViewerViewModel;

namespace VM_Tools
{
  public class ToolTipTool : ITool, INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    private bool mIsEnabled = true;

    public ToolTipTool (IToolTip_VM _tool_tip_vm, IToolTipProvider _provider)
    {
      ToolTip = _tool_tip_vm;
      ToolTipProvider = _provider;
    }

    public bool IsEnabled
    {
      get { return mIsEnabled; }
      private set
      {
        if (value != mIsEnabled)
        {
          mIsEnabled = value;
          NotifyPropertyChanged();
        }
      }
    }

    public string GetToolTipInfo ()
    {
      // Sources whose ToolTip is null are skipped, not turned into blank lines: "A", null, "B"
      // gives "A\nB". With no sources the result is an empty string.
      return string.Join("\n", ToolTipProvider.TooltipInfoList.Select(tool_tip_info => tool_tip_info.ToolTip).Where(tool_tip => tool_tip != null));
    }

    public void MouseDown (Point _mouse_position)
    {
    }

    public void MouseEnter ()
    {
      SetTooltipVisibility(true);
    }

    public void MouseLeave ()
    {
      SetTooltipVisibility(false);
    }

    public void MouseMove (Point _mouse_position)
    {
      if (ToolTip != null)
      {
        // The position is relative to the element that raised the mouse event, as ToolsManager
        // computes it.
        ToolTip.Position = _mouse_position;
      }
    }

    public void MouseUp (Point _mouse_position)
    {
    }

    public void MouseWheel (int _delta)
    {
    }

    public void SetActive (bool _is_active)
    {
      // Activation alone shows the tooltip, even before the pointer enters the view.
      SetTooltipVisibility(_is_active);
    }

    private IToolTip_VM ToolTip { get; set; }

    private IToolTipProvider ToolTipProvider { get; set; }

    private void NotifyPropertyChanged ([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void SetTooltipVisibility (bool _visibility)
    {
      if (ToolTip != null)
      {
        ToolTip.IsToolTipVisible = _visibility;
      }
    }
  }
}
