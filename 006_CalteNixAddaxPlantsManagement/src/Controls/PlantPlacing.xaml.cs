/*
 * A WPF user control that shows how a plant is spaced, in one of two modes. Area mode shows a
 * plant count per area. Distance mode shows a distance range, with the upper value in amountBlock
 * and the lower one in amountTopBlock. Setting Distance or Area to true swaps the image, sets the
 * top block's visibility and clears the other flag. Three dependency properties each copy their
 * new value into a private field in their callback and refresh the text blocks. DistanceTill and
 * NumOnSqr write amountBlock only in their own mode, so the mode should be set before the values
 * are.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CalteNix.Addax.Tools;

namespace CalteNix.Addax.PlantsManagement.Controls
{
    /// <summary>
    /// Interaction logic for PlantPlacing.xaml
    /// </summary>
    public partial class PlantPlacing : UserControl
    {
        public PlantPlacing()
        {
            InitializeComponent();
            // Loads the same image as the Area setter, to match area = true below; the fields are
            // set directly, so the top block's visibility is not changed here.
            this.mainImage.Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/sztnam2.png"));
            this.distance = false;
            this.area = true;
            this.amountBlock.Text = "";
            this.amountTopBlock.Text = "";
        }
        private bool distance;
        /// <summary>
        /// Turning distance mode on shows the top block but does not rewrite either text; the texts
        /// change only on the next property callback. Setting false only clears the field.
        /// </summary>
        public bool Distance 
        {
            get { return this.distance; }
            set
            {
                this.distance = value;
                if (this.distance)
                {
                    this.mainImage.Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/distance.png"));
                    this.amountTopBlock.Visibility = Visibility.Visible;
                    this.area = false;
                }
             }
        }
        private bool area = true;
        /// <summary>
        /// Collapses the top block, because area mode shows a single count in amountBlock.
        /// </summary>
        public bool Area
        {
            get { return this.area; }
            set
            {
                this.area = value;
                if (this.area)
                {
                    this.mainImage.Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/sztnam2.png"));
                    this.amountTopBlock.Visibility = Visibility.Collapsed;
                    this.distance = false;
                }
            }
        }

        /// <summary>
        /// The default is 0 and WPF calls the callback only when the value changes, so assigning 0
        /// to a new control does not run UpdateDistanceTill.
        /// </summary>
        public static DependencyProperty DistanceTillProperty =
       DependencyProperty.Register("DistanceTill", typeof(double), typeof(PlantPlacing),
       new FrameworkPropertyMetadata((double)0, new PropertyChangedCallback(UpdateDistanceTill)));
             
        private double distanceTill;
        public double DistanceTill 
        { 
            get { return (double)GetValue(DistanceTillProperty); }
            set { SetValue(DistanceTillProperty, value); }
        }

        /// <summary>
        /// In area mode the value is cached but amountBlock is left alone, because it holds the
        /// count there. In distance mode, 2.5 gives the text "2.5" and a visible block, while 0
        /// collapses it.
        /// </summary>
        private static void UpdateDistanceTill(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as PlantPlacing).distanceTill = (double)e.NewValue;
            if ((obj as PlantPlacing).distance)
            {
                (obj as PlantPlacing).amountBlock.Text = (obj as PlantPlacing).distanceTill.ToString();
                (obj as PlantPlacing).amountBlock.Visibility = (obj as PlantPlacing).distanceTill > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
                
        }

        public static DependencyProperty DistanceFromProperty =
       DependencyProperty.Register("DistanceFrom", typeof(double), typeof(PlantPlacing),
       new FrameworkPropertyMetadata((double)0, new PropertyChangedCallback(UpdateDistanceFrom)));

        private double distanceFrom;
        public double DistanceFrom 
        {
            get { return (double)GetValue(DistanceFromProperty); }
            set { SetValue(DistanceFromProperty, value); }         
        }
        /// <summary>
        /// Runs in either mode, so a positive DistanceFrom makes the top block visible even while
        /// Area has it collapsed.
        /// </summary>
        private static void UpdateDistanceFrom(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as PlantPlacing).distanceFrom = (double)e.NewValue;
            (obj as PlantPlacing).amountTopBlock.Text = (obj as PlantPlacing).distanceFrom.ToString();
            (obj as PlantPlacing).amountTopBlock.Visibility = (obj as PlantPlacing).distanceFrom > 0  ? Visibility.Visible : Visibility.Collapsed;

        }

        /// <summary>
        /// Also defaults to 0, so the count text stays empty until a nonzero count is assigned.
        /// </summary>
        public static DependencyProperty NumOnSqrProperty =
       DependencyProperty.Register("NumOnSqr", typeof(int), typeof(PlantPlacing),
       new FrameworkPropertyMetadata((int)0, new PropertyChangedCallback(UpdateNumOnSqr)));

        private int numberOnArea;
        public int NumOnSqr 
        { 
            get 
            {
                return (int)GetValue(NumOnSqrProperty); 
            }
            set { SetValue(NumOnSqrProperty, value); }
        }
        /// <summary>
        /// Besides the count text, this also refreshes distanceFrom and amountTopBlock from DistanceFrom,
        /// without changing the top block's visibility.
        /// </summary>
        private static void UpdateNumOnSqr(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as PlantPlacing).numberOnArea = (int)e.NewValue;
            // Only the text is written, not the visibility, so if an earlier zero DistanceTill
            // collapsed amountBlock, the count stays hidden.
            if ((obj as PlantPlacing).area)
            {
                (obj as PlantPlacing).amountBlock.Text = (obj as PlantPlacing).numberOnArea.ToString();
            }

            (obj as PlantPlacing).distanceFrom = (obj as PlantPlacing).DistanceFrom;
            (obj as PlantPlacing).amountTopBlock.Text = (obj as PlantPlacing).distanceFrom.ToString();
        }
    }
}
