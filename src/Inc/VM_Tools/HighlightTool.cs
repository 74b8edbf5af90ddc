/*
 * Highlights the view elements found within a tolerance of the mouse pointer and builds a tooltip
 * from their info strings while the tool is active. Mouse moves go to HighlightedElements, which
 * asks the element manager for the hits, hands them back to it for highlighting, and publishes the
 * joined text through ToolTip with change notification. SetActive(false) clears both the highlight
 * and the tooltip. A coordinate system change replays the last mouse position, so the highlight
 * follows a moved or rescaled view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using VM.ViewerViewModel;

namespace VM_Tools
{
  public class HighlightTool : ITool, INotifyPropertyChanged, ITooltipInfo
  {
    private string mToolTip;
    public event PropertyChangedEventHandler PropertyChanged;

    private bool mIsEnabled = true;

    /// <summary>
    /// Search radius passed to GetElementsAtPosition, in whatever units the element manager uses; 5
    /// by default.
    /// </summary>
    private double Tolerance { get; set; } = 5d;

    public HighlightTool (IElementsManager_VM _element_manager, ICoordinateSystemServices _coordinate_system_services)
    {
      ElementManager = _element_manager;

      CoordinateSystemServices = _coordinate_system_services;
      // Lets the tool redo the hit test when the view's coordinate system changes without the
      // mouse moving.
      CoordinateSystemServices.CoordinateSystemChanged += Coordinate_system_services_CoordinateSystemChanged;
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

    public string ToolTip
    {
      get
      {
        return mToolTip;
      }
      set
      {
        if (value != mToolTip)
        {
          mToolTip = value;
          NotifyPropertyChanged();
        }
      }
    }

    public void MouseDown (Point _mouse_position)
    {
      // Stored so the coordinate system handler can replay the last known position.
      CurrentPosition = _mouse_position;
    }

    public void MouseEnter ()
    {
      SetActive(true);
    }

    public void MouseLeave ()
    {
      SetActive(false);
    }

    public void MouseMove (Point _mouse_position)
    {
      CurrentPosition = _mouse_position;

      HighlightedElements(_mouse_position);
    }

    public void MouseUp (Point _mouse_position)
    {
      CurrentPosition = _mouse_position;
    }

    public void MouseWheel (int _delta)
    {
    }

    public void SetActive (bool _is_active)
    {
      IsActive = _is_active;

      if (IsActive == false)
      {
        // An empty list, not null, is passed so the manager clears any previous highlight.
        ElementManager?.HighlightElements(new List<IElement_VM>());
        ToolTip = null;
      }
    }

    private IElementsManager_VM ElementManager { get; set; }

    private bool IsActive { get; set; }

    private Point CurrentPosition { get; set; }

    private void NotifyPropertyChanged ([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void HighlightedElements (Point _mouse_position)
    {
      if (IsActive == false)
      {
        return;
      }

      // A missing manager or a null result both fall back to an empty list, which clears the
      // highlight and leaves the tooltip null.
      IEnumerable<IElement_VM> highlighted_elements = ElementManager?.GetElementsAtPosition(_mouse_position, Tolerance);
      if (highlighted_elements == null)
      {
        highlighted_elements = new List<IElement_VM>();
      }

      ElementManager?.HighlightElements(highlighted_elements);

      string tool_tip = null;
      // Info strings are joined with newlines. For "A", null, "B" the text is "A\n\nB", because a
      // null Info still adds its separator after the first entry. A null Info on the first element
      // leaves the text null, so null, "B" gives just "B".
      foreach (IElement_VM element in highlighted_elements)
      {
        if (tool_tip == null)
        {
          tool_tip = element?.Info;
        }
        else
        {
          tool_tip += "\n";

          if (element?.Info != null)
          {
            tool_tip += element?.Info;
          }
        }
      }

      ToolTip = tool_tip;
    }

    private void Coordinate_system_services_CoordinateSystemChanged (object sender, Usuals.EventTools.AddedEventArgs<MathNet.Spatial.Euclidean.CoordinateSystem> e)
    {
      // Reacts only to its own services instance and only while active.
      if (IsActive && (CoordinateSystemServices == sender))
      {
        MouseMove(CurrentPosition);
      }
    }

    private ICoordinateSystemServices CoordinateSystemServices { get; set; }
  }
}
