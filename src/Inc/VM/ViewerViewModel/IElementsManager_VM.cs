/*
 * Finds the elements at an image position within a tolerance and highlights a given set.
 */
using System.Collections.Generic;
using System.Windows;

namespace VM.ViewerViewModel
{
  public interface IElementsManager_VM
  {
    IEnumerable<IElement_VM> GetElementsAtPosition (Point _position, double _tolerance);
    void HighlightElements (IEnumerable<IElement_VM> _elements);
  }
}
