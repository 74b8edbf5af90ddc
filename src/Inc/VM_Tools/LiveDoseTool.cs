/*
 * Shows the dose value under the mouse pointer. On each move the image point is transformed into
 * patient coordinates, and the dose service returns a value and units for it. Both are written to
 * a shared live isoline and formatted into the ToolTip property. Leaving the view or deactivating
 * clears the isoline value. The activation state is written to the dose service's LiveDoseActive
 * flag, which the coordinate system handler reads to decide whether to replay the last position.
 * IsEnabled follows the dose service's IsDoseToDisplay.
 */
using DM;
using System;
using System.ComponentModel;
using System.Windows;
using VM.ViewerViewModel;
using System.Runtime.CompilerServices;
using MathNet.Spatial.Euclidean;
using Usuals.EventTools;

namespace VM_Tools
{
  public class LiveDoseTool : ITool, INotifyPropertyChanged, ITooltipInfo
  {
    private string mToolTip;
    public event PropertyChangedEventHandler PropertyChanged;

    private bool mIsEnabled = true;
    /// <summary>
    /// Composite format in which {0} is the dose value and {1} the units text; the constructor
    /// replaces this default with the supplied format.
    /// </summary>
    private string ToolTipFormat { get; set; } = "{0} {1}";

    public LiveDoseTool (IIsolineDM _live_isoline, ICoordinateSystemServices _coordinate_system_services, IDoseServices _dose_services, IUnitsConverter_VM _units_converter, string _tool_tip_format)
    {
      CoordinateSystemServices = _coordinate_system_services;
      CoordinateSystemServices.CoordinateSystemChanged += CoordinateSystemServices_CoordinateSystemChanged;

      DoseServices = _dose_services;
      DoseServices.PropertyChanged += DoseServices_PropertyChanged;

      UnitsConverter = _units_converter;

      LiveIsoline = _live_isoline;

      ToolTipFormat = _tool_tip_format;

      // Takes the initial state from the dose service; later changes arrive through
      // DoseServices_PropertyChanged.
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

    }

    public void MouseEnter ()
    {

    }

    public void MouseLeave ()
    {
      ReleaseLiveIsoline();
    }

    public void MouseMove (Point _mouse_position)
    {
      CurrentMousePosition = _mouse_position;

      double? dose_value = null;
      DoseUnits? dose_units = null;
      // A missing service leaves the point or the outputs null, so the isoline value becomes null
      // and the tooltip is cleared below.
      Point3D? dose_point = CoordinateSystemServices?.TransformImagePointToPatientCS(CurrentMousePosition);

      DoseServices?.GetDoseValue(dose_point, out dose_value, out dose_units);
      LiveIsoline.Value = dose_value;

      // Units fall back to Relative whenever none are reported, including when the value itself is
      // null.
      if (dose_units != null)
      {
        LiveIsoline.Units = (DoseUnits)dose_units;
      }
      else
      {
        LiveIsoline.Units = DoseUnits.Relative;
      }

      // With the default format, value 2.5 and a units text of "Gy", the tooltip reads "2.5 Gy".
      ToolTip = GetToolTipInfo(LiveIsoline);
    }

    public void MouseUp (Point _mouse_position)
    {

    }

    public void MouseWheel (int _delta)
    {
    }

    public void SetActive (bool _is_active)
    {
      // The isoline and the tooltip are cleared before the service flag is turned off.
      if (_is_active == false)
      {
        ReleaseLiveIsoline();
        ToolTip = null;
      }

      // This service flag also gates the coordinate system replay, so the tool keeps no active
      // flag of its own.
      DoseServices.LiveDoseActive = _is_active;
    }

    private ICoordinateSystemServices CoordinateSystemServices { get; set; }

    private IDoseServices DoseServices { get; set; }

    private IUnitsConverter_VM UnitsConverter { get; set; }

    private IIsolineDM LiveIsoline { get; set; }

    private Point CurrentMousePosition { get; set; }

    private void DoseServices_PropertyChanged (object _sender, PropertyChangedEventArgs _e)
    {
      // Ignores notifications from any object other than the current dose service.
      if (_sender != DoseServices)
        return;

      switch (_e.PropertyName)
      {
        case nameof(IDoseServices.IsDoseToDisplay):
          UpdateIsEnabled();
          break;
      }
    }

    private string GetToolTipInfo (IIsolineDM _isoline)
    {
      string tool_tip = null;

      // Without a value or a converter the result is null, which clears ToolTip.
      if (_isoline.Value != null && UnitsConverter != null)
      {
        tool_tip = string.Format(ToolTipFormat, _isoline?.Value, UnitsConverter?.DoseUnitsToString(_isoline?.Units));
      }
      return tool_tip;
    }

    private void NotifyPropertyChanged ([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void ReleaseLiveIsoline ()
    {
      // Only the value is cleared; Units keep their last setting.
      LiveIsoline.Value = null;
    }

    private void UpdateIsEnabled ()
    {
      IsEnabled = DoseServices.IsDoseToDisplay;
    }

    private void CoordinateSystemServices_CoordinateSystemChanged (object sender, EventArgs e)
    {
      // Replays the last position so the shown dose matches the moved view.
      if (DoseServices.LiveDoseActive && CoordinateSystemServices == sender)
      {
        MouseMove(CurrentMousePosition);
      }
    }
  }
}
