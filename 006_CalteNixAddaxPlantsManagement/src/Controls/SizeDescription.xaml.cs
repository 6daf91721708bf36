/*
 * A WPF user control that labels a plant's height and width on an image with arrows. PlantHeight
 * and PlantWidth are dependency properties whose callbacks show the arrow and the number when the
 * value is positive and hide them otherwise. ViewType picks the image; only SizeFinal loads one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CalteNix.Addax.Tools;

namespace CalteNix.Addax.PlantsManagement.Controls
{
    /// <summary>
    /// Interaction logic for SizeDescription.xaml
    /// </summary>
    public partial class SizeDescription : UserControl
    {
        public enum SizeDescriptionType
        {
            Size10Y,
            SizeFinal
        }
        private SizeDescriptionType viewType;
        public SizeDescriptionType ViewType 
        { 
            get { return this.viewType; }
            set
            {
                this.viewType = value;
                switch (this.viewType)
                {
                    // Loads nothing, so switching back from SizeFinal keeps the sizebase2 image.
                    case SizeDescriptionType.Size10Y: break;
                    case SizeDescriptionType.SizeFinal:
                        {
                            this.mainImage.Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/sizebase2.png"));
                            break;
                        }
                } 
            } 
        }

        public SizeDescription()
        {
            // Written to the field before InitializeComponent, so the setter, which would touch
            // mainImage, does not run here.
            this.viewType = SizeDescriptionType.Size10Y;
            InitializeComponent();
            // Both properties default to 0, so their callbacks run only once a different value is
            // assigned; until then the texts read "0" and the arrows are left as they are.
            this.heightTextBlock.Text = "0";
            this.widthTextBlock.Text = "0";
        }

        public static DependencyProperty PlantHeightProperty =
       DependencyProperty.Register("PlantHeight", typeof(double), typeof(SizeDescription),
        new FrameworkPropertyMetadata((double)0, new PropertyChangedCallback(UpdateHight)));

        public double PlantHeight 
        {
            get { return (double)GetValue(PlantHeightProperty); }
            set { SetValue(PlantHeightProperty, value); } 
        }

        private static void UpdateHight(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Hidden keeps the layout space, and the old text is not cleared. For example, 1.8
            // shows "1.8", while 0 or -1 hides the arrow and the text.
            if ((double)e.NewValue > 0)
            {
                (obj as SizeDescription).heightArrow.Visibility = Visibility.Visible;
                (obj as SizeDescription).heightTextBlock.Visibility = Visibility.Visible;
                (obj as SizeDescription).heightTextBlock.Text = ((double)e.NewValue).ToString();
            }
            else
            {
                (obj as SizeDescription).heightArrow.Visibility = Visibility.Hidden;
                (obj as SizeDescription).heightTextBlock.Visibility = Visibility.Hidden;
            }
        }

        public static DependencyProperty PlantWidthProperty =
        DependencyProperty.Register("PlantWidth", typeof(double), typeof(SizeDescription),
            new FrameworkPropertyMetadata((double)0, new PropertyChangedCallback(UpdateWidth)));

        public double PlantWidth 
        {
            get { return (double)GetValue(PlantWidthProperty); }
            set { SetValue(PlantWidthProperty, value); }
        }

        private static void UpdateWidth(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Same rule as for height: a positive value shows the arrow and the number, and
            // anything else hides them without clearing the text.
            if ((double)e.NewValue > 0)
            {
                (obj as SizeDescription).widthArrow.Visibility = Visibility.Visible;
                (obj as SizeDescription).widthTextBlock.Visibility = Visibility.Visible;
                (obj as SizeDescription).widthTextBlock.Text = ((double)e.NewValue).ToString();
            }
            else
            {
                (obj as SizeDescription).widthArrow.Visibility = Visibility.Hidden;
                (obj as SizeDescription).widthTextBlock.Visibility = Visibility.Hidden;
            }
        }
    }
}
