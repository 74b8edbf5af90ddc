/*
 * Maps a 2D image point into patient coordinates and raises an event when that mapping changes.
 */
using System;
using System.Windows;
using MathNet.Spatial.Euclidean;
using Usuals.EventTools;

namespace VM.ViewerViewModel
{
  public interface ICoordinateSystemServices
  {
    event EventHandler<AddedEventArgs<CoordinateSystem>> CoordinateSystemChanged;
    Point3D TransformImagePointToPatientCS (Point _image_point);
  }
}
