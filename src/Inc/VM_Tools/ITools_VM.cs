/*
 * Bindable collection of tool view models, filled from tools paired with a manager and cleared as
 * a whole.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VM_Tools
{
  public interface ITools_VM
  {
    ReadOnlyObservableCollection<ITool_VM> Tool_VMList { get; }
    void AddTools (IEnumerable<ITool> _tools, IToolsManager _tools_manager);
    void ClearTools ();
  }
}
