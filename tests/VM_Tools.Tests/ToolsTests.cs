/*
 * Drives each tool through the test doubles and checks what it writes back: highlighted elements,
 * isoline value and units, tooltip visibility and position, live-dose and window-info flags, and
 * each tool's ToolTip text. Events are raised once with a foreign sender and once with the tool's
 * own service, to check that tools react only to the latter. Tooltips of several tools are
 * expected to be joined with a newline in the order they were added, with null ones skipped.
 */
using System.Linq;
using System.Windows;
using DM;
using MathNet.Spatial.Euclidean;
using Xunit;

namespace VM_Tools.Tests
{
  public class HighlightToolTests
  {
    [Fact]
    public void MouseMoveHighlightsTheElementsAtThePointAndLeaveClearsThem ()
    {
      var elements_manager = new ElementsManager();
      var body = new Element("Body", new Point(10, 10));
      var lung = new Element("Lung", new Point(14, 13));
      elements_manager.Elements.AddRange(new[] { body, lung, new Element("Heart", new Point(16, 10)) });
      var coordinate_system_services = new CoordinateSystemServices();
      var tool = new HighlightTool(elements_manager, coordinate_system_services);

      tool.MouseMove(new Point(10, 10));
      // Null here shows HighlightElements was never called before MouseEnter.
      Assert.Null(elements_manager.Highlighted);

      tool.MouseEnter();
      tool.MouseMove(new Point(10, 10));
      // Body is 0 from the point, Lung 5 and Heart 6, so this pair holds only for a tolerance of
      // at least 5 and below 6.
      Assert.Equal(new[] { body, lung }, elements_manager.Highlighted);
      Assert.Equal("Body\nLung", tool.ToolTip);

      elements_manager.Elements.Remove(body);
      // A foreign sender is ignored: the tooltip still names Body even though it was removed.
      coordinate_system_services.RaiseChanged(new CoordinateSystemServices());
      Assert.Equal("Body\nLung", tool.ToolTip);
      // With its own service as sender, the tool repeats the last move and now finds only Lung.
      coordinate_system_services.RaiseChanged(coordinate_system_services);
      Assert.Equal(new[] { lung }, elements_manager.Highlighted);
      Assert.Equal("Lung", tool.ToolTip);

      tool.MouseLeave();
      // Leaving highlights an empty set rather than null and clears the tooltip.
      Assert.Empty(elements_manager.Highlighted);
      Assert.Null(tool.ToolTip);
    }
  }

  public class LiveDoseToolTests
  {
    /// <summary>
    /// xUnit creates a new instance for each test, so these fields start fresh in every one.
    /// </summary>
    private Isoline mIsoline = new Isoline();
    private CoordinateSystemServices mCoordinateSystemServices = new CoordinateSystemServices();
    private DoseServices mDoseServices = new DoseServices { IsDoseToDisplay = true, Units = DoseUnits.Gy };

    private LiveDoseTool CreateTool ()
    {
      return new LiveDoseTool(mIsoline, mCoordinateSystemServices, mDoseServices, new UnitsConverter(), "{0:0.0} {1}");
    }

    [Fact]
    public void MouseMovePutsTheDoseAtTheTransformedPointIntoTheIsolineAndToolTip ()
    {
      var tool = CreateTool();
      mCoordinateSystemServices.Offset = new Vector3D(0.5, 0, 0);

      tool.MouseMove(new Point(2, 7));

      // (2,7) plus the 0.5 offset is (2.5,7,0), and the double's dose equals X.
      Assert.Equal(2.5, mIsoline.Value);
      Assert.Equal(DoseUnits.Gy, mIsoline.Units);
      Assert.Equal("2.5 Gy", tool.ToolTip);
    }

    [Fact]
    public void NoUnitsGivesRelativeAndNoValueGivesNoToolTip ()
    {
      var tool = CreateTool();
      mDoseServices.Units = null;
      // Set to Gy first, so the assertion shows the tool overwrote it with Relative.
      mIsoline.Units = DoseUnits.Gy;

      tool.MouseMove(new Point(3, 0));
      Assert.Equal(DoseUnits.Relative, mIsoline.Units);
      Assert.Equal("3.0 %", tool.ToolTip);

      // Negative X gives no dose, which clears both the value and the tooltip.
      tool.MouseMove(new Point(-3, 0));
      Assert.Null(mIsoline.Value);
      Assert.Null(tool.ToolTip);
    }

    [Fact]
    public void CoordinateSystemChangeRepeatsTheMoveWhileLiveDoseIsActive ()
    {
      var tool = CreateTool();
      tool.MouseMove(new Point(2, 0));
      mCoordinateSystemServices.Offset = new Vector3D(1, 0, 0);

      // Live dose is not active yet, so the change does not repeat the move and the value stays 2.
      mCoordinateSystemServices.RaiseChanged(mCoordinateSystemServices);
      Assert.Equal(2, mIsoline.Value);

      tool.SetActive(true);
      mCoordinateSystemServices.RaiseChanged(mCoordinateSystemServices);
      // Once live dose is active, the move at (2,0) is redone with offset 1, giving 3.
      Assert.Equal(3, mIsoline.Value);
    }

