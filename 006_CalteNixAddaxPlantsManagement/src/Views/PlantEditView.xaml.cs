/*
 * A window that adds a new plant, edits an existing one, or imports plants one after another from
 * a tab-separated text file. SetPlantForEdit switches the window to edit mode and copies a Plant
 * into the text boxes, radio buttons and checkboxes; without that call the window adds a new
 * plant. Save first runs CheckDataCorrectness, which parses the numeric boxes into fields and
 * checks the names and code against the services. It then reads the radio groups through the Set*
 * helpers, asks for confirmation, stores the plant, publishes update notifications and closes the
 * window. The plantSaved flag ties saving to code generation and to the photo manager, which in
 * add mode opens only after a successful save.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.PlantsManagement.Database;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Services;
using CalteNix.Addax.Service;
using CalteNix.Addax.PlantsManagement.Enumerations;
using CalteNix.Addax.PlantsManagement.Plants;
using CalteNix.Addax.PlantsManagement.Views.ViewModels;
using log4net;

namespace CalteNix.Addax.PlantsManagement.Views
{
    /// <summary>
    /// Interaction logic for PlantEditView.xaml
    /// </summary>
    public partial class PlantEditView
    {
        /// <summary>
        /// The logger is used once, in the first validation catch, to record the exception that
        /// made parsing or a lookup fail.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(PlantEditView));

        /// <summary>
        /// Save sets this to true once it stores a plant, and the clear button sets it back to
        /// false. While it is true, leaving the Latin name box no longer regenerates the code, and
        /// PhotosManageButton opens the photo manager without asking to save first.
        /// </summary>
        private bool plantSaved;
        /// <summary>
        /// These parsed inputs are shared between CheckDataCorrectness, which fills them, and Save,
        /// which copies them onto the plant. An empty box is stored as -1, and SetPlantForEdit
        /// later shows that as an empty box because it only fills values above zero. Sizes and
        /// distances are rounded to two decimals before they are stored here.
        /// </summary>
        private double hi10Y;
        private double hiFin;
        private double wi10Y;
        private double wiFin;
        private double distFrom;
        private double distTill;
        /// <summary>
        /// Whole number parsed from the plants-per-square-metre box, or -1 when that box is empty.
        /// </summary>
        private int numOnSqr;

        /// <summary>
        /// False until SetPlantForEdit runs, so a window shown without that call adds a new plant.
        /// The flag picks which uniqueness checks CheckDataCorrectness runs, which branch Save
        /// takes, and whether leaving the Latin name box generates a code.
        /// </summary>
        public bool isEditMode = false;

        /// <summary>
        /// The plant being edited. In add mode it stays null until Save stores the new plant and
        /// assigns it here; PhotosManageButton then hands it to the photo manager.
        /// </summary>
        public Plant CurrentPlant;
        /// <summary>
        /// Latin name taken from the current line of the import file; the clear button resets it to
        /// null.
        /// </summary>
        private string lastReadFromFile;
        /// <summary>
        /// Path of the chosen import file, kept between clicks so the file dialog appears only
        /// once. It is reset to null when the folder dialog is cancelled, so the next click asks
        /// for both again.
        /// </summary>
        private string plantlistFile;
        /// <summary>
        /// The reader stays open across clicks, so each click of the load button continues from the
        /// next unread line instead of starting again at the top.
        /// </summary>
        private StreamReader plantList;
        /// <summary>
        /// Tab-separated columns of the current import line: 0 is the Latin name, 1 the Polish
        /// name, 2 the description and 3 a marker phrase tested in loadNextPlantButton_Click.
        /// </summary>
        private string[] fields;

        /// <summary>
        /// Month checkboxes kept in month order, so index i-1 stands for month i, and both
        /// SetPlantForEdit and Save depend on that order. For example, month 3 is read from and
        /// written to flowerTime3 at index 2.
        /// </summary>
        private readonly List<CheckBox> flowerTimeL = new List<CheckBox>();
        /// <summary>
        /// Uses the same month-by-index layout as flowerTimeL, for fruiting months.
        /// </summary>
        private readonly List<CheckBox> fruitTimeL = new List<CheckBox>();
        private readonly List<CheckBox> positionL = new List<CheckBox>();
        /// <summary>
        /// Soil checkboxes whose positions map to SoilTypes values 1 to 5. Save stores (SoilTypes)i
        /// for box i, and SetPlantForEdit checks the box at the stored value minus one.
        /// </summary>
        private readonly List<CheckBox> soilL = new List<CheckBox>();
        /// <summary>
        /// Factory called on each photo request, so every call to PhotosManageButton gets a new
        /// PhotoManager window.
        /// </summary>
        private readonly Func<PhotoManager> createPhotoManager;
        private readonly IPlantDao plantDao;
        private readonly IOfferItemService offerItemService;
        /// <summary>
        /// Used to test whether a code or a Latin name already exists, and to store the plant in
        /// both branches of Save.
        /// </summary>
        private readonly IPlantService plantService;
        /// <summary>
        /// Looks up products by name. Their ActiveStatus decides whether an existing Latin name
        /// blocks saving, and in add mode an existing product with the same name lends its Id to
        /// the new plant.
        /// </summary>
        private readonly IProductService productService;

        /// <summary>
        /// Builds the form, gives the view model a reference to this window, registers the button
        /// panel and fills the four checkbox lists. The lists must be filled here because
        /// SetPlantForEdit and Save index into them by position.
        /// </summary>
        public PlantEditView(IPlantDao plantDao, Func<PhotoManager> createPhotoManager, IOfferItemService offerItemService, IPlantService plantService, IProductService productService)
        {
            InitializeComponent();

            this.createPhotoManager = createPhotoManager;
            this.plantDao = plantDao;
            this.offerItemService = offerItemService;
            this.plantService = plantService;
            this.productService = productService;

            DataContext = new PlantEditViewModel { View = this };

            // The shared button style is loaded once from a pack URI resource and reused for all
            // three buttons.
            var style = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            // The key "PlantPanel" must match the region name passed to each
            // RegisterButtonInRegion call below.
            registeredStackPanels.Add("PlantPanel", PlantPanel);
            // Save and AddPictures carry the plant-edit access right; Cancel is registered without
            // one.
            RegisterButtonInRegion("PlantPanel", "SaveCommand", SharedStrings.Save, style, new[] { PlantsAccessRights.GetPlantsEditAccessRight() });            
            RegisterButtonInRegion("PlantPanel", "CancelCommand", SharedStrings.Cancel, style);
            RegisterButtonInRegion("PlantPanel", "AddPicturesCommand", PlantsStrings.AddPictures, style, new[] { PlantsAccessRights.GetPlantsEditAccessRight() });


            // The twelve month boxes are added in number order. Any other order would shift every
            // month read from or written to a plant.
            flowerTimeL.Add(flowerTime1);
            flowerTimeL.Add(flowerTime2);
            flowerTimeL.Add(flowerTime3);
            flowerTimeL.Add(flowerTime4);
            flowerTimeL.Add(flowerTime5);
            flowerTimeL.Add(flowerTime6);
            flowerTimeL.Add(flowerTime7);
            flowerTimeL.Add(flowerTime8);
            flowerTimeL.Add(flowerTime9);
            flowerTimeL.Add(flowerTime10);
            flowerTimeL.Add(flowerTime11);
            flowerTimeL.Add(flowerTime12);

            // Fruit months follow the same 1-to-12 order as flower months.
            fruitTimeL.Add(fruitTimeCheckBox1);
            fruitTimeL.Add(fruitTimeCheckBox2);
            fruitTimeL.Add(fruitTimeCheckBox3);
            fruitTimeL.Add(fruitTimeCheckBox4);
            fruitTimeL.Add(fruitTimeCheckBox5);
            fruitTimeL.Add(fruitTimeCheckBox6);
            fruitTimeL.Add(fruitTimeCheckBox7);
            fruitTimeL.Add(fruitTimeCheckBox8);
            fruitTimeL.Add(fruitTimeCheckBox9);
            fruitTimeL.Add(fruitTimeCheckBox10);
            fruitTimeL.Add(fruitTimeCheckBox11);
            fruitTimeL.Add(fruitTimeCheckBox12);

            // Position order is FullSun, HalfSun, Shaded, matching the order used when saving.
            positionL.Add(positionCheckBox1);
            positionL.Add(positionCheckBox2);
            positionL.Add(positionCheckBox3);

            // The pH soil boxes 1 to 5 stand for SoilTypes 1 to 5 in this order.
            soilL.Add(phSoilCheckBox1);
            soilL.Add(phSoilCheckBox2);
            soilL.Add(phSoilCheckBox3);
            soilL.Add(phSoilCheckBox4);
            soilL.Add(phSoilCheckBox5);

        }

        /// <summary>
        /// Switches the window to edit mode and copies every stored attribute of plant into the
        /// form. It must run before the window is shown and before Save, because it sets isEditMode
        /// and CurrentPlant, which Save and the validation read.
        /// </summary>
        public void SetPlantForEdit(Plant plant)
        {
            isEditMode = true;
            Title = "Edytowanie rośliny";
            CurrentPlant = plant;


            // The assertion runs only in debug builds. In a release build a null plant fails on
            // the next property read with a NullReferenceException.
            System.Diagnostics.Debug.Assert(CurrentPlant != null, "currentPlant != null");


            // ProductName holds the Latin name, and Save writes the Latin name box back to it.
            latinNameBox.Text = CurrentPlant.ProductName;
            polishNameBox.Text = CurrentPlant.PolishName;
            descriptionBox.Text = CurrentPlant.Description;
            codeBox.Text = CurrentPlant.Code;
            // Only values above zero are shown, so the -1 used for an empty box leaves the box
            // empty. The format "0.##" keeps at most two decimals and drops trailing zeros: 1.5
            // becomes "1.5", 2.0 becomes "2" and 1.256 becomes "1.26". The separator comes from
            // the current culture, which is the same culture Double.Parse uses when the value is
            // read back.
            if (CurrentPlant.Height10Y > 0)
                height10Y.Text = (CurrentPlant.Height10Y).ToString("0.##");
            if (CurrentPlant.HeightFinal > 0)
                heightFinal.Text = (CurrentPlant.HeightFinal).ToString("0.##");
            if (CurrentPlant.Width10Y > 0)
                width10Y.Text = (CurrentPlant.Width10Y).ToString("0.##");
            if (CurrentPlant.WidthFinal > 0)
                widthFinal.Text = (CurrentPlant.WidthFinal).ToString("0.##");
            // The count is shown unformatted, and a value of 0 or -1 leaves the box empty.
            if (CurrentPlant.NumberOnSquare > 0)
                plantOnSqr.Text = "" + (CurrentPlant.NumberOnSquare);
            if (CurrentPlant.DistanceBetweenFrom > 0)
                distanceFrom.Text = (CurrentPlant.DistanceBetweenFrom).ToString("0.##");
            if (CurrentPlant.DistanceBetweenTo > 0)
                distanceTo.Text = (CurrentPlant.DistanceBetweenTo).ToString("0.##");

            // The type buttons are not numbered in enum order: ConiferousGrafted uses button 8 and
            // Leafy uses button 2. SetPlantType reads the same pairs back. A type with no branch
            // here, such as the -1 that Save stores when no type was chosen, leaves the group as
            // it is.
            if (CurrentPlant.PlantType == PlantTypes.Coniferus)
            {
                ptRadioButton1.IsChecked = true;
            }
            else if (CurrentPlant.PlantType == PlantTypes.ConiferousGrafted)
            {
                ptRadioButton8.IsChecked = true;
            }
            else if (CurrentPlant.PlantType == PlantTypes.Leafy)
            {
                ptRadioButton2.IsChecked = true;
            }
            else if (CurrentPlant.PlantType == PlantTypes.Grass)
            {
                ptRadioButton3.IsChecked = true;
            }
            else if (CurrentPlant.PlantType == PlantTypes.Perennial)
            {
                ptRadioButton4.IsChecked = true;
            }
            else if (CurrentPlant.PlantType == PlantTypes.Herb)
            {
                ptRadioButton5.IsChecked = true;
            }
            else if (CurrentPlant.PlantType == PlantTypes.Ericaceous)
            {
                ptRadioButton6.IsChecked = true;
            }
            else if (CurrentPlant.PlantType == PlantTypes.Climber)
            {
                ptRadioButton7.IsChecked = true;
            }
            else if (CurrentPlant.PlantType == PlantTypes.Fruity)
            {
                ptRadioButton9.IsChecked = true;
            }
            else if (CurrentPlant.PlantType == PlantTypes.Rose)
            {
                ptRadioButton10.IsChecked = true;
            }
            // The shape buttons skip number 4, and the pairs here match SetShapeOfPlant. The value
            // 100 that Save stores when no shape is chosen matches no case, so this switch checks
            // no button.
            switch (CurrentPlant.Shape)
            {
                case PlantShapes.NarrowConical:
                    shapeRadioButton1.IsChecked = true;
                    break;
                case PlantShapes.Hanging:
                    shapeRadioButton2.IsChecked = true;
                    break;
                case PlantShapes.Column:
                    shapeRadioButton3.IsChecked = true;
                    break;
                case PlantShapes.WideConical:
                    shapeRadioButton5.IsChecked = true;
                    break;
                case PlantShapes.Round:
                    shapeRadioButton6.IsChecked = true;
                    break;
                case PlantShapes.InverselyConical:
                    shapeRadioButton7.IsChecked = true;
                    break;
                case PlantShapes.Irregular:
                    shapeRadioButton8.IsChecked = true;
                    break;
                case PlantShapes.Creeping:
                    shapeRadioButton9.IsChecked = true;
                    break;
                case PlantShapes.Climbing:
                    shapeRadioButton10.IsChecked = true;
                    break;
            }

            // All four colour groups use the same thirteen-button order, with NoColor on button 9.
            // Each Set*Color helper reads its group back with the same pairs.
            switch (CurrentPlant.LeafMainColor)
            {
                case PlantColors.Creme:
                    leafMainColorRadioButton1.IsChecked = true;
                    break;
                case PlantColors.Blue:
                    leafMainColorRadioButton2.IsChecked = true;
                    break;

                case PlantColors.NavyBlue:
                    leafMainColorRadioButton3.IsChecked = true;
                    break;
                case PlantColors.Brown:
                    leafMainColorRadioButton4.IsChecked = true;
                    break;
                case PlantColors.Black:
                    leafMainColorRadioButton5.IsChecked = true;
                    break;
                case PlantColors.Green:
                    leafMainColorRadioButton6.IsChecked = true;
                    break;
                case PlantColors.Pink:
                    leafMainColorRadioButton7.IsChecked = true;
                    break;

                case PlantColors.Violet:
                    leafMainColorRadioButton8.IsChecked = true;
                    break;
                case PlantColors.NoColor:
                    leafMainColorRadioButton9.IsChecked = true;
                    break;
                case PlantColors.Orange:
                    leafMainColorRadioButton10.IsChecked = true;
                    break;
                case PlantColors.Red:
                    leafMainColorRadioButton11.IsChecked = true;
                    break;
                case PlantColors.White:
                    leafMainColorRadioButton12.IsChecked = true;
                    break;
                case PlantColors.Yellow:
                    leafMainColorRadioButton13.IsChecked = true;
                    break;
            }

            // The second leaf colour uses the same button order as the main leaf colour.
            switch (CurrentPlant.LeafSecondColor)
            {
                case PlantColors.Creme:
                    leafSecondColorRadioButton1.IsChecked = true;
                    break;
                case PlantColors.Blue:
                    leafSecondColorRadioButton2.IsChecked = true;
                    break;

                case PlantColors.NavyBlue:
                    leafSecondColorRadioButton3.IsChecked = true;
                    break;
                case PlantColors.Brown:
                    leafSecondColorRadioButton4.IsChecked = true;
                    break;
                case PlantColors.Black:
                    leafSecondColorRadioButton5.IsChecked = true;
                    break;
                case PlantColors.Green:
                    leafSecondColorRadioButton6.IsChecked = true;
                    break;
                case PlantColors.Pink:
                    leafSecondColorRadioButton7.IsChecked = true;
                    break;

                case PlantColors.Violet:
                    leafSecondColorRadioButton8.IsChecked = true;
                    break;
                case PlantColors.NoColor:
                    leafSecondColorRadioButton9.IsChecked = true;
                    break;
                case PlantColors.Orange:
                    leafSecondColorRadioButton10.IsChecked = true;
                    break;
                case PlantColors.Red:
                    leafSecondColorRadioButton11.IsChecked = true;
                    break;
                case PlantColors.White:
                    leafSecondColorRadioButton12.IsChecked = true;
                    break;
                case PlantColors.Yellow:
                    leafSecondColorRadioButton13.IsChecked = true;
                    break;
            }

            // The flower colour follows the same thirteen-button layout.
            switch (CurrentPlant.FlowerColor)
            {
                case PlantColors.Creme:
                    flowerColorRadioButton1.IsChecked = true;
                    break;
                case PlantColors.Blue:
                    flowerColorRadioButton2.IsChecked = true;
                    break;

                case PlantColors.NavyBlue:
                    flowerColorRadioButton3.IsChecked = true;
                    break;
                case PlantColors.Brown:
                    flowerColorRadioButton4.IsChecked = true;
                    break;
                case PlantColors.Black:
                    flowerColorRadioButton5.IsChecked = true;
                    break;
                case PlantColors.Green:
                    flowerColorRadioButton6.IsChecked = true;
                    break;
                case PlantColors.Pink:
                    flowerColorRadioButton7.IsChecked = true;
                    break;

                case PlantColors.Violet:
                    flowerColorRadioButton8.IsChecked = true;
                    break;
                case PlantColors.NoColor:
                    flowerColorRadioButton9.IsChecked = true;
                    break;
                case PlantColors.Orange:
                    flowerColorRadioButton10.IsChecked = true;
                    break;
                case PlantColors.Red:
                    flowerColorRadioButton11.IsChecked = true;
                    break;
                case PlantColors.White:
                    flowerColorRadioButton12.IsChecked = true;
                    break;
                case PlantColors.Yellow:
                    flowerColorRadioButton13.IsChecked = true;
                    break;
            }

            // The fruit colour follows the same thirteen-button layout.
            switch (CurrentPlant.FruitColor)
            {
                case PlantColors.Creme:
                    fruitColorRadioButton1.IsChecked = true;
                    break;
                case PlantColors.Blue:
                    fruitColorRadioButton2.IsChecked = true;
                    break;

                case PlantColors.NavyBlue:
                    fruitColorRadioButton3.IsChecked = true;
                    break;
                case PlantColors.Brown:
                    fruitColorRadioButton4.IsChecked = true;
                    break;
                case PlantColors.Black:
                    fruitColorRadioButton5.IsChecked = true;
                    break;
                case PlantColors.Green:
                    fruitColorRadioButton6.IsChecked = true;
                    break;
                case PlantColors.Pink:
                    fruitColorRadioButton7.IsChecked = true;
                    break;

                case PlantColors.Violet:
                    fruitColorRadioButton8.IsChecked = true;
                    break;
                case PlantColors.NoColor:
                    fruitColorRadioButton9.IsChecked = true;
                    break;
                case PlantColors.Orange:
                    fruitColorRadioButton10.IsChecked = true;
                    break;
                case PlantColors.Red:
                    fruitColorRadioButton11.IsChecked = true;
                    break;
                case PlantColors.White:
                    fruitColorRadioButton12.IsChecked = true;
                    break;
                case PlantColors.Yellow:
                    fruitColorRadioButton13.IsChecked = true;
                    break;
            }
            for (int i = 0; i < CurrentPlant.PositionList.Count; i++)
            {

                // PositionList holds 1-based enum values: FullSun, HalfSun, Shaded map to
                // positionCheckBox1..3. The value minus one is the list index, so a stored value
                // outside 1..3 throws ArgumentOutOfRangeException while loading the form.
                positionL[Convert.ToInt32(CurrentPlant.PositionList[i]) - 1].IsChecked = true;
            }

            // SoilTypeList values 1 to 5 map to soilL indexes 0 to 4, which reverses Save's
            // (SoilTypes)i cast. A value outside that range throws ArgumentOutOfRangeException
            // while the form loads.
            for (int i = 0; i < CurrentPlant.SoilTypeList.Count; i++)
            {
                soilL[Convert.ToInt32(CurrentPlant.SoilTypeList[i]) - 1].IsChecked = true;
            }

            // Months are stored as numbers 1 to 12, so month 1 checks flowerTime1 at index 0. A 0
            // or a 13 in the list throws ArgumentOutOfRangeException.
            for (int l = 0; l < CurrentPlant.FlowerTimeList.Count; l++)
            {
                flowerTimeL[CurrentPlant.FlowerTimeList[l] - 1].IsChecked = true;
            }

            for (int l = 0; l < CurrentPlant.FruitTimeList.Count; l++)
            {
                fruitTimeL[CurrentPlant.FruitTimeList[l] - 1].IsChecked = true;
            }


            // The two flags map straight onto the checkboxes, and Save casts them back with
            // (bool).
            evergreenCheckbox.IsChecked = CurrentPlant.Evergreen;
            PBRBox.IsChecked = CurrentPlant.Pbr;

            // The checkbox numbers do not follow the enum order. ToleratesFlooding is box 2,
            // ToleratesWet box 3, ToleratesVeryWet box 5 and None box 4. SetSoilWetness reads
            // them back with the same pairs.
            switch (CurrentPlant.SoilWet)
            {
                case SoilWetness.ToleratesDry:
                    SoilWetnessCheckBox1.IsChecked = true;
                    break;
                case SoilWetness.ToleratesFlooding:
                    SoilWetnessCheckBox2.IsChecked = true;
                    break;
                case SoilWetness.ToleratesWet:
                    SoilWetnessCheckBox3.IsChecked = true;
                    break;
                case SoilWetness.ToleratesVeryWet:
                    SoilWetnessCheckBox5.IsChecked = true;
                    break;
                case SoilWetness.None:
                    SoilWetnessCheckBox4.IsChecked = true;
                    break;
            }
           
        }




        /// <summary>
        /// Sprawdza poprawność danych przed zapisem
        /// </summary>
        /// <returns>Prawda, jeżeli podane dane są poprawne</returns> 
        public bool CheckDataCorrectness()
        {
            // The trimmed names are written back into the boxes, so the uniqueness checks and Save
            // both use the trimmed text; " Quercus robur " is checked and saved as "Quercus
            // robur". The checks then run in a fixed order: numeric boxes, distance order, code,
            // uniqueness, plant count and finally the names. The first failure shows a message and
            // returns false, so later boxes are not parsed.
            polishNameBox.Text = polishNameBox.Text.Trim();
            latinNameBox.Text = latinNameBox.Text.Trim();

            //SPRAWDZENIE PRAWIDŁOWOŚCI DANYCH
            try
            {
                //wysokość
                if (height10Y.Text.Equals(""))
                    hi10Y = -1;
                else
                {
                    // Double.Parse uses the current culture, so the decimal separator must be that
                    // culture's separator. Text such as "abc" throws FormatException and ends in
                    // the catch below. Rounding to two decimals turns 1.234 into 1.23.
                    hi10Y = Double.Parse(height10Y.Text);
                    hi10Y = Math.Round(hi10Y, 2);
                    // Zero passes this test, because only negative values are rejected. A stored 0
                    // is then shown as an empty box by SetPlantForEdit.
                    if (hi10Y < 0)
                    {
                        MessageBox.Show("Wprowadzone liczby w polu wysokość muszą być dodatnie",
                                        "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }

                if (heightFinal.Text.Equals(""))
                    hiFin = -1;
                else
                {
                    hiFin = Double.Parse(heightFinal.Text);
                    hiFin = Math.Round(hiFin, 2);
                    if (hiFin < 0)
                    {
                        MessageBox.Show("Wprowadzone liczby w polu wysokość muszą być dodatnie",
                                        "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }

                //szerokosc
                if (width10Y.Text.Equals(""))
                    wi10Y = -1;
                else
                {
                    wi10Y = Double.Parse(width10Y.Text);
                    wi10Y = Math.Round(wi10Y, 2);
                    if (wi10Y < 0)
                    {
                        MessageBox.Show("Wprowadzone liczby w polu szerokość muszą być dodatnie", "Niepoprawne dane",
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
                if (widthFinal.Text.Equals(""))
                    wiFin = -1;
                else
                {
                    wiFin = Double.Parse(widthFinal.Text);
                    wiFin = Math.Round(wiFin, 2);
                    if (wiFin < 0)
                    {
                        MessageBox.Show("Wprowadzone liczby w polu szerokość muszą być dodatnie", "Niepoprawne dane",
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }

                //wysoksoc

                if (height10Y.Text.Equals(""))
                    hi10Y = -1;
                else
                {
                    hi10Y = Double.Parse(height10Y.Text);
                    hi10Y = Math.Round(hi10Y, 2);
                    if (hi10Y < 0)
                    {
                        MessageBox.Show("Wprowadzone liczby w polu wysokość muszą być dodatnie",
                                        "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
                //odstęp A
                if (distanceFrom.Text.Equals(""))
                    distFrom = -1;
                else
                {
                    // The distances follow the same rules as the sizes: an empty box becomes -1,
                    // and any other value is parsed and rounded to two decimals.
                    distFrom = Double.Parse(distanceFrom.Text);
                    distFrom = Math.Round(distFrom, 2);
                    if (distFrom < 0)
                    {
                        MessageBox.Show("Wprowadzone liczby w polu odstęp od muszą być dodatnie", "Niepoprawne dane",
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
                //odstep B
                if (distanceTo.Text.Equals(""))
                    distTill = -1;
                else
                {
                    distTill = Double.Parse(distanceTo.Text);
                    distTill = Math.Round(distTill, 2);
                    if (distTill < 0)
                    {
                        MessageBox.Show("Wprowadzone liczby w polu odstęp do muszą być dodatnie", "Niepoprawne dane",
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }

                // The order check runs only when the upper distance was filled in. From 50 and to
                // 30 fails the check. An empty "to" box gives -1 and skips the check. An empty
                // "from" box (-1) with "to" set to 30 passes, because 30 is not less than -1.
                if (distTill >= 0 && distTill < distFrom)
                {
                    MessageBox.Show("Odległość \"do\" nie może być mniejsza od odległości \"od\"", "Niepoprawne dane",
                                    MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }


                // The code box is compared as typed, without trimming, and an empty code stops
                // validation.
                if(codeBox.Text.Equals(""))
                {
                    MessageBox.Show("Nalezy wpisać unikalny kod rośliny.",
                                    "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                // In add mode the code must not exist yet. In edit mode the code is checked only
                // when it was changed, so a plant may keep its own code.
                if (!isEditMode)
                {
                    if (plantService.CodeExist(codeBox.Text))
                    {
                        MessageBox.Show("Kod rośliny musi być unikalny.",
                                        "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }

                // In add mode, a Latin name already used by a plant blocks saving only when that
                // product is active, meaning ActiveStatus is above zero. A name whose product has
                // ActiveStatus zero or below is allowed through.
                if (!isEditMode)
                {
                    if (plantService.LatinNameExist(latinNameBox.Text))
                    {
                        if (productService.GetProductByName(latinNameBox.Text).ActiveStatus > 0)
                        {
                            MessageBox.Show("Roślina o takiej nazwie łacińskiej już istnieje. Nazwy łacińskie muszą być unikalne.",
                                        "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }
                    }
                }

                // The same test is run against product names in general: an active product with
                // this name shows a warning and stops the add.
                if (!isEditMode)
                {
                    if (productService.NameExist(latinNameBox.Text))
                    {
                        if (productService.GetProductByName(latinNameBox.Text).ActiveStatus > 0)
                        {
                            InteractionHelper.ShowWarningMessage("Produkt o podanej nazwie już istnieje. Rośliny wprowadzone do katalogu są również produktami i muszą posiadać unikalną nazwę. Proszę zmienić nazwę łacińską rośliny.");
                            return false;
                        }
                    }
                }
               
                // In edit mode, an unchanged code skips the lookup, so the plant's own entry never
                // counts as a clash.
                if (isEditMode)
                {
                    if (!codeBox.Text.Equals(CurrentPlant.Code))
                    {
                        if (plantService.CodeExist(codeBox.Text))
                        {
                            MessageBox.Show("Roślina o wpisanym kodzie już istnieje. Zmień kod lub zmień kod rośliny do które wpisany kod należy.",
                                        "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }
                    }
                }

                // When the Latin name was changed to one another plant already uses, the edit is
                // refused in either case. The message differs by whether that product was removed
                // (ActiveStatus zero or below) or is still active.
                if (isEditMode)
                {
                    if (!latinNameBox.Text.Equals(CurrentPlant.ProductName))
                    {
                        if (plantService.LatinNameExist(latinNameBox.Text))
                        {
                            if (productService.GetProductByName(latinNameBox.Text).ActiveStatus <= 0)
                            {
                                MessageBox.Show("Roślina o takiej nazwie łacińskiej została juz wprowadzona i została usunięta. Nie można wyedytować nazwy rośliny na poprzednio usuniętą nazwę.Należy wprowadzić nową roślinę o takiej nazwie lub skorzystać z kopiowania roślin.",
                                    "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            else
                                MessageBox.Show("Roślina o takiej nazwie łacińskiej została juz wprowadzona. Nazwy łacińskie muszą być unikalne.",
                                            "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the block above ends here, including failed parses of
                // heights, widths and distances and failures in the service lookups. Each of them
                // shows the same height-format message, is logged, and makes validation fail.
                MessageBox.Show("Sprawdź poprawność wprowadzonych wysokości. Muszą to być liczby z dokładnością do części setnej. Nie należy używać kropki.",
                                "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                Log.Error(ex);
                return false;
            }

            try
            {
                //ilość roślin na sqr
                if (plantOnSqr.Text.Equals(""))
                    numOnSqr = -1;
                else
                {
                    // Int32.Parse accepts only whole numbers: "12" gives 12, while "2.5" throws
                    // FormatException and a number too large for an int throws OverflowException.
                    // Either exception lands in the catch below and shows the whole-number
                    // message.
                    numOnSqr = Int32.Parse(plantOnSqr.Text);
                    if (numOnSqr < 0)
                    {
                        MessageBox.Show("Wprowadzona liczba w polu ilość roślin na metr kwadratowy musi być dodatnia",
                                        "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Sprawdź poprawność wprowadzonych ilości sztuk na metr. Musi to być liczba całkowita.",
                                "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            // The names are checked for presence last, after the trim at the top, so a name made
            // only of spaces counts as empty here.
            if (polishNameBox.Text.Equals(""))
            {
                MessageBox.Show("Nazwa polska musi zostać wprowadzona.",
                                "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            if (latinNameBox.Text.Equals(""))
            {
                MessageBox.Show("Nazwa łacińska musi zostać wprowadzona.",
                                "Niepoprawne dane", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            // Reaching this point means every numeric box has been parsed into its field, which
            // Save depends on.
            return true;
        }


        /// <summary>
        /// Zapisuje roślinę do bazy danych
        /// </summary>
        /// <returns>Prawda jeżeli zapis dokonany poprawnie. Fałsz jeżeli w treści wpisywanej roślin występują wykryte przez Check... błędy</returns> 
        public bool Save()
        {
            // Validation must run first because it fills hi10Y, wi10Y, the distances and numOnSqr,
            // which both branches below copy onto the plant. If validation fails, nothing is
            // stored and the window stays open.
            if (!CheckDataCorrectness())
                return false;
            string message = "";

            // These starting values are returned as they are when no button in the group is
            // checked, and they are then stored on the plant. Colours fall back to NoColor.
            PlantTypes typeOfPlant = (PlantTypes)(-1);
            PlantShapes shapeOfPlant = (PlantShapes)(100);
            PlantColors flowerColor = PlantColors.NoColor;
            PlantColors fruitColor = PlantColors.NoColor;
            PlantColors mainLeafColor = PlantColors.NoColor;
            PlantColors secondLeafColor = PlantColors.NoColor;
            string category = "";

            // Each helper starts from the default passed in and returns the value of the first
            // checked button in its group, or that default when no button is checked. SetPlantType
            // also returns the category text through its out parameter, and that text is empty
            // when no type is chosen.
            typeOfPlant = SetPlantType(typeOfPlant, out category);
            shapeOfPlant = SetShapeOfPlant(shapeOfPlant);
            flowerColor = SetFlowerColor(flowerColor);
            fruitColor = SetFruitColor(fruitColor);
            mainLeafColor = SetLeafMainColor(mainLeafColor);
            secondLeafColor = SetLeafSecondColor(secondLeafColor);
            SoilWetness soilWetness = SoilWetness.None;
            // Soil wetness starts at None, so an unchecked group, or box 4 checked on its own,
            // keeps None.
            soilWetness = SetSoilWetness(soilWetness);

            if (!isEditMode)
            {
                message = "Czy na pewno chcesz dodać nową roślinę z takimi parametrami?";

            }

            if (isEditMode)
            {
                message = "Czy na pewno chcesz wprowadzić zmiany w tej roślilnie?";

            }

            // Answering No returns false without storing anything and leaves the window open.
            // Answering Yes runs exactly one of the two branches below, chosen by isEditMode.
            if (MessageBox.Show(message, "Potwierdzenie", MessageBoxButton.YesNo, MessageBoxImage.Question ) == MessageBoxResult.Yes)
            {
                if (!isEditMode)
                {
                    // The constructor receives the sizes, with -1 for empty boxes, and the
                    // category and leaf colours are set afterwards. The (bool) casts throw
                    // InvalidOperationException if a checkbox is in the indeterminate null state.
                    var plant = new Plant(latinNameBox.Text, polishNameBox.Text, descriptionBox.Text, codeBox.Text, typeOfPlant,
                                  shapeOfPlant, flowerColor, fruitColor, hi10Y, hiFin, wi10Y, wiFin, numOnSqr, distFrom, distTill,
                                  (bool)evergreenCheckbox.IsChecked, (bool)PBRBox.IsChecked, null, soilWetness);
                    plant.Category = category;
                    plant.LeafMainColor = mainLeafColor;
                    plant.LeafSecondColor = secondLeafColor;
                    //domyslnie
                    plant.VatRate = (CalteNix.Addax.Enumerations.VatRateTypes)Configuration.Root["OfferItems"]["DefaultPlantVatRate"].GetValue();
                    // One pass fills both month lists, with box index i-1 adding month i. For
                    // example, ticking flowerTime4 and flowerTime5 gives a FlowerTimeList of [4,
                    // 5].
                    for (int i = 1; i <= 12; i++)
                    {
                        if (flowerTimeL[i - 1].IsChecked == true)
                        {
                            plant.FlowerTimeList.Add(i);
                        }
                        if (fruitTimeL[i - 1].IsChecked == true)
                        {
                            plant.FruitTimeList.Add(i);
                        }
                    }

                    // The soil boxes become SoilTypes 1 to 5 by index, and SetPlantForEdit
                    // reverses this by using the stored value minus one.
                    for (int i = 1; i <= 5; i++)
                    {
                        if (soilL[i - 1].IsChecked == true)
                        {
                            plant.SoilTypeList.Add((SoilTypes)i);
                        }
                    }
                    // Positions are added in FullSun, HalfSun, Shaded order, which is also the
                    // order of positionL.
                    if (positionCheckBox1.IsChecked == true)
                    {
                        plant.PositionList.Add(PlantPositions.FullSun);
                    }

                    if (positionCheckBox2.IsChecked == true)
                    {
                        plant.PositionList.Add(PlantPositions.HalfSun);
                    }
                    if (positionCheckBox3.IsChecked == true)
                    {
                        plant.PositionList.Add(PlantPositions.Shaded);
                    }

                    var service = plantService;
                    // If a product with this Latin name already exists, the new plant takes that
                    // product's Id before SavePlant is called.
                    if (productService.GetProductByName(latinNameBox.Text) != null)
                    {
                        plant.Id = productService.GetProductByName(latinNameBox.Text).Id;
                    }
                    // The plant is stored before the offer item is built, because the offer item
                    // refers to it as its Product.
                    service.SavePlant(plant);

                    // Each new plant gets one offer item that points at it, with ActiveStatus 1
                    // and ActivityStatus set to Deleted, and that item is stored through
                    // offerItemService.
                    var offerItem = new OfferItem
                    {
                        ActivityStatus = CalteNix.Addax.Enumerations.OfferActiveTypes.Deleted,
                        Product = plant,
                        ActiveStatus = 1
                    };
                    offerItemService.SaveOfferItem(offerItem);


                    // CurrentPlant now holds the saved plant, and PhotosManageButton passes it to
                    // the photo manager after this method returns.
                    CurrentPlant = plant;
                    // Listeners are told about three additions: the plant, the same object as a
                    // Product, and the offer item.
                    UpdatesNotifier.PublishAdd(plant);
                    UpdatesNotifier.PublishAdd<Product>(plant);
                    UpdatesNotifier.PublishAdd(offerItem);

                    // The flag tells PhotosManageButton and the import loop that this plant is
                    // stored. Close does not reset it, and isEditMode stays false, so the edit
                    // branch below is skipped.
                    plantSaved = true;
                    Close();
                }

                if (isEditMode)
                {
                    var service = plantService;

                    // The code is checked once more at save time, after the confirmation dialog. A
                    // code that is already taken shows an error and returns false without saving.
                    if (codeBox.Text != CurrentPlant.Code)
                    {
                        if (service.CodeExist(codeBox.Text))
                        {
                            InteractionHelper.ShowErrorMessage("Wprowadzony kod już istnieje. Kody roślin muszą być unikalne.");
                            return false;
                        }
                    }

                    // CurrentPlant is normally set by SetPlantForEdit. If it is null, a new Plant
                    // is built from the form instead.
                    Plant plant = CurrentPlant;
                    if (plant == null)
                    {
                        plant = new Plant(latinNameBox.Text, polishNameBox.Text, descriptionBox.Text, codeBox.Text, typeOfPlant,
                                   shapeOfPlant, flowerColor, fruitColor, hi10Y, hiFin, wi10Y, wiFin, numOnSqr, distFrom, distTill,
                                   (bool)evergreenCheckbox.IsChecked, (bool)PBRBox.IsChecked, null, soilWetness);
                    }
                    else
                    {
                        // The fields of the existing object are overwritten in place, so the same
                        // instance the caller passed to SetPlantForEdit is the one that changes
                        // and is saved.
                        plant.ProductName = latinNameBox.Text;
                        plant.PolishName = polishNameBox.Text;
                        plant.Description = descriptionBox.Text;
                        plant.Code = codeBox.Text;
                        plant.PlantType = typeOfPlant;
                        plant.Shape = shapeOfPlant;
                        plant.FlowerColor = flowerColor;
                        plant.FruitColor = fruitColor;
                        plant.LeafMainColor = mainLeafColor;
                        plant.LeafSecondColor = secondLeafColor;
                        plant.Height10Y = hi10Y;
                        plant.HeightFinal = hiFin;
                        plant.Width10Y = wi10Y;
                        plant.WidthFinal = wiFin;
                        plant.NumberOnSquare = numOnSqr;
                        plant.DistanceBetweenFrom = distFrom;
                        plant.DistanceBetweenTo = distTill;
                        plant.Evergreen = (bool)evergreenCheckbox.IsChecked;
                        plant.Pbr = (bool)PBRBox.IsChecked;
                        plant.SoilWet = soilWetness;
                    }
                    // The category is replaced on every save and becomes empty when no type button
                    // is checked.
                    plant.Category = category;
                    //czyszczenie wszystkich checkBoxów - bez tego czyszczenia robiły sie listy 4 elementowe 
                    plant.FlowerTimeList.Clear();
                    plant.FruitTimeList.Clear();

                    // The lists are rebuilt from the boxes in month order, so the saved lists come
                    // out sorted and without duplicates.
                    for (int i = 1; i <= 12; i++)
                    {
                        if (flowerTimeL[i - 1].IsChecked == true)
                        {
                            plant.FlowerTimeList.Add(i);
                        }
                        if (fruitTimeL[i - 1].IsChecked == true)
                        {
                            plant.FruitTimeList.Add(i);
                        }
                    }

                    // Soil types and positions are cleared and rebuilt the same way, so unticking
                    // a box removes that entry from the plant.
                    plant.SoilTypeList.Clear();
                    for (int i = 1; i <= 5; i++)
                    {
                        if (soilL[i - 1].IsChecked == true)
                        {
                            plant.SoilTypeList.Add((SoilTypes)i);
                        }
                    }
                    plant.PositionList.Clear();
                    if (positionCheckBox1.IsChecked == true)
                    {
                        plant.PositionList.Add(PlantPositions.FullSun);
                    }

                    if (positionCheckBox2.IsChecked == true)
                    {
                        plant.PositionList.Add(PlantPositions.HalfSun);
                    }
                    if (positionCheckBox3.IsChecked == true)
                    {
                        plant.PositionList.Add(PlantPositions.Shaded);
                    }

                    // The edited plant is stored and CurrentPlant is reassigned, which matters
                    // when a new Plant was built above.
                    service.SavePlant(plant);

                    CurrentPlant = plant;

                    // Edit notifications go out for the plant and for the same object as a
                    // Product. No offer item is created or published in edit mode.
                    UpdatesNotifier.PublishEdit(plant, true, false);
                    UpdatesNotifier.PublishEdit<Product>(plant, true, false);

                    plantSaved = true;
                    Close();
                }                
            }
            else
            {
                return false;
            }
            // Returns true after either branch has stored the plant, and by then the window is
            // already closed.
            return true;
        }

        /// <summary>
        /// The boxes are tested in the order 1, 2, 3, 5, and a later checked box overwrites an
        /// earlier one: with boxes 1 and 5 both checked, the result is ToleratesVeryWet. Box 4 is
        /// not read, so with only box 4 checked, or no box checked, the default passed in is
        /// returned.
        /// </summary>
        private SoilWetness SetSoilWetness(SoilWetness soilWetness)
        {
            if (SoilWetnessCheckBox1.IsChecked == true) soilWetness = SoilWetness.ToleratesDry;
            if (SoilWetnessCheckBox2.IsChecked == true) soilWetness = SoilWetness.ToleratesFlooding;
            if (SoilWetnessCheckBox3.IsChecked == true) soilWetness = SoilWetness.ToleratesWet;
            if (SoilWetnessCheckBox5.IsChecked == true) soilWetness = SoilWetness.ToleratesVeryWet;
            return soilWetness;
        }

        /// <summary>
        /// Only the first checked button in the if-chain counts. With none checked, the caller's
        /// default, which is NoColor in Save, is returned. Button 9 also gives NoColor, so an
        /// explicit "no colour" and an untouched group save the same value.
        /// </summary>
        private PlantColors SetFruitColor(PlantColors fruitColor)
        {
            if (fruitColorRadioButton1.IsChecked == true) fruitColor = PlantColors.Creme;
            else if (fruitColorRadioButton2.IsChecked == true) fruitColor = PlantColors.Blue;
            else if (fruitColorRadioButton3.IsChecked == true) fruitColor = PlantColors.NavyBlue;
            else if (fruitColorRadioButton4.IsChecked == true) fruitColor = PlantColors.Brown;
            else if (fruitColorRadioButton5.IsChecked == true) fruitColor = PlantColors.Black;
            else if (fruitColorRadioButton6.IsChecked == true) fruitColor = PlantColors.Green;
            else if (fruitColorRadioButton7.IsChecked == true) fruitColor = PlantColors.Pink;
            else if (fruitColorRadioButton8.IsChecked == true) fruitColor = PlantColors.Violet;
            else if (fruitColorRadioButton9.IsChecked == true) fruitColor = PlantColors.NoColor;
            else if (fruitColorRadioButton10.IsChecked == true) fruitColor = PlantColors.Orange;
            else if (fruitColorRadioButton11.IsChecked == true) fruitColor = PlantColors.Red;
            else if (fruitColorRadioButton12.IsChecked == true) fruitColor = PlantColors.White;
            else if (fruitColorRadioButton13.IsChecked == true) fruitColor = PlantColors.Yellow;
            return fruitColor;
        }

        /// <summary>
        /// Uses the same thirteen-button mapping as SetFruitColor, applied to the flower group.
        /// </summary>
        private PlantColors SetFlowerColor(PlantColors flowerColor)
        {
            if (flowerColorRadioButton1.IsChecked == true) flowerColor = PlantColors.Creme;
            else if (flowerColorRadioButton2.IsChecked == true) flowerColor = PlantColors.Blue;

            else if (flowerColorRadioButton3.IsChecked == true) flowerColor = PlantColors.NavyBlue;
            else if (flowerColorRadioButton4.IsChecked == true) flowerColor = PlantColors.Brown;
            else if (flowerColorRadioButton5.IsChecked == true) flowerColor = PlantColors.Black;
            else if (flowerColorRadioButton6.IsChecked == true) flowerColor = PlantColors.Green;
            else if (flowerColorRadioButton7.IsChecked == true) flowerColor = PlantColors.Pink;

            else if (flowerColorRadioButton8.IsChecked == true) flowerColor = PlantColors.Violet;
            else if (flowerColorRadioButton9.IsChecked == true) flowerColor = PlantColors.NoColor;
            else if (flowerColorRadioButton10.IsChecked == true) flowerColor = PlantColors.Orange;
            else if (flowerColorRadioButton11.IsChecked == true) flowerColor = PlantColors.Red;
            else if (flowerColorRadioButton12.IsChecked == true) flowerColor = PlantColors.White;
            else if (flowerColorRadioButton13.IsChecked == true) flowerColor = PlantColors.Yellow;
            return flowerColor;
        }

        /// <summary>
        /// Uses the same mapping again, for the main leaf colour group.
        /// </summary>
        private PlantColors SetLeafMainColor(PlantColors mainLeafColor)
        {
            if (leafMainColorRadioButton1.IsChecked == true) mainLeafColor = PlantColors.Creme;
            else if (leafMainColorRadioButton2.IsChecked == true) mainLeafColor = PlantColors.Blue;

            else if (leafMainColorRadioButton3.IsChecked == true) mainLeafColor = PlantColors.NavyBlue;
            else if (leafMainColorRadioButton4.IsChecked == true) mainLeafColor = PlantColors.Brown;
            else if (leafMainColorRadioButton5.IsChecked == true) mainLeafColor = PlantColors.Black;
            else if (leafMainColorRadioButton6.IsChecked == true) mainLeafColor = PlantColors.Green;
            else if (leafMainColorRadioButton7.IsChecked == true) mainLeafColor = PlantColors.Pink;

            else if (leafMainColorRadioButton8.IsChecked == true) mainLeafColor = PlantColors.Violet;
            else if (leafMainColorRadioButton9.IsChecked == true) mainLeafColor = PlantColors.NoColor;
            else if (leafMainColorRadioButton10.IsChecked == true) mainLeafColor = PlantColors.Orange;
            else if (leafMainColorRadioButton11.IsChecked == true) mainLeafColor = PlantColors.Red;
            else if (leafMainColorRadioButton12.IsChecked == true) mainLeafColor = PlantColors.White;
            else if (leafMainColorRadioButton13.IsChecked == true) mainLeafColor = PlantColors.Yellow;
            return mainLeafColor;
        }

        /// <summary>
        /// Uses the same mapping again, for the second leaf colour group.
        /// </summary>
        private PlantColors SetLeafSecondColor(PlantColors secondLeafColor)
        {
            if (leafSecondColorRadioButton1.IsChecked == true) secondLeafColor = PlantColors.Creme;
            else if (leafSecondColorRadioButton2.IsChecked == true) secondLeafColor = PlantColors.Blue;

            else if (leafSecondColorRadioButton3.IsChecked == true) secondLeafColor = PlantColors.NavyBlue;
            else if (leafSecondColorRadioButton4.IsChecked == true) secondLeafColor = PlantColors.Brown;
            else if (leafSecondColorRadioButton5.IsChecked == true) secondLeafColor = PlantColors.Black;
            else if (leafSecondColorRadioButton6.IsChecked == true) secondLeafColor = PlantColors.Green;
            else if (leafSecondColorRadioButton7.IsChecked == true) secondLeafColor = PlantColors.Pink;

            else if (leafSecondColorRadioButton8.IsChecked == true) secondLeafColor = PlantColors.Violet;
            else if (leafSecondColorRadioButton9.IsChecked == true) secondLeafColor = PlantColors.NoColor;
            else if (leafSecondColorRadioButton10.IsChecked == true) secondLeafColor = PlantColors.Orange;
            else if (leafSecondColorRadioButton11.IsChecked == true) secondLeafColor = PlantColors.Red;
            else if (leafSecondColorRadioButton12.IsChecked == true) secondLeafColor = PlantColors.White;
            else if (leafSecondColorRadioButton13.IsChecked == true) secondLeafColor = PlantColors.Yellow;
            return secondLeafColor;
        }

        /// <summary>
        /// Button 4 is skipped, which matches SetPlantForEdit. With no button checked, the default
        /// from Save, (PlantShapes)100, is returned and stored.
        /// </summary>
        private PlantShapes SetShapeOfPlant(PlantShapes shapeOfPlant)
        {
            if (shapeRadioButton1.IsChecked == true) shapeOfPlant = PlantShapes.NarrowConical;
            else if (shapeRadioButton2.IsChecked == true) shapeOfPlant = PlantShapes.Hanging;
            else if (shapeRadioButton3.IsChecked == true) shapeOfPlant = PlantShapes.Column;
            else if (shapeRadioButton5.IsChecked == true) shapeOfPlant = PlantShapes.WideConical;
            else if (shapeRadioButton6.IsChecked == true) shapeOfPlant = PlantShapes.Round;
            else if (shapeRadioButton7.IsChecked == true) shapeOfPlant = PlantShapes.InverselyConical;
            else if (shapeRadioButton8.IsChecked == true) shapeOfPlant = PlantShapes.Irregular;
            else if (shapeRadioButton9.IsChecked == true) shapeOfPlant = PlantShapes.Creeping;
            else if (shapeRadioButton10.IsChecked == true) shapeOfPlant = PlantShapes.Climbing;
            return shapeOfPlant;
        }

        /// <summary>
        /// Returns the type and, through category, the Polish category text that Save stores as
        /// plant.Category. Button 8 is ConiferousGrafted, out of order with its neighbours. When no
        /// button is checked, the default type and an empty category come back.
        /// </summary>
        private PlantTypes SetPlantType(PlantTypes typeOfPlant, out string category)
        {
            category = "";
            if (ptRadioButton1.IsChecked == true)
            {
                typeOfPlant = PlantTypes.Coniferus;
                category = "ROŚLINY IGLASTE";
            }
            else if (ptRadioButton2.IsChecked == true)
            {
                typeOfPlant = PlantTypes.Leafy;
                category = "ROŚLINY LIŚCIASTE";
            }
            else if (ptRadioButton3.IsChecked == true)
            {
                typeOfPlant = PlantTypes.Grass;
                category = "TRAWY OZDOBNE I BAMBUSY";
            }
            else if (ptRadioButton4.IsChecked == true)
            {
                typeOfPlant = PlantTypes.Perennial;
                category = "BYLINY";
            }
            else if (ptRadioButton5.IsChecked == true)
            {
                typeOfPlant = PlantTypes.Herb;
                category = "ZIOŁA";
            }
            else if (ptRadioButton6.IsChecked == true)
            {
                typeOfPlant = PlantTypes.Ericaceous;
                category = "ROŚLINY WRZOSOWATE";
            }
            else if (ptRadioButton7.IsChecked == true)
            {
                typeOfPlant = PlantTypes.Climber;
                category = "PNĄCZA";
            }
            else if (ptRadioButton8.IsChecked == true)
            {
                typeOfPlant = PlantTypes.ConiferousGrafted;
                category = "ROŚLINY IGLASTE SZCZEPIONE";
                }
            else if (ptRadioButton9.IsChecked == true)
            {
                typeOfPlant = PlantTypes.Fruity;
                category = "OWOCOWE";
            }
            else if (ptRadioButton10.IsChecked == true)
            {
                typeOfPlant = PlantTypes.Rose;
                category = "RÓŻE";
            }
            return typeOfPlant;
        }

        /// <summary>
        /// A code is generated only in add mode, when the name is not empty and the plant has not
        /// been saved yet. This way editing never replaces an existing code, and a saved plant
        /// keeps the code it was stored with. Each time focus leaves the box, the code box is
        /// overwritten with the value AdditionalTools.GenerateCode returns for the Latin name.
        /// </summary>
        private void latinNameBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!isEditMode)
            {
                if (latinNameBox.Text.Equals("") || plantSaved)
                    return;
                codeBox.Text = AdditionalTools.GenerateCode(latinNameBox.Text, plantService);
            }
        }

        /// <summary>
        /// Opens the photo manager for CurrentPlant. In add mode the plant must be stored first:
        /// the user is warned and Save runs with its usual validation and confirmation. If Save
        /// does not set plantSaved, for example after a No answer or invalid data, the method
        /// returns without opening anything.
        /// </summary>
        public void PhotosManageButton()
        {
            if (!isEditMode && !plantSaved)
            {
                MessageBox.Show("Przed dodawaniem zdjęć należy zapisać roślinę.", "Ostrzeżenie", MessageBoxButton.OK,
                                MessageBoxImage.Exclamation);
                Save();
                if (!plantSaved)
                    return;
            }

            // The factory supplies a new PhotoManager on each call. Its DataContext is cast to
            // PhotoManagerViewModel, which receives the plant before ShowDialog blocks until the
            // window closes.
            PhotoManager photoManager = createPhotoManager();
            ((PhotoManagerViewModel)photoManager.DataContext).SetEntityForEdit(CurrentPlant);
            photoManager.ShowDialog();
        }

        /// <summary>
        /// Resets the inputs and clears plantSaved, so the next Latin name generates a new code and
        /// a new add can begin. The shape, fruit colour, flower colour and type groups go back to
        /// button 1, and soil wetness goes to box 4. isEditMode and CurrentPlant are not changed.
        /// </summary>
        private void wyczyscButton_Click(object sender, RoutedEventArgs e)
        {
            SoilWetnessCheckBox4.IsChecked = true;
            plantSaved = false;
            latinNameBox.Text = "";
            polishNameBox.Text = "";
            codeBox.Text = "";
            descriptionBox.Text = "";
            height10Y.Text = "";
            heightFinal.Text = "";
            width10Y.Text = "";
            widthFinal.Text = "";
            plantOnSqr.Text = "";
            distanceFrom.Text = "";
            distanceTo.Text = "";
            lastReadFromFile = null;

            evergreenCheckbox.IsChecked = false;
            shapeRadioButton1.IsChecked = true;
            fruitColorRadioButton1.IsChecked = true;
            flowerColorRadioButton1.IsChecked = true;
            ptRadioButton1.IsChecked = true;

            positionCheckBox1.IsChecked = false;
            positionCheckBox2.IsChecked = false;
            positionCheckBox3.IsChecked = false;

            phSoilCheckBox1.IsChecked = false;
            phSoilCheckBox2.IsChecked = false;
            phSoilCheckBox3.IsChecked = false;
            phSoilCheckBox4.IsChecked = false;
            phSoilCheckBox5.IsChecked = false;

            PBRBox.IsChecked = false;

            for (int i = 1; i <= 12; i++)
            {
                flowerTimeL[i - 1].IsChecked = false;
                fruitTimeL[i - 1].IsChecked = false;
            }
        }

        /// <summary>
        /// Imports plants from a tab-separated file, one line per pass of the loop: each pass
        /// clears the form, fills it from the next line, runs Save and then PhotosManageButton. The
        /// loop ends only through a return, either from a cancelled file or folder dialog or from a
        /// missing line once the file is used up.
        /// </summary>
        private void loadNextPlantButton_Click(object sender, RoutedEventArgs e)
        {
            while (true)
            {
                // The file and the folder are asked for only while no file is chosen. The folder
                // dialog must be confirmed; cancelling it drops the chosen file, so the next click
                // asks for both again.
                if (plantlistFile == null)
                {
                    var dlg = new Microsoft.Win32.OpenFileDialog();
                    // Set filter for file extension and default file extension
                    dlg.Filter = "txt files (*.txt)|*.txt";
                    //wybór pliku

                    if (dlg.ShowDialog() == true)
                    {
                        plantlistFile = dlg.FileName;
                    }
                    else
                    {
                        MessageBox.Show("Konieczne jest wybranie pliku z listą i katalogu z plikami zdjęć.");
                        return;
                    }

                    //wybór katalogu

                    var folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
                    if (folderBrowserDialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        MessageBox.Show("Konieczne jest wybranie pliku z listą i katalogu z plikami zdjęć.");
                        plantlistFile = null;
                        return;
                    }
                }

                // On the first read, the header line is skipped by splitting it into fields and
                // then replacing it with the first data line. A file with no data line shows the
                // end-of-file message and returns, leaving the reader open at its end.
                if (plantList == null)
                {
                    // StreamReader decodes as UTF-8 by default and detects a byte order mark, so
                    // the list file's Polish text must be in a matching encoding.
                    plantList = new StreamReader(plantlistFile);
                    //wczytanie pierwszej linii do pominięcia
                    string line = plantList.ReadLine();
                    if (line == null)
                    {
                        MessageBox.Show("Koniec linii w pliku");
                        return;
                    }
                    fields = line.Split('\t');
                    //wczytanie właściwej linii

                    line = plantList.ReadLine();
                    if (line == null)
                    {
                        MessageBox.Show("Koniec linii w pliku");
                        return;
                    }
                    fields = line.Split('\t');

                }
                else
                {
                    // Later passes and later clicks read the next line from the open reader. A
                    // null line means the file is used up, and the loop ends.
                    string line = plantList.ReadLine();
                    if (line == null)
                    {
                        MessageBox.Show("Koniec linii w pliku");
                        return;
                    }
                    fields = line.Split('\t');
                }

                // Clearing first also resets plantSaved to false, and both the code generation and
                // the photo step below depend on that.
                wyczyscButton_Click(sender, null);
                // Each line needs at least four tab-separated columns, because fields[0] to
                // fields[3] are read directly.
                latinNameBox.Text = fields[0];
                lastReadFromFile = fields[0];
                polishNameBox.Text = fields[1];
                // Setting Text from code raises no LostFocus event, so the handler is called
                // directly to generate the code from the Latin name just filled in.
                latinNameBox_LostFocus(sender, e);
                descriptionBox.Text = fields[2];

                // Column 3 is compared with three fixed phrases. A match sets the evergreen flag,
                // the hanging shape button or the herb type button, and any other text changes
                // nothing.
                if (fields[3].Equals("Roślina zimozielona"))
                {
                    evergreenCheckbox.IsChecked = true;
                }
                if (fields[3].Equals("Roślina pnąca"))
                {
                    shapeRadioButton2.IsChecked = true;
                }
                if (fields[3].Equals("Roślina zielna"))
                {
                    ptRadioButton5.IsChecked = true;
                }
                // Save asks for confirmation on every imported line. On Yes it sets plantSaved, so
                // PhotosManageButton opens the photo manager straight away. On No or invalid data,
                // PhotosManageButton warns and calls Save once more before the loop moves to the
                // next line.
                Save();
                PhotosManageButton();
            }
        }
    }
}
