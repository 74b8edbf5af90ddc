/*
 * Event arguments carrying one value of any type, fixed at construction.
 */
using System;

namespace Usuals.EventTools
{
  public class AddedEventArgs<T> : EventArgs
  {
    public AddedEventArgs (T _value)
    {
      Value = _value;
    }

    public T Value { get; }
  }
}
