/*
 * Keeps active tools in a multi-value dictionary keyed by priority and forwards mouse events to
 * them in ascending priority order. SetTool toggles a tool. When it turns on a non-permanent tool,
 * it first removes the lowest-priority active non-permanent one, so one such tool sits beside the
 * permanent ones. Before each mouse event, KeyboardModifierAction checks the modifier keys:
 * holding any modifier removes that non-permanent tool and remembers it, and releasing all
 * modifiers restores it. Every SetTool call raises ActiveToolsChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Usuals;
using Usuals.EventTools;

namespace VM_Tools
{
  public class ToolsManager : IToolsManager
  {
    public event EventHandler<AddedEventArgs<ITool>> ActiveToolsChanged;
    public void ClearAllTools ()
    {
      // The ToList snapshot is needed because RemoveTool changes ActiveTools, which the lazy
      // sorted sequence is still reading.
      RemoveTools(GetSortedTools().ToList());
    }

    public bool IsToolActive (ITool _tool)
    {
      return GetSortedTools().Contains(_tool);
    }

    public void MouseEnter (object _sender, MouseEventArgs _e)
    {
      // The modifier check runs first, so a tool switched off or restored by it already misses or
      // receives this very event.
      KeyboardModifierAction();

      foreach (ITool tool in GetSortedTools())
      {
        tool.MouseEnter();
      }
    }
    public void MouseLeave (object _sender, MouseEventArgs _e)
    {
      KeyboardModifierAction();

      foreach (ITool tool in GetSortedTools())
      {
        tool.MouseLeave();
      }
    }
    public void MouseLeftButtonDown (object _sender, MouseButtonEventArgs _e)
    {
      KeyboardModifierAction();

      if (!(_sender is IInputElement element))
      {
        return;
      }

      // Capture keeps move and button-up events coming to this element while dragging outside it,
      // which drag tools such as WLTool rely on.
      element.CaptureMouse();

      Point mouse_position = _e.MouseDevice.GetPosition(element);

      foreach (ITool tool in GetSortedTools())
      {
        tool.MouseDown(mouse_position);
      }
    }
    public void MouseMove (object _sender, MouseEventArgs _e)
    {
      KeyboardModifierAction();

      if (!(_sender is IInputElement element))
      {
        return;
      }

      Point mouse_position = _e.MouseDevice.GetPosition(element);

      foreach (ITool tool in GetSortedTools())
      {
        tool.MouseMove(mouse_position);
      }
    }
    /// <summary>
    /// Only the modifier check runs; the right button is not forwarded to tools.
    /// </summary>
    public void MouseRightButtonDown (object _sender, MouseButtonEventArgs _e)
    {
      KeyboardModifierAction();
    }
    public void MouseUp (object _sender, MouseButtonEventArgs _e)
    {
      KeyboardModifierAction();

      IInputElement element = _sender as IInputElement;
      if (element == null)
      {
        return;
      }

      // Releases the capture taken on left button down.
      if (element.IsMouseCaptured)
      {
        element.ReleaseMouseCapture();
      }

      Point mouse_position = _e.MouseDevice.GetPosition(element);

      foreach (ITool tool in GetSortedTools())
      {
        tool.MouseUp(mouse_position);
      }
    }
    public void MouseWheel (object _sender, MouseWheelEventArgs _e)
    {
      KeyboardModifierAction();

      foreach (ITool tool in GetSortedTools())
      {
        tool.MouseWheel(_e.Delta);
      }
    }

    public void SetPermanentTools (IEnumerable<Tuple<int, ITool>> _permanent_tools)
    {
      // Old permanent tools are removed first. PermanentTools is assigned before SetTools, so
      // SetTool treats the new tools as permanent and does not evict the current non-permanent
      // tool for them.
      RemoveTools(GetPermanentTools());

      PermanentTools = _permanent_tools.ToList();
      SetTools(PermanentTools);
    }

    public void SetTool (ITool _tool, int _tool_priority)
    {
      if (_tool == null)
      {
        return;
      }

      // Acts as a toggle: a tool that is already active is removed whatever priority is passed, so
      // calling twice turns it off.
      if (!RemoveTool(_tool))
      {
        var permanent_tools = GetPermanentTools();
        if (!permanent_tools.Contains(_tool))
        {
          // Example: with a permanent tool at 0 and tool A active at 5, SetTool(B, 3) removes A
          // and then adds B at 3.
          var active_tools_tuple = GetNonPermanentActiveTool(permanent_tools);
          RemoveTool(active_tools_tuple?.Item2);
        }

        ActiveTools.Add(_tool_priority, _tool);
        _tool.SetActive(true);
      }

      // Raised whether the call turned the tool on or off.
      ActiveToolsChanged?.Invoke(this, new AddedEventArgs<ITool>(_tool));
    }

    private MultiValueDictionary<int, ITool> ActiveTools
    {
      get { return mActiveTools; }
      set
      {
        if (value != mActiveTools)
        {
          mActiveTools = value;
        }
      }
    }

    /// <summary>
    /// The non-permanent tool removed while a modifier is held, with its priority; null if none was
    /// active then.
    /// </summary>
    private Tuple<int, ITool> TemporarilySwitchedOffTool { get; set; }

    /// <summary>
    /// Set from the first event with a modifier held until the first event without one. It
    /// separates "nothing was switched off" from "no switch-off is pending".
    /// </summary>
    private bool IsTemporarilySwitchedOffTool { get; set; }

    private IList<Tuple<int, ITool>> PermanentTools
    {
      get { return mPermanentTools; }
      set
      {
        if (value != mPermanentTools)
        {
          mPermanentTools = value;
        }
      }
    }

    private IEnumerable<ITool> GetPermanentTools ()
    {
      return PermanentTools.Select(permanent_tool => permanent_tool.Item2);
    }

    private IEnumerable<ITool> GetSortedTools ()
    {
      return GetSortedToolTuples().Select(tuple => tuple.Item2);
    }

    private IEnumerable<Tuple<int, ITool>> GetSortedToolTuples ()
    {
      // OrderBy sorts priority keys ascending and evaluation is lazy, so each call reflects the
      // current content.
      foreach (var same_priority_tools in ActiveTools.OrderBy(i => i.Key))
      {
        foreach (ITool tool in same_priority_tools.Value)
        {
          yield return new Tuple<int, ITool>(same_priority_tools.Key, tool);
        }
      }
    }

    private bool RemoveTool (ITool _tool)
    {
      if (_tool == null)
      {
        return false;
      }

      // TryGetKey finds the priority the tool was stored under, which Remove needs.
      if (ActiveTools.TryGetKey(_tool, out int priority))
      {
        ActiveTools.Remove(priority, _tool);
        _tool.SetActive(false);
        return true;
      }

      return false;
    }

    private void RemoveTools (IEnumerable<ITool> _tools)
    {
      foreach (ITool tool in _tools)
      {
        RemoveTool(tool);
      }
    }

    private void SetTools (IEnumerable<Tuple<int, ITool>> _tools)
    {
      foreach (var tool_tuple in _tools)
      {
        SetTool(tool_tuple.Item2, tool_tuple.Item1);
      }
    }


    private void SetTemporarilySwitchedOffTool ()
    {
      if (IsTemporarilySwitchedOffTool)
      {
        if (TemporarilySwitchedOffTool != null)
        {
          // Restored through SetTool at its old priority, which also evicts any non-permanent tool
          // set in the meantime.
          SetTool(TemporarilySwitchedOffTool.Item2, TemporarilySwitchedOffTool.Item1);
        }

        TemporarilySwitchedOffTool = null;
        IsTemporarilySwitchedOffTool = false;
      }
      else
      {
        var permanent_tools = GetPermanentTools();
        // Picks the lowest-priority non-permanent tool, the same one SetTool would evict.
        var active_tools_tuple = GetNonPermanentActiveTool(permanent_tools);
        if (active_tools_tuple != null)
        {
          RemoveTool(active_tools_tuple.Item2);
        }

        TemporarilySwitchedOffTool = active_tools_tuple;
        IsTemporarilySwitchedOffTool = true;
      }
    }

    private Tuple<int, ITool> GetNonPermanentActiveTool (IEnumerable<ITool> _permanent_tools)
    {
      return GetSortedToolTuples().Where(tool_tuple => _permanent_tools.Contains(tool_tuple.Item2) == false).FirstOrDefault();
    }

    private void KeyboardModifierAction ()
    {
      // Any modifier key counts, for example Shift or Ctrl alone.
      if(Keyboard.Modifiers != ModifierKeys.None)
      {
        if(!IsTemporarilySwitchedOffTool)
        {
          SetTemporarilySwitchedOffTool();
        }
      }
      else
      {
        if(IsTemporarilySwitchedOffTool)
        {
          SetTemporarilySwitchedOffTool();
        }
      }
    }

    private IList<Tuple<int, ITool>> mPermanentTools = new List<Tuple<int, ITool>>();
    private MultiValueDictionary<int, ITool> mActiveTools = new MultiValueDictionary<int, ITool>();
  }
}
