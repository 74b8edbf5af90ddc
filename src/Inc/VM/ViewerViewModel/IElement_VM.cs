/*
 * An item shown in the viewer, described by one text.
 */
namespace VM.ViewerViewModel
{
  public interface IElement_VM
  {
    string Info { get; }
  }
}
