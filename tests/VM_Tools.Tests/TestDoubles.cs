/*
 * Implements the viewer-side interfaces in the smallest way the tool tests can check. Each double
 * either records what a tool sets on it or returns a value that can be worked out by hand. The
 * coordinate and property-change doubles let a test raise an event with any sender, which is how
 * the tests check that tools react only to their own service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DM;
using MathNet.Spatial.Euclidean;
using Usuals.EventTools;
using VM.ViewerViewModel;

namespace VM_Tools.Tests
{
  // The viewer's side of the tools, as small as the tests need it.
  class Element : IElement_VM
  {
    public Element (string _info, Point _position)
    {
      Info = _info;
      Position = _position;
    }

    public string Info { get; }
    public Point Position { get; }
  }

  class ElementsManager : IElementsManager_VM
  {
    public List<Element> Elements { get; } = new List<Element>();
    /// <summary>
    /// Stays null until HighlightElements is first called, which lets a test tell "never called"
    /// apart from "called with nothing".
    /// </summary>
    public List<IElement_VM> Highlighted { get; private set; }

    public IEnumerable<IElement_VM> GetElementsAtPosition (Point _position, double _tolerance)
    {
      // Hits are decided by distance alone, with no radius: from (10,10), an element at (14,13) is
      // 5 away and one at (16,10) is 6 away.
      return Elements.Where(element => (element.Position - _position).Length <= _tolerance).ToList();
    }

    public void HighlightElements (IEnumerable<IElement_VM> _elements)
    {
      Highlighted = _elements.ToList();
    }
  }

  class CoordinateSystemServices : ICoordinateSystemServices
  {
    public event EventHandler<AddedEventArgs<CoordinateSystem>> CoordinateSystemChanged;

    public Vector3D Offset { get; set; }

    public Point3D TransformImagePointToPatientCS (Point _image_point)
    {
      // With Offset (0.5,0,0), image point (2,7) becomes (2.5,7,0).
      return new Point3D(_image_point.X, _image_point.Y, 0) + Offset;
    }

    public void RaiseChanged (object _sender)
    {
      // The test chooses the sender; the arguments carry a default coordinate system.
      CoordinateSystemChanged?.Invoke(_sender, new AddedEventArgs<CoordinateSystem>(new CoordinateSystem()));
    }
  }

  class NotifyingDouble : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    public void RaisePropertyChanged (object _sender, string _property_name)
    {
      PropertyChanged?.Invoke(_sender, new PropertyChangedEventArgs(_property_name));
    }
  }

  // Dose 1 per millimetre along X, over X > 0 only.
  class DoseServices : NotifyingDouble, IDoseServices
  {
    public bool IsDoseToDisplay { get; set; }
    public bool LiveDoseActive { get; set; }
    public DoseUnits? Units { get; set; }

    public void GetDoseValue (Point3D? _point, out double? _dose_value, out DoseUnits? _dose_units)
    {
      // Null for a null point, or for a point whose X is zero or negative.
      _dose_value = _point?.X > 0 ? _point?.X : null;
      _dose_units = Units;
    }
  }

  class UnitsConverter : IUnitsConverter_VM
  {
    public string DoseUnitsToString (DoseUnits? _dose_units)
    {
      // Anything other than Gy, including null, gives "%".
      return _dose_units == DoseUnits.Gy ? "Gy" : "%";
    }
  }

  class Isoline : IIsolineDM
  {
    public double? Value { get; set; }
    public DoseUnits Units { get; set; }
  }

  class ToolTip_VM : IToolTip_VM
  {
    public Point Position { get; set; }
    public bool IsToolTipVisible { get; set; }
  }

  class WindowCenterWidth_VM : NotifyingDouble, IWindowCenterWidth_VM
  {
    public double WindowCenter { get; }
    public double WindowWidth { get; }
    public bool IsWindowCenterWidthAdjustmentEnabled { get; set; }
    public bool IsWindowCenterWidthInfoVisible { get; set; }

    public void SetWindowCenterAndWidth (double _window_center, double _window_width)
    {
    }
  }
}
