/*
 * Wraps a tool for binding. It mirrors the tool's IsEnabled through the tool's PropertyChanged,
 * and its IsActive by asking the tools manager after every ActiveToolsChanged event. Both values
 * are set in the constructor, so the state is correct before any event arrives.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Usuals.EventTools;

namespace VM_Tools
{
  public class Tool_VM : ITool_VM, INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    public Tool_VM (ITool _data_object, IToolsManager _tools_manager, int _tool_priority = 0)
    {
      DataObject = _data_object;
      DataObject.PropertyChanged += DataObject_PropertyChanged;
      ToolsManager = _tools_manager;
      // The event arguments are not inspected, so every change to any tool makes each wrapper
      // query again.
      ToolsManager.ActiveToolsChanged += ToolsManager_ActiveToolsChanged;

      ToolPriority = _tool_priority;
      // Copied once here; later changes arrive through DataObject_PropertyChanged.
      IsEnabled = DataObject.IsEnabled;

      Update();
    }

    public ITool DataObject { get; }

    public bool IsActive
    {
      get { return mIsActive; }
      set
      {
        if (value != mIsActive)
        {
          mIsActive = value;
          NotifyPropertyChanged();
        }
      }
    }

    public bool IsEnabled
    {
      get { return mIsEnabled; }
      set
      {
        if (value != mIsEnabled)
        {
          mIsEnabled = value;
          NotifyPropertyChanged();
        }
      }
    }

    public int ToolPriority { get; }

    private IToolsManager ToolsManager { get; }

    private void NotifyPropertyChanged ([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    private void DataObject_PropertyChanged (object _sender, PropertyChangedEventArgs _e)
    {
      // Ignores notifications from any object other than the wrapped tool.
      if (_sender != DataObject)
        return;

      switch (_e.PropertyName)
      {
        case nameof(ITool.IsEnabled):
          IsEnabled = DataObject.IsEnabled;
          break;
      }
    }

    private void ToolsManager_ActiveToolsChanged (object sender, AddedEventArgs<ITool> e)
    {
      Update();
    }

    private void Update ()
    {
      // IsToolActive scans all active tools on each call.
      IsActive = ToolsManager.IsToolActive(DataObject);
    }

    private bool mIsActive;
    private bool mIsEnabled;
  }
}
