/*
 * Adjusts the window center and width of the displayed image by dragging with the left button.
 * MouseDown records the start point and shows a cross cursor. Each MouseMove then adds the
 * horizontal movement since the previous move to the width and the vertical movement to the
 * center. MouseUp ends the drag and restores the cursor. Activation shows or hides the
 * controller's center and width info, and IsEnabled follows the controller's
 * IsWindowCenterWidthAdjustmentEnabled.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using VM.ViewerViewModel;

namespace VM_Tools
{
  public class WLTool : ITool, INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    private bool mIsEnabled = true;

    public WLTool (IWindowCenterWidth_VM _window_center_width_controler)
    {
      WindowCenterAndWidthControler = _window_center_width_controler;
      WindowCenterAndWidthControler.PropertyChanged += WindowCenterAndWidthControler_PropertyChanged;

      UpdateIsEnabled();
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

    public void MouseDown (Point _mouse_position)
    {
      // Mouse.OverrideCursor applies to the whole application until MouseUp sets it back to null.
      Mouse.OverrideCursor = Cursors.Cross;
      StartPosition = _mouse_position;
      IsLeftMouseButtonDown = true;
    }

    public void MouseEnter ()
    {

    }

    public void MouseLeave ()
    {

    }

    public void MouseMove (Point _mouse_position)
    {
      if (IsLeftMouseButtonDown)
      {
        // The delta is taken since the last move, because StartPosition advances each time. Press
        // at (100,100) and move to (110,95): width +10, center −5. A further move to (112,95)
        // gives width +2, center 0.
        Vector diff = _mouse_position - StartPosition;
        StartPosition = _mouse_position;

        WindowWidthDifference = diff.X;
        WindowCenterDifference = diff.Y;

        if (WindowCenterAndWidthControler != null)
        {
          // New values are the controller's current ones plus this step's deltas.
          WindowCenterAndWidthControler.SetWindowCenterAndWidth(WindowCenterAndWidthControler.WindowCenter + WindowCenterDifference,
                                                                WindowCenterAndWidthControler.WindowWidth + WindowWidthDifference);
        }
      }
    }

    public void MouseUp (Point _mouse_position)
    {
      Mouse.OverrideCursor = null;
      // The drag ends only here; ToolsManager releases the mouse capture before forwarding the
      // button-up.
      IsLeftMouseButtonDown = false;
    }

    public void MouseWheel (int _delta)
    {
    }

    public void SetActive (bool _is_active)
    {
      // The controller's center and width info is visible exactly while the tool is active.
      WindowCenterAndWidthControler.IsWindowCenterWidthInfoVisible = _is_active;
    }

    private bool IsLeftMouseButtonDown { get; set; }

    private Point StartPosition { get; set; }

    /// <summary>
    /// Vertical step of the latest move, applied to the window center.
    /// </summary>
    private double WindowCenterDifference { get; set; }

    /// <summary>
    /// Horizontal step of the latest move, applied to the window width.
    /// </summary>
    private double WindowWidthDifference { get; set; }

    private IWindowCenterWidth_VM WindowCenterAndWidthControler { get; set; }

    private void NotifyPropertyChanged ([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    private void UpdateIsEnabled ()
    {
      // Without a controller, IsEnabled keeps its initial value of true.
      if (WindowCenterAndWidthControler != null)
      {
        IsEnabled = WindowCenterAndWidthControler.IsWindowCenterWidthAdjustmentEnabled;
      }
    }
    private void WindowCenterAndWidthControler_PropertyChanged (object _sender, PropertyChangedEventArgs _e)
    {
      // Ignores notifications from any object other than the current controller.
      if (_sender != WindowCenterAndWidthControler)
        return;

      switch (_e.PropertyName)
      {
        case nameof(IWindowCenterWidth_VM.IsWindowCenterWidthAdjustmentEnabled):
          UpdateIsEnabled();
          break;
      }
    }
  }
}
