/*
 * A WPF user control that shows either the flowering or the fruiting details of a Plant: an icon,
 * a color name and a text of time intervals. Setting Flowers or Fruits to true swaps the icon and
 * clears the other flag. When ContentPlant changes, UpdateContent reads the flowers flag to choose
 * GetPictureFlower or GetPictureFruit, so the mode has to be chosen before the plant is assigned.
 * Both methods write into the same two text blocks, flowerColor and flowerTime.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Enumerations;
using CalteNix.Addax.Users;
using CalteNix.Addax.Tools;

namespace CalteNix.Addax.PlantsManagement.Controls
{
    /// <summary>
    /// Interaction logic for PlantFlowersFruits.xaml
    /// </summary>
    public partial class PlantFlowersFruits : UserControl
    {
        public PlantFlowersFruits()
        {
            InitializeComponent();
            // The fields are written directly, so the constructor loads no icon; flower mode is
            // simply the default branch for UpdateContent.
            flowers = true;
            fruits = false;
        }

        /// <summary>
        /// No default value is given, so ContentPlant starts as null and UpdateContent runs only
        /// when a different plant is assigned.
        /// </summary>
        public static DependencyProperty ContentPlantProperty =
       DependencyProperty.Register("ContentPlant", typeof(Plant), typeof(PlantFlowersFruits),
       new FrameworkPropertyMetadata(new PropertyChangedCallback(UpdateContent)));

        private bool fruits;
        /// <summary>
        /// Setting false only clears the field and leaves the icon as it is, so both flags can end
        /// up false, which UpdateContent treats as fruit mode.
        /// </summary>
        public bool Fruits 
        {
            get { return this.fruits; }
            set
            {
                this.fruits = value;
                if (this.fruits)
                {
                    this.mainImage.Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/fruits.png"));
                    this.flowers = false;
                }
            }
        }

        private bool flowers;
        public bool Flowers
        {
            get { return this.flowers; }
            set
            {
                this.flowers = value;
                if (this.flowers)
                {
                    this.mainImage.Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/flowers.png"));
                    this.fruits = false;
                }
            }
        }

        /// <summary>
        /// Reads the plant's members without a null check, so the plant passed in is expected to be
        /// non-null.
        /// </summary>
        internal void GetPictureFlower(Plant plant)
        {
            if (plant.FlowerColor == PlantColors.NoColor)
            {
                // With no color, content is shown only when flowering times exist; otherwise the
                // method returns and the text blocks keep the previous plant's values.
                if (plant.FlowerTimeList.Count > 0)
                {
                    this.Flowers = true;
                    this.flowerColor.Text = "";
                    this.flowerTime.Text = AdditionalTools.CreateIntervals(plant.FlowerTimeList);
                }
                else
                    return;
            }
            else
            {
                this.flowerColor.Text = plant.FlowerColor.GetEnumDisplayString(ApplicationContext.CurrentCulture);
                this.flowerTime.Text = AdditionalTools.CreateIntervals(plant.FlowerTimeList);
            }
        }

        /// <summary>
        /// Writes fruit data into the same flowerColor and flowerTime blocks used for flowers; both
        /// filled branches set Fruits, which swaps the icon and clears flowers.
        /// </summary>
        internal void GetPictureFruit(Plant plant)
        {
            if (plant.FruitColor == PlantColors.NoColor)
            {
                if (plant.FruitTimeList.Count > 0)
                {
                    this.Fruits = true;
                    this.flowerColor.Text = "";
                    this.flowerTime.Text = AdditionalTools.CreateIntervals(plant.FruitTimeList);
                }
                else
                    return;
            }
            else
            {
                this.Fruits = true;
                this.flowerColor.Text = plant.FruitColor.GetEnumDisplayString(ApplicationContext.CurrentCulture);
                this.flowerTime.Text = AdditionalTools.CreateIntervals(plant.FruitTimeList);
            }
        }

        /// <summary>
        /// Branches on the private field, not the property, and passes ContentPlant on as it is, so
        /// a null plant reaches the Get methods unchanged.
        /// </summary>
        private static void UpdateContent(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if ((obj as PlantFlowersFruits).flowers)
            {
                (obj as PlantFlowersFruits).GetPictureFlower((obj as PlantFlowersFruits).ContentPlant);
            }
            else
            {
                (obj as PlantFlowersFruits).GetPictureFruit((obj as PlantFlowersFruits).ContentPlant);
            }

        }

        /// <summary>
        /// CLR wrapper only; WPF bindings go through ContentPlantProperty directly, so logic
        /// belongs in UpdateContent and not in this setter.
        /// </summary>
        public Plant ContentPlant
        {
            get { return (Plant)GetValue(ContentPlantProperty); }
            set { SetValue(ContentPlantProperty, value); }
        }
    }
}
