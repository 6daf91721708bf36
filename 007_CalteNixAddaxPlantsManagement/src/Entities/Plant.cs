/*
 * Plant is a Product with plant attributes: its names, type and shape, leaf, flower and fruit
 * colours, flowering and fruiting months, sizes after ten years and final sizes, spacing, soil
 * needs and pictures. Every setter stores its value and then raises a property-changed
 * notification, so views bound to the plant refresh. Each enum property has a string twin. The
 * twin's getter returns the enum's text and its setter parses the text back through the enum
 * setter. PlantMapping persists those twins, so stored text passes through the parsing setters.
 * The parameterless constructor leaves the list properties null, while the full constructor gives
 * them empty lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Entities;
using System.Text.RegularExpressions;
using CalteNix.Addax.PlantsManagement.Enumerations;

namespace CalteNix.Addax.PlantsManagement.Entities
{
    public class Plant: Product
    {
        /// <summary>
        /// These names are passed to RaisePropertyChanged and must match the real property names
        /// for listeners to react. Each AsString name is raised together with its enum property's
        /// name.
        /// </summary>
        public const string PolishNameProperty = "PolishName";
        public const string PlantTypeProperty = "PlantType";
        public const string ShapeProperty = "Shape";
        public const string FruitColorProperty = "FruitColor";
        public const string FlowerColorProperty = "FlowerColor";
        public const string FlowerTimeListProperty = "FlowerTimeList";
        public const string FruitTimeListProperty = "FruitTimeList";
        public const string PositionListProperty = "PositionList";
        public const string PicturesProperty = "Pictures";
        public const string Height10YProperty = "Height10Y";
        public const string HeightFinalProperty = "HeightFinal";
        public const string Width10YProperty = "Width10Y";
        public const string WidthFinalProperty = "WidthFinal";
        public const string DistanceBetweenFromProperty = "DistanceBetweenFrom";
        public const string DistanceBetweenToProperty = "DistanceBetweenTo";
        public const string NumberOnSquareProperty = "NumberOnSquare";
        public const string EvergreenProperty = "Evergreen";
        public const string PbrProperty = "Pbr";
        public const string FruitColorAsStringProperty = "FruitColorAsString";
        public const string FlowerColorAsStringProperty = "FlowerColorAsString";
        public const string SoilWetProperty = "SoilWet";
        public const string PlantTypeAsStringProperty = "PlantTypeAsString";
        public const string SoilTypeListProperty = "SoilTypeList";
        public const string ShapeAsStringProperty = "ShapeAsString";
        public const string LeafMainColorProperty = "LeafMainColor";
        public const string LeafMainColorAsStringProperty = "LeafMainColorAsString";
        public const string LeafSecondColorProperty = "LeafSecondColor";
        public const string LeafSecondColorAsStringProperty = "LeafSecondColorAsString";
        public const string SoilWetAsStringProperty = "SoilWetAsString";

        /// <summary>
        /// These are backing fields. The list fields stay null until a setter or the full
        /// constructor assigns them.
        /// </summary>
        private string polishName;
        private IList<SoilTypes> soilTypeList;
        private bool pbr;
        private PlantColors fruitColor;
        private PlantColors flowerColor;
        private PlantTypes plantType;
        private PlantShapes shape;
        private IList<int> flowerTimeList;
        private IList<PlantPicture> pictures;
        private IList<PlantPositions> positionList;
        private IList<int> fruitTimeList;
        private double height10Y;
        private double width10Y;
        private double heightFinal;
        private double widthFinal;
        private double distanceBetweenFrom;
        private double distanceBetweenTo;
        private bool evergreen;
        private SoilWetness soilWet;
        private int numberOnSquare;
        private PlantColors leafMainColor;
        private PlantColors leafSecondColor;

        /// <summary>
        /// Only the inherited IsPlant and ActiveStatus flags are set to 1. Every list property
        /// stays null, so code that creates a plant this way must assign the lists before adding
        /// items.
        /// </summary>
        public Plant() 
        {
            IsPlant = 1;
            ActiveStatus = 1;
        }



        public virtual string PolishName
        {
            get
            {
                return polishName;
            }
            set
            {
                polishName = value;
                RaisePropertyChanged(PolishNameProperty);
            }
        }

        public virtual PlantTypes PlantType
        {
            get 
            {
                return plantType;
            }
            // Both names are raised because PlantTypeAsString is computed from this field, and
            // listeners of either property must refresh.
            set 
            {
                plantType = value;
                RaisePropertyChanged(PlantTypeProperty);
                RaisePropertyChanged(PlantTypeAsStringProperty);
            }
        }
        /// <summary>
        /// The getter returns the member name, or the number as text when the value matches no
        /// member. The setter parses either form back to the same value.
        /// </summary>
        public virtual string PlantTypeAsString
        {
            get
            {
                return PlantType.ToString();
            }
            // Enum.TryParse is called without ignoreCase, so it is case-sensitive. It also accepts
            // numeric text such as "3" even when no member has that value. Text that fails to
            // parse leaves PlantType unchanged and raises nothing.
            set
            {
                PlantTypes result;
                if (Enum.TryParse<PlantTypes>(value, out result))
                    PlantType = result;
            }
        }

        public virtual PlantShapes Shape
        {
            get
            {
                return shape;
            }

            set
            {
                shape = value;
                RaisePropertyChanged(ShapeProperty);
                RaisePropertyChanged(ShapeAsStringProperty);
            }
        }
        public virtual string ShapeAsString
        {
            get
            {
                return Shape.ToString();
            }
            // This follows the same parse rule as PlantTypeAsString. A successful parse goes
            // through the Shape setter, so both notifications fire, while bad input is dropped
            // without any error.
            set 
            {
                PlantShapes result;
                if (Enum.TryParse<PlantShapes>(value, out result))
                    Shape = result;
            }
        }

        public virtual PlantColors LeafMainColor
        {
            get
            {
                return leafMainColor;
            }

            set
            {
                leafMainColor = value;
                RaisePropertyChanged(LeafMainColorProperty);
                RaisePropertyChanged(LeafMainColorAsStringProperty);
            }
        }

        public virtual string LeafMainColorAsString
        {
            get
            {
                return LeafMainColor.ToString();
            }
            // A parsed value is assigned through LeafMainColor, which raises the notifications for
            // both the colour and its text.
            set
            {
                PlantColors result;
                if (Enum.TryParse<PlantColors>(value, out result))
                    LeafMainColor = result;
            }
        }

        public virtual PlantColors LeafSecondColor
        {
            get
            {
                return leafSecondColor;
            }

            set
            {
                leafSecondColor = value;
                RaisePropertyChanged(LeafSecondColorProperty);
                RaisePropertyChanged(LeafSecondColorAsStringProperty);
            }
        }

        public virtual string LeafSecondColorAsString
        {
            get
            {
                return LeafSecondColor.ToString();
            }
            // The rule matches LeafMainColorAsString: unparsable text keeps the current second
            // leaf colour.
            set
            {
                PlantColors result;
                if (Enum.TryParse<PlantColors>(value, out result))
                    LeafSecondColor = result;
            }
        }

        public virtual PlantColors FruitColor
        {
            get
            {
                return fruitColor;
            }

            set
            {
                fruitColor = value;
                RaisePropertyChanged(FruitColorProperty);
                RaisePropertyChanged(FruitColorAsStringProperty);
            }

        }

        public virtual string FruitColorAsString
        {
            get
            {
                return FruitColor.ToString();
            }
            // Loading FruitColorAsString from storage sets FruitColor through this path. Any
            // stored text that no longer parses leaves the enum at its current value.
            set
            {
                PlantColors result;
                if (Enum.TryParse<PlantColors>(value, out result))
                    FruitColor = result;
            }
        }

        public virtual PlantColors FlowerColor
        {
            get
            {
                return flowerColor;
            }

            set
            {
                flowerColor = value;
                RaisePropertyChanged(FlowerColorProperty);
                RaisePropertyChanged(FlowerColorAsStringProperty);
            }
        }
        public virtual string FlowerColorAsString
        {
            get
            {
                return FlowerColor.ToString();
            }
            // If parsing fails, FlowerColor keeps its current value and no notification is raised.
            set
            {
                PlantColors result;
                if (Enum.TryParse<PlantColors>(value, out result))
                    FlowerColor = result;
            }
        }

        /// <summary>
        /// The numbers are persisted as FLOWER_MONTH elements. Assigning a new list raises a
        /// notification, but adding or removing items in the existing list does not.
        /// </summary>
        public virtual IList<int> FlowerTimeList
        {
            get
            {
                return flowerTimeList;
            }
            set
            {
                flowerTimeList = value;
                RaisePropertyChanged(FlowerTimeListProperty);
            }
        }

        /// <summary>
        /// This list has the same rule as FlowerTimeList and is stored as FRUIT_MONTH elements.
        /// </summary>
        public virtual IList<int> FruitTimeList
        {
            get
            {
                return fruitTimeList;
            }
            set
            {
                fruitTimeList = value;
                RaisePropertyChanged(FruitTimeListProperty);
            }
        }

        public virtual IList<PlantPositions> PositionList
        {
            get
            {
                return positionList;
            }

            set
            {
                positionList = value;
                RaisePropertyChanged(PositionListProperty);
            }
        }

        /// <summary>
        /// SortPictures replaces this list with a sorted copy through this setter, which raises the
        /// Pictures notification.
        /// </summary>
        public virtual IList<PlantPicture> Pictures
        {
            get
            {
                return pictures;
            }

            set
            {
                pictures = value;
                RaisePropertyChanged(PicturesProperty);
            }
        }

        public virtual double Height10Y
        {
            get
            {
                return height10Y;
            }
            set
            {
                height10Y = value;
                RaisePropertyChanged(Height10YProperty);
            }
        }

        public virtual double HeightFinal
        {
            get
            {
                return heightFinal;
            }
            set
            {
                heightFinal = value;
                RaisePropertyChanged(HeightFinalProperty);
            }
        }

        public virtual double Width10Y
        {
            get
            {
                return width10Y;
            }
            set
            {
                width10Y = value;
                RaisePropertyChanged(Width10YProperty);
            }
        }

        public virtual double WidthFinal
        {
            get
            {
                return widthFinal;
            }
            set
            {
                widthFinal = value;
                RaisePropertyChanged(WidthFinalProperty);
            }
        }

        /// <summary>
        /// No check keeps DistanceBetweenFrom at or below DistanceBetweenTo; both values are stored
        /// exactly as given.
        /// </summary>
        public virtual double DistanceBetweenFrom
        {
            get
            {
                return distanceBetweenFrom;
            }
            set
            {
                distanceBetweenFrom = value;
                RaisePropertyChanged(DistanceBetweenFromProperty);
            }
        }

        public virtual double DistanceBetweenTo
        {
            get
            {
                return distanceBetweenTo;
            }
            set
            {
                distanceBetweenTo = value;
                RaisePropertyChanged(DistanceBetweenToProperty);
            }
        }

        /// <summary>
        /// There is no range check, so zero or negative counts are stored as given.
        /// </summary>
        public virtual int NumberOnSquare
        {
            get
            {
                return numberOnSquare;
            }
            set
            {
                numberOnSquare = value;
                RaisePropertyChanged(NumberOnSquareProperty);
            }
        }

        public virtual bool Evergreen
        {
            get
            {
                return evergreen;
            }
            set
            {
                evergreen = value;
                RaisePropertyChanged(EvergreenProperty);
            }
        }

        public virtual bool Pbr
        {
            get
            {
                return pbr;
            }
            set
            {
                pbr = value;
                RaisePropertyChanged(PbrProperty);
            }
        }

        public virtual SoilWetness SoilWet
        {
            get
            {
                return soilWet;
            }
            set
            {
                soilWet = value;
                RaisePropertyChanged(SoilWetProperty);
                RaisePropertyChanged(SoilWetAsStringProperty);
            }
        }
        public virtual string SoilWetAsString
        {
            get
            {
                return SoilWet.ToString();
            }
            // The text is parsed like the other AsString setters, and success sets SoilWet and
            // raises both names.
            set
            {
                SoilWetness result;
                if (Enum.TryParse<SoilWetness>(value, out result))
                    SoilWet = result;
            }
        }

        public virtual IList<SoilTypes> SoilTypeList
        {
            get
            {
                return soilTypeList;
            }
            set
            {
                soilTypeList = value;
                RaisePropertyChanged(SoilTypeListProperty);
            }
        }


        /// <summary>
        /// The name is built from ProductName alone, so two plants whose names differ only in
        /// punctuation or spacing produce the same text.
        /// </summary>
        public virtual String getFileNameFromPlant()
        {

            // In .NET, \W matches any non-word character, so spaces, quotes, hyphens and dots are
            // removed while accented letters stay for RemoveDiacritics. For example, "Acer 'King'"
            // becomes "AcerKing" before that call. ProductName must not be null, because
            // Regex.Replace rejects a null input.
            return Tools.StringHelper.RemoveDiacritics(Regex.Replace(this.ProductName, @"[\W]", ""));
        }


        /// <summary>
        /// The identifying fields are joined with semicolons in a fixed order. A null field becomes
        /// empty text between the separators.
        /// </summary>
        public override string ToString()
        {
            return ProductName + ";" + PolishName + ";" + Code + ";" + Category + ";" + Subcategory + ";" + Code + ";" + PKWIU + ";" + FiscalName;
        }

        /// <summary>
        /// Every value is assigned through the public setters, so each assignment raises its
        /// notification during construction. Empty lists are created for pictures, months,
        /// positions and soil types, and the product is marked active and a plant. The leaf colours
        /// are not assigned and keep their enum default.
        /// </summary>
        public Plant(string productNamec, string polishNamec, string descriptionc,
                         string codec, PlantTypes typec, PlantShapes shapec, PlantColors flowerColorc, PlantColors fruitColorc,
                         double height10Yc, double heightFinalc, double width10Yc, double widthFinalc,int numOnSqr, 
                         double distFrom, double distTill, bool evergreenc, bool pbrc, String mark1C, SoilWetness wetness)
        {
            this.ProductName = productNamec;
            this.PolishName = polishNamec;
            this.Description = descriptionc;
            this.Code = codec;
            this.PlantType = typec;
            this.Shape = shapec;
            this.FruitColor = fruitColorc;
            this.FlowerColor = flowerColorc;
            this.Height10Y = height10Yc;
            this.HeightFinal = heightFinalc;
            this.Width10Y = width10Yc;
            this.WidthFinal = widthFinalc;
            this.Evergreen = evergreenc;
            this.Pictures = new List<PlantPicture>();
            FlowerTimeList = new List<int>();
            FruitTimeList = new List<int>();
            PositionList = new List<PlantPositions>();
            SoilTypeList = new List<SoilTypes>();
            DistanceBetweenFrom = distFrom;
            DistanceBetweenTo = distTill;
            NumberOnSquare = numOnSqr;
            Pbr = pbrc;
            SoilWet = wetness;
            ActiveStatus = 1;
            IsPlant = 1;
        }


        /// <summary>
        /// Picture numbers are made into a sequence with no gaps, starting at 1 and keeping their
        /// current order. For example, numbers 4, 2, 9 are sorted to 2, 4, 9 and renumbered 1, 2,
        /// 3. A null Pictures list is left alone.
        /// </summary>
        public virtual void SortPictures()
        {
            if (Pictures != null)
            {
                // OrderBy is stable, so pictures that share a number keep their list order. ToList
                // builds a new list, which replaces the old one through the setter.
                this.Pictures = this.Pictures.OrderBy(o => o.PictureNumber).ToList();
                var counter = 1;
                foreach (var picture in this.Pictures)
                {
                    // Each picture raises its own PictureNumber notification, even when its number
                    // does not change.
                    picture.PictureNumber = (short) counter;
                    ++counter;
                }
            }
        }
    }
}
