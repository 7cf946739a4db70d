using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Windows10Privacy.Controls
{
    /// <summary>
    /// The percentage of the recommended features that are set, as a ring around its number.
    /// </summary>
    public partial class CircleControl : UserControl
    {
        public CircleControl()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// An arc from the top, clockwise, over Percentage of the circle.
    /// </summary>
    public class ArcProgress : Shape
    {
        public static readonly DependencyProperty PercentageProperty = DependencyProperty.Register(
            nameof(Percentage), typeof(double), typeof(ArcProgress),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double Percentage
        {
            get { return (double)GetValue(PercentageProperty); }
            set { SetValue(PercentageProperty, value); }
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                double radius = (Math.Min(ActualWidth, ActualHeight) - StrokeThickness) / 2;
                if (radius <= 0 || double.IsNaN(Percentage))
                    return Geometry.Empty;
                // A closed circle has no arc end, so 100 % stops just short of it.
                double angle = Math.Min(Math.Max(Percentage, 0), 99.99) * 2 * Math.PI / 100;
                var center = new Point(ActualWidth / 2, ActualHeight / 2);
                var figure = new PathFigure { StartPoint = new Point(center.X, center.Y - radius) };
                figure.Segments.Add(new ArcSegment(
                    new Point(center.X + radius * Math.Sin(angle), center.Y - radius * Math.Cos(angle)),
                    new Size(radius, radius), 0, angle > Math.PI, SweepDirection.Clockwise, true));
                return new PathGeometry(new[] { figure });
            }
        }
    }
}
