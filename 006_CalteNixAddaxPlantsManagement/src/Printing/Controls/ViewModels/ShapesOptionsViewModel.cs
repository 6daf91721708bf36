/*
 * View model that edits a Shape in place: SelectedColor and SelectedThickness read and write the
 * shape's Stroke and StrokeThickness directly, keeping no copy. Setting ContentShape also raises
 * notifications for both, so bindings re-read them from the new shape.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels
{
  public class ShapesOptionsViewModel: NotifyObjectBase
  {
    private Shape contentShape;

    public const string SelectedColorProperty = "SelectedColor";
    public const string SelectedThicknessProperty = "SelectedThickness";
    public const string ContentShapeProperty = "ContentShape";

    /// <summary>
    /// The shape must be non-null before SelectedColor or SelectedThickness is read or set, since
    /// both dereference it.
    /// </summary>
    public ShapesOptionsViewModel(Shape content)
    {
      ContentShape = content;
    }

    public Shape ContentShape
    {
      get { return contentShape; }
      set
      {
        contentShape = value;

        RaisePropertyChanged(ContentShapeProperty);
        RaisePropertyChanged(SelectedColorProperty);
        RaisePropertyChanged(SelectedThicknessProperty);
      }
    }

    public Brush SelectedColor
    {
      get { return ContentShape.Stroke; }
      set
      {
        ContentShape.Stroke = value;
        RaisePropertyChanged(SelectedColorProperty);
      }
    }

    public double SelectedThickness
    {
      get { return ContentShape.StrokeThickness; }
      set
      {
        ContentShape.StrokeThickness = value;
        RaisePropertyChanged(SelectedThicknessProperty);
      }
    }

    public List<double> ThicknessSizes
    {
      // A fresh list of thickness choices 1 to 10 on each read.
      get { return new List<double> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }; }
    }
  }
}
