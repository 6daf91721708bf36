/*
 * Shows a plant's main and second leaf colors as text in the current application culture.
 * Assigning the ContentPlant dependency property runs a change callback, which refills both text
 * blocks from the new plant.
 */
#region

using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Enumerations;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;

#endregion

namespace CalteNix.Addax.PlantsManagement.Controls
{
    /// <summary>
    /// Interaction logic for LeafColor.xaml
    /// </summary>
    public partial class LeafColor : UserControl
    {
        /// <summary>
        /// UpdateContent is registered as the change callback, so only a changed value triggers a
        /// refresh; the unset default does not.
        /// </summary>
        public static DependencyProperty ContentPlantProperty = DependencyProperty.Register(
            "ContentPlant",
            typeof (Plant),
            typeof (LeafColor),
            new FrameworkPropertyMetadata(UpdateContent));


        public LeafColor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes each color's display string, localized with ApplicationContext.CurrentCulture,
        /// into its text block.
        /// </summary>
        internal void GetPictureLeaf(Plant plant)
        {            
            mainColor.Text = EnumHelper.GetEnumDisplayString(plant.LeafMainColor, ApplicationContext.CurrentCulture);
            secondColor.Text = EnumHelper.GetEnumDisplayString(plant.LeafSecondColor, ApplicationContext.CurrentCulture);  
          
            // The display string is set first and then blanked for NoColor, so text from the
            // previously assigned plant is always overwritten.
            if (plant.LeafMainColor == PlantColors.NoColor) 
                mainColor.Text = "";

            if (plant.LeafSecondColor == PlantColors.NoColor)
                secondColor.Text = "";
        }

        /// <summary>
        /// WPF passes the owning control as obj; the callback reads the value just stored through
        /// the wrapper property.
        /// </summary>
        private static void UpdateContent(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((LeafColor) obj).GetPictureLeaf(((LeafColor) obj).ContentPlant);
        }

        #region Property

        /// <summary>
        /// XAML bindings set the dependency property directly, so only SetValue paths reach
        /// UpdateContent.
        /// </summary>
        public Plant ContentPlant
        {
            get { return (Plant) GetValue(ContentPlantProperty); }
            set { SetValue(ContentPlantProperty, value); }
        }

        #endregion
    }
}
