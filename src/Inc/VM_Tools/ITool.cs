/*
 * Contract for viewer tools: the tools manager forwards mouse events in view coordinates and
 * switches the tool with SetActive, while IsEnabled reports availability.
 */
using System.ComponentModel;
using System.Windows;

namespace VM_Tools
{
  public interface ITool : INotifyPropertyChanged
  {
    bool IsEnabled { get; }
    void MouseEnter ();
    void MouseLeave ();
    void MouseWheel (int _delta);
    void MouseMove (Point _mouse_position);
    void MouseUp (Point _mouse_position);
    void MouseDown (Point _mouse_position);
    void SetActive (bool _is_active);
  }
}
