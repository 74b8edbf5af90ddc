/*
 * Bindable state of one tool: the tool, its active and enabled flags, and priority.
 */
using System.ComponentModel;

namespace VM_Tools
{
  public interface ITool_VM : INotifyPropertyChanged
  {
    ITool DataObject { get; }
    bool IsActive { get; }
    bool IsEnabled { get; }
    int ToolPriority { get; }
  }
}
