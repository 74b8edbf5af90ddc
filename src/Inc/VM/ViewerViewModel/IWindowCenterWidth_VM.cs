/*
 * Gives the image's window center and width, whether they can be adjusted, and whether their info
 * is shown, with change notification.
 */
using System.ComponentModel;

namespace VM.ViewerViewModel
{
  public interface IWindowCenterWidth_VM : INotifyPropertyChanged
  {
    double WindowCenter { get; }
    double WindowWidth { get; }
    bool IsWindowCenterWidthAdjustmentEnabled { get; }
    bool IsWindowCenterWidthInfoVisible { get; set; }
    void SetWindowCenterAndWidth (double _window_center, double _window_width);
  }
}
