/*
 * Manages which tools are active and at what priority, and receives WPF mouse events from the view
 * to forward to those tools. ActiveToolsChanged reports each switch of a tool. Permanent tools are
 * set as a group, and other tools are set one at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Usuals.EventTools;

namespace VM_Tools
{
  public interface IToolsManager
  {
    event EventHandler<AddedEventArgs<ITool>> ActiveToolsChanged;
    bool IsToolActive (ITool _tool);
    void MouseEnter (object _sender, MouseEventArgs _e);
    void MouseLeave (object _sender, MouseEventArgs _e);
    void MouseLeftButtonDown (object _sender, MouseButtonEventArgs _e);
    void MouseMove (object _sender, MouseEventArgs _e);
    void MouseRightButtonDown (object _sender, MouseButtonEventArgs _e);
    void MouseUp (object _sender, MouseButtonEventArgs _e);
    void MouseWheel (object _sender, MouseWheelEventArgs _e);
    void SetPermanentTools (IEnumerable<Tuple<int, ITool>> _permanent_tools);
    void SetTool (ITool _tool, int _tool_priority);
    void ClearAllTools ();
  }
}
