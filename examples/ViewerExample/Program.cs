/*
 * Feeds each command-line argument "x,y" to every viewer tool as a mouse move over an image point,
 * then prints the patient point, the highlighted structures, the live isoline value and the joined
 * tooltip. StructuresManager, ImageCoordinateSystem and PeakDose supply the structures, the
 * image-to-patient mapping and the dose. HighlightTool and LiveDoseTool both report to
 * ToolTipInformationContainer, which ToolTipTool reads. Tools are activated and entered before the
 * first move and left after the last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using DM;
using MathNet.Spatial.Euclidean;
using Usuals.EventTools;
using VM.ViewerViewModel;
using VM_Tools;

namespace ViewerExample
{
  // The viewer's part: what a viewer hands to the tools, computed from a small image of round structures and a dose peak.
  class Structure : IElement_VM
  {
    public Structure (string _name, Point _center, double _radius)
    {
      Info = _name;
      Center = _center;
      Radius = _radius;
    }

    public string Info { get; }
    public Point Center { get; }
    public double Radius { get; }
  }

  class StructuresManager : IElementsManager_VM
  {
    public StructuresManager (params Structure[] _structures)
    {
      Structures = _structures;
    }

    /// <summary>
    /// Empty at start, so a printout before any highlight lists nothing instead of failing on null.
    /// </summary>
    public IEnumerable<IElement_VM> Highlighted { get; private set; } = new List<IElement_VM>();

    public IEnumerable<IElement_VM> GetElementsAtPosition (Point _position, double _tolerance)
    {
      // A structure is hit when the point lies within its radius plus the caller's tolerance, in
      // image pixels. Point (50,50) is 14.1 from Body's centre (60,60) and 0 from PTV's, so both
      // lie within their radii, while Spinal cord at (90,90) is 56.6 away.
      return Structures.Where(structure => (structure.Center - _position).Length <= structure.Radius + _tolerance).ToList();
    }

    public void HighlightElements (IEnumerable<IElement_VM> _elements)
    {
      Highlighted = _elements.ToList();
    }

    private Structure[] Structures { get; }
  }

  // Image pixels of 0.8 mm, the image's top left corner at (-100, -100, 0) mm in the patient.
  class ImageCoordinateSystem : ICoordinateSystemServices
  {
    public event EventHandler<AddedEventArgs<CoordinateSystem>> CoordinateSystemChanged;

    /// <summary>
    /// The origin is (-100,-100,0) and the axes are scaled by 0.8, so image point (50,50) maps to
    /// (-100 + 40, -100 + 40, 0) = (-60,-60,0), the dose peak.
    /// </summary>
    public CoordinateSystem ImageToPatient { get; } = new CoordinateSystem(new Point3D(-100, -100, 0), new Vector3D(0.8, 0, 0), new Vector3D(0, 0.8, 0), new Vector3D(0, 0, 1));

    public Point3D TransformImagePointToPatientCS (Point _image_point)
    {
      return ImageToPatient.Transform(new Point3D(_image_point.X, _image_point.Y, 0));
    }
  }

  // A dose of 60 Gy at its peak, falling off as a Gaussian of 20 mm, on a grid of 100 mm around the peak.
  class PeakDose : IDoseServices
  {
    public event PropertyChangedEventHandler PropertyChanged;

    public bool IsDoseToDisplay { get; } = true;
    public bool LiveDoseActive { get; set; }

    public void GetDoseValue (Point3D? _point, out double? _dose_value, out DoseUnits? _dose_units)
    {
      _dose_units = DoseUnits.Gy;
      // Units are always Gy. The value stays null for a null point or for one more than 50 mm from
      // the peak in X or Y; Z is not checked.
      _dose_value = null;
      if (_point is Point3D point && Math.Abs(point.X - Peak.X) <= 50 && Math.Abs(point.Y - Peak.Y) <= 50)
      {
        double distance = point.DistanceTo(Peak);
        // With sigma 20 mm this gives 60 Gy at the peak. Image point (75,50) maps to (-40,-60,0),
        // 20 mm away, giving 60·e^-0.5 ≈ 36.39 Gy.
        _dose_value = 60 * Math.Exp(-distance * distance / (2 * 20 * 20));
      }
    }

    private Point3D Peak { get; } = new Point3D(-60, -60, 0);
  }

  class UnitsConverter : IUnitsConverter_VM
  {
    public string DoseUnitsToString (DoseUnits? _dose_units)
    {
      return _dose_units == DoseUnits.Gy ? "Gy" : _dose_units == DoseUnits.Relative ? "%" : string.Empty;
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

  class Program
  {
    static void Main (string[] _args)
    {
      var structures = new StructuresManager(new Structure("Body", new Point(60, 60), 55), new Structure("PTV", new Point(50, 50), 10), new Structure("Spinal cord", new Point(90, 90), 4));
      var coordinate_system = new ImageCoordinateSystem();
      var isoline = new Isoline();
      var highlight_tool = new HighlightTool(structures, coordinate_system);
      // In the tests "{0:0.0} {1}" renders a dose of 2.5 Gy as "2.5 Gy", so this format prints
      // doses with two decimals followed by the unit text.
      var live_dose_tool = new LiveDoseTool(isoline, coordinate_system, new PeakDose(), new UnitsConverter(), "{0:0.00} {1}");
      var tool_tip_provider = new ToolTipInformationContainer();
      // Tooltip lines follow the order of these calls: structures first, then dose.
      tool_tip_provider.AddTooltipInfo(highlight_tool);
      tool_tip_provider.AddTooltipInfo(live_dose_tool);
      var tool_tip_tool = new ToolTipTool(new ToolTip_VM(), tool_tip_provider);
      ITool[] tools = { highlight_tool, live_dose_tool, tool_tip_tool };

      // The tests show the highlight tool ignores moves before MouseEnter, so activating and
      // entering must come before the first move.
      foreach (ITool tool in tools)
      {
        tool.SetActive(true);
        tool.MouseEnter();
      }

      foreach (string argument in _args)
      {
        string[] coordinates = argument.Split(',');
        // Invariant culture keeps '.' as the decimal point, apart from the ',' between x and y.
        // "12.5,30" parses, while "12,5,30" has three parts and is skipped.
        if (coordinates.Length != 2 || !double.TryParse(coordinates[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double x) || !double.TryParse(coordinates[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double y))
        {
          Console.WriteLine($"'{argument}' is not a point x,y: skipped");
          continue;
        }

        foreach (ITool tool in tools)
        {
          tool.MouseMove(new Point(x, y));
        }

        Console.WriteLine($"Point {x},{y} ({coordinate_system.TransformImagePointToPatientCS(new Point(x, y))} mm)");
        Console.WriteLine($"  structures: {string.Join(", ", structures.Highlighted.Select(structure => structure.Info))}");
        // Units read Relative, the enum default, until the live-dose tool sets them.
        Console.WriteLine($"  live isoline: {isoline.Value?.ToString("0.00", CultureInfo.InvariantCulture) ?? "none"} {isoline.Units}");
        // The tests show tooltip lines joined with a newline; replacing it keeps each point's
        // output on one line.
        Console.WriteLine($"  tooltip: {tool_tip_tool.GetToolTipInfo().Replace("\n", " | ")}");
      }

      foreach (ITool tool in tools)
      {
        tool.MouseLeave();
      }
    }
  }
}
