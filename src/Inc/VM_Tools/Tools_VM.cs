/*
 * Holds tool view models in an observable collection and exposes a read-only wrapper for binding.
 * AddTools wraps each tool with the given manager at the default priority.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VM_Tools
{
  public class Tools_VM : ITools_VM
  {
    public ReadOnlyObservableCollection<ITool_VM> Tool_VMList
    {
      get
      {
        // The wrapper is created on first read and reused; because it wraps the same collection,
        // it shows later additions and clears.
        if (mROTools_VM == null && mTools_VM != null)
        {
          mROTools_VM = new ReadOnlyObservableCollection<ITool_VM>(mTools_VM);
        }
        return mROTools_VM;
      }
    }

    public void AddTools (IEnumerable<ITool> _tools, IToolsManager _tools_manager)
    {
      foreach (ITool tool in _tools)
      {
        // Each Tool_VM subscribes to its tool and to the manager in its constructor.
        ITool_VM tool_vm = new Tool_VM(tool, _tools_manager);
        mTools_VM.Add(tool_vm);
      }
    }

    public void ClearTools ()
    {
      // Only removes the view models from the collection.
      mTools_VM.Clear();
    }

    private ObservableCollection<ITool_VM> mTools_VM = new ObservableCollection<ITool_VM>();
    private ReadOnlyObservableCollection<ITool_VM> mROTools_VM;
  }
}