    [Fact]
    public void IsEnabledFollowsTheDoseAndSetActiveSwitchesLiveDose ()
    {
      mDoseServices.IsDoseToDisplay = false;
      var tool = CreateTool();
      // IsEnabled is false because IsDoseToDisplay was false when the tool was built.
      Assert.False(tool.IsEnabled);

      mDoseServices.IsDoseToDisplay = true;
      mDoseServices.RaisePropertyChanged(new DoseServices(), "IsDoseToDisplay");
      // The flag has changed, but a notification from another sender is ignored.
      Assert.False(tool.IsEnabled);
      mDoseServices.RaisePropertyChanged(mDoseServices, "IsDoseToDisplay");
      Assert.True(tool.IsEnabled);

      tool.SetActive(true);
      tool.MouseMove(new Point(4, 0));
      Assert.True(mDoseServices.LiveDoseActive);
      Assert.Equal(4, mIsoline.Value);

      // Deactivating clears live dose on the service, the isoline value and the tooltip.
      tool.SetActive(false);
      Assert.False(mDoseServices.LiveDoseActive);
      Assert.Null(mIsoline.Value);
      Assert.Null(tool.ToolTip);
    }
  }

  public class ToolTipToolTests
  {
    [Fact]
    public void EnterLeaveAndSetActiveShowAndHideTheToolTipAndMoveMovesIt ()
    {
      var tool_tip_vm = new ToolTip_VM();
      var tool = new ToolTipTool(tool_tip_vm, new ToolTipInformationContainer());

      tool.MouseEnter();
      Assert.True(tool_tip_vm.IsToolTipVisible);
      tool.MouseMove(new Point(3, 4));
      Assert.Equal(new Point(3, 4), tool_tip_vm.Position);
      tool.MouseLeave();
      Assert.False(tool_tip_vm.IsToolTipVisible);
      tool.SetActive(true);
      Assert.True(tool_tip_vm.IsToolTipVisible);
      tool.SetActive(false);
      Assert.False(tool_tip_vm.IsToolTipVisible);
    }

    [Fact]
    public void GetToolTipInfoJoinsTheToolTipsOfTheProvider ()
    {
      var elements_manager = new ElementsManager();
      elements_manager.Elements.Add(new Element("Body", new Point(10, 10)));
      var coordinate_system_services = new CoordinateSystemServices();
      var highlight_tool = new HighlightTool(elements_manager, coordinate_system_services);
      var dose_services = new DoseServices { IsDoseToDisplay = true, Units = DoseUnits.Gy };
      var live_dose_tool = new LiveDoseTool(new Isoline(), coordinate_system_services, dose_services, new UnitsConverter(), "{0:0.0} {1}");
      var container = new ToolTipInformationContainer();
      container.AddTooltipInfo(highlight_tool);
      container.AddTooltipInfo(live_dose_tool);
      var tool = new ToolTipTool(new ToolTip_VM(), container);
      // Neither tool has a tooltip yet, and null texts are left out, giving an empty string.
      Assert.Equal(string.Empty, tool.GetToolTipInfo());

      highlight_tool.MouseEnter();
      highlight_tool.MouseMove(new Point(10, 10));
      // The dose tool updates without MouseEnter; the dose at X 10 is 10 Gy, joined after Body in
      // the order the tools were added.
      live_dose_tool.MouseMove(new Point(10, 10));
      Assert.Equal("Body\n10.0 Gy", tool.GetToolTipInfo());

      highlight_tool.MouseLeave();
      // After leaving, the highlight tool has no tooltip, so only the dose remains.
      Assert.Equal("10.0 Gy", tool.GetToolTipInfo());
    }
  }

  public class WLToolTests
  {
    [Fact]
    public void IsEnabledFollowsTheAdjustmentAndSetActiveShowsTheInfo ()
    {
      var window_center_width = new WindowCenterWidth_VM();
      var tool = new WLTool(window_center_width);
      // The adjustment flag defaults to false, so the tool stays disabled until the flag is set
      // and notified.
      Assert.False(tool.IsEnabled);

      window_center_width.IsWindowCenterWidthAdjustmentEnabled = true;
      window_center_width.RaisePropertyChanged(window_center_width, "IsWindowCenterWidthAdjustmentEnabled");
      Assert.True(tool.IsEnabled);

      tool.SetActive(true);
      Assert.True(window_center_width.IsWindowCenterWidthInfoVisible);
      tool.SetActive(false);
      Assert.False(window_center_width.IsWindowCenterWidthInfoVisible);
    }
  }

  public class ToolTipInformationContainerTests
  {
    [Fact]
    public void ListsWhatItIsGivenLeavingOutNull ()
    {
      var container = new ToolTipInformationContainer();
      var highlight_tool = new HighlightTool(new ElementsManager(), new CoordinateSystemServices());

      container.AddTooltipInfo(highlight_tool);
      // Null is not added, so the list keeps only the tool.
      container.AddTooltipInfo(null);

      Assert.Equal(new[] { highlight_tool }, container.TooltipInfoList.ToArray());
    }
  }
}
