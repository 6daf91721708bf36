/*
 * Holds a set of plant search choices and turns them into a tree of plant conditions. Most choices
 * are nullable bools. A null choice adds no test. A true choice adds a SimpleBoolCondition built
 * with true, and a false choice adds one built with false. Text fields and numeric ranges add
 * further tests. Every setter reports its change through RaisePropertyChanged, using the matching
 * name constant. Reading CreatedCondition calls ten category builders, and each one routes its
 * choices through AddPlantConditionToGroup into an Or group and an And group before picking or
 * combining them. Choice values are read when the tree is built, so a tree built earlier does not
 * follow later edits.
 */
using System;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Enumerations;

namespace CalteNix.Addax.PlantsManagement.Plants
{
    /// <summary>
    /// Each choice has a backing field, a name constant and a setter that compares, stores and then
    /// notifies. No condition work happens in the setters. Condition objects are created only when
    /// CreatedCondition is read, so changing a property never touches a tree that was already
    /// handed out.
    /// </summary>
    public class PlantFilter : Entity
    {
        /// <summary>
        /// Notification names passed to RaisePropertyChanged, one per property. The string values
        /// spell the property names even where a constant's own identifier differs, as here, so a
        /// listener that matches on property names receives the text it expects.
        /// </summary>
        public const string AlkalineChekcedProperty = "AlkalineChecked";
        public const string AprilFlowerCheckedProperty = "AprilFlowerChecked";
        public const string AprilFruitCheckedProperty = "AprilFruitChecked";
        public const string AugustFlowerCheckedProperty = "AugustFlowerChecked";
        public const string AugustFruitCheckedProperty = "AugustFruitChecked";
        public const string BlackFlowerCheckedProperty = "BlackFlowerChecked";
        public const string BlackFruitCheckedProperty = "BlackFruitChecked";
        public const string BlueFlowerCheckedProperty = "BlueFlowerChecked";
        public const string BlueFruitCheckedProperty = "BlueFruitChecked";
        public const string BrownFlowerCheckedProperty = "BrownFlowerChecked";
        public const string BrownFruitCheckedProperty = "BrownFruitChecked";
        public const string ColumnedShapeCheckedProperty = "ColumnedShapeChecked";
        public const string ConiferousCheckedProperty = "ConiferousChecked";
        public const string ConiferousGraftedCheckedProperty = "ConiferousGraftedChecked";
        public const string ClimberCheckedProperty = "ClimberChecked";
        public const string CreepingShapeCheckedProperty = "CreepingShapeChecked";
        public const string CremeFlowerCheckedProperty = "CremeFlowerChecked";
        public const string CremeFruitCheckedProperty = "CremeFruitChecked";
        public const string DecemberFlowerCheckedProperty = "DecemberFlowerChecked";
        public const string DecemberFruitCheckedProperty = "DecemberFruitChecked";
        /// <summary>
        /// DescriptionText, ProductNameText and PolishNameText are the three text choices.
        /// CreateBaseConditions turns each non-empty one into a SimpleStringContainCondition on the
        /// matching plant field.
        /// </summary>
        public const string DescriptionTextProperty = "DescriptionText";
        /// <summary>
        /// DistanceBetweenAbout is a single number, not a From/Till pair. It is checked against two
        /// per-plant values in CreateBaseConditions.
        /// </summary>
        public const string DistanceBetweenAboutProperty = "DistanceBetweenAbout";
        public const string DroughtToleranceCheckedProperty = "DroughtToleranceChecked";
        public const string EricaceousCheckedProperty = "EricaceousChecked";
        public const string EvergreenCheckedProperty = "EvergreenChecked";
        public const string FebruaryFlowerCheckedProperty = "FebruaryFlowerChecked";
        public const string FebruaryFruitCheckedProperty = "FebruaryFruitChecked";
        public const string FloodedToleranceCheckedProperty = "FloodedToleranceChecked";
        public const string GrassCheckedProperty = "GrassChecked";
        public const string GreenFlowerCheckedProperty = "GreenFlowerChecked";
        public const string GreenFruitCheckedProperty = "GreenFruitChecked";
        public const string HangingOverShapeCheckedProperty = "HangingOverShapeChecked";
        /// <summary>
        /// The From/Till constants name the two ends of each size range. The four ranges
        /// (Height10Y, HeightMax, Width10Y, WidthMax) are each built from one such pair.
        /// </summary>
        public const string Height10YFromProperty = "Height10YFrom";
        public const string Height10YTillProperty = "Height10YTill";
        public const string HeightMaxFromProperty = "HeightMaxFrom";
        public const string HeightMaxTillProperty = "HeightMaxTill";
        public const string HerbCheckedProperty = "HerbChecked";
        public const string InverselyConicalShapeCheckedProperty = "InverselyConicalShapeChecked";
        public const string IrregularShapeCheckedProperty = "IrregularShapeChecked";
        public const string JanuaryFlowerCheckedProperty = "JanuaryFlowerChecked";
        public const string JanuaryFruitCheckedProperty = "JanuaryFruitChecked";
        public const string JulyFlowerCheckedProperty = "JulyFlowerChecked";
        public const string JulyFruitCheckedProperty = "JulyFruitChecked";
        public const string JuneFlowerCheckedProperty = "JuneFlowerChecked";
        public const string JuneFruitCheckedProperty = "JuneFruitChecked";
        public const string ProductNameTextProperty = "ProductNameText";
        public const string LeafyCheckedProperty = "LeafyChecked";
        public const string MarchFlowerCheckedProperty = "MarchFlowerChecked";
        public const string MarchFruitCheckedProperty = "MarchFruitChecked";
        public const string MayFlowerCheckedProperty = "MayFlowerChecked";
        /// <summary>
        /// The MayFruitChecked setter passes this constant. Its value is MayFruitChecked, which is
        /// what listeners receive, whatever the identifier is called.
        /// </summary>
        public const string MayFruitPropertyProperty = "MayFruitChecked";
        public const string NarrowConicalShapeCheckedProperty = "NarrowConicalShapeChecked";
        public const string NavyBlueFlowerCheckedProperty = "NavyBlueFlowerChecked";
        public const string NavyBlueFruitCheckedProperty = "NavyBlueFruitChecked";
        public const string NeutralCheckedProperty = "NeutralChecked";
        public const string NovemberFlowerCheckedProperty = "NovemberFlowerChecked";
        public const string NovemberFruitCheckedProperty = "NovemberFruitChecked";
        public const string OctoberFlowerCheckedProperty = "OctoberFlowerChecked";
        public const string OctoberFruitCheckedProperty = "OctoberFruitChecked";
        public const string OrangeFlowerCheckedProperty = "OrangeFlowerChecked";
        public const string OrangeFruitCheckedProperty = "OrangeFruitChecked";
        /// <summary>
        /// PbrChecked and EvergreenChecked are tested in CreateBaseConditions against plain bool
        /// fields on the plant, not through the Or and And category groups.
        /// </summary>
        public const string PbrCheckedProperty = "PbrChecked";
        public const string PerennialCheckedProperty = "PerennialChecked";
        public const string PinkFlowerCheckedProperty = "PinkFlowerChecked";
        public const string PinkFruitCheckedProperty = "PinkFruitChecked";
        public const string PolishNameTextProperty = "PolishNameText";
        public const string RamblingShapeCheckedProperty = "RamblingShapeChecked";
        public const string RedFlowerCheckedProperty = "RedFlowerChecked";
        public const string RedFruitCheckedProperty = "RedFruitChecked";
        public const string RoundShapeCheckedProperty = "RoundShapeChecked";
        public const string SemiSourCheckedProperty = "SemiSourChecked";
        public const string SemiSunnyCheckedProperty = "SemiSunnyChecked";
        public const string SeptemberFlowerCheckedProperty = "SeptemberFlowerChecked";
        public const string SeptemberFruitCheckedProperty = "SeptemberFruitChecked";
        public const string ShadyCheckedProperty = "ShadyChecked";
        public const string SourCheckedProperty = "SourChecked";
        public const string SunnyCheckedProperty = "SunnyChecked";
        public const string WetSoilCheckedProperty = "WetSoilChecked";
        public const string TolerantCheckedProperty = "TolerantChecked";
        public const string VioletFlowerCheckedProperty = "VioletFlowerChecked";
        public const string VioletFruitCheckedProperty = "VioletFruitChecked";
        public const string VeryWetSoilCheckedProperty = "VeryWetSoilChecked";
        public const string WhiteFlowerCheckedProperty = "WhiteFlowerChecked";
        public const string WhiteFruitCheckedProperty = "WhiteFruitChecked";
        public const string WideConicalShapeCheckedProperty = "WideConicalShapeChecked";
        public const string Width10YFromProperty = "Width10YFrom";
        public const string Width10YTillProperty = "Width10YTill";
        public const string WidthMaxFromProperty = "WidthMaxFrom";
        public const string WidthMaxTillProperty = "WidthMaxTill";
        public const string YellowFlowerCheckedProperty = "YellowFlowerChecked";
        public const string YellowFruitCheckedProperty = "YellowFruitChecked";

        /// <summary>
        /// Backing fields for the public properties. None is set by the constructor, so a new
        /// filter starts with every choice null and every text null. In that state every category
        /// builder adds no test at all.
        /// </summary>
        private bool? alkalineChecked;
        private bool? aprilFlowerChecked;
        private bool? aprilFruitChecked;
        private bool? augustFlowerChecked;
        private bool? augustFruitChecked;
        private bool? blackFlowerChecked;
        private bool? blackFruitChecked;
        private bool? blueFlowerChecked;
        private bool? blueFruitChecked;
        private bool? brownFlowerChecked;
        private bool? brownFruitChecked;
        private bool? columnedShapeChecked;
        private bool? coniferousChecked;
        private bool? coniferousGraftedChecked;
        private bool? climberChecked;
        private bool? creepingShapeChecked;
        private bool? cremeFlowerChecked;
        private bool? cremeFruitChecked;
        private bool? decemberFlowerChecked;
        private bool? decemberFruitChecked;
        /// <summary>
        /// A null and an empty string are treated alike when conditions are built:
        /// string.IsNullOrEmpty skips both. A string of spaces is not empty and still adds a test.
        /// </summary>
        private string descriptionText;
        /// <summary>
        /// Compared as a whole value. The setter's == on double? treats null == null as equal, so
        /// clearing an already cleared value raises nothing.
        /// </summary>
        private double? distanceBetweenAbout;
        private bool? droughtToleranceChecked;
        private bool? ericaceousChecked;
        private bool? evergreenChecked;
        private bool? februaryFlowerChecked;
        private bool? februaryFruitChecked;
        private bool? floodedToleranceChecked;
        private bool? grassChecked;
        private bool? greenFlowerChecked;
        private bool? greenFruitChecked;
        private bool? hangingOverShapeChecked;
        /// <summary>
        /// Size bounds. In each From/Till pair either end may stay null while the other is set. The
        /// range test is still added, with the null end passed through unchanged.
        /// </summary>
        private double? height10YFrom;
        private double? height10YTill;
        private double? heightMaxFrom;
        private double? heightMaxTill;
        private bool? herbChecked;
        private bool? inverselyConicalShapeChecked;
        private bool? irregularShapeChecked;
        private bool? januaryFlowerChecked;
        private bool? januaryFruitChecked;
        private bool? julyFlowerChecked;
        private bool? julyFruitChecked;
        private bool? juneFlowerChecked;
        private bool? juneFruitChecked;
        private string productNameText;
        private bool? leafyChecked;
        private bool? marchFlowerChecked;
        private bool? marchFruitChecked;
        private bool? mayFlowerChecked;
        private bool? mayFruitChecked;
        private bool? narrowConicalShapeChecked;
        private bool? navyBlueFlowerChecked;
        private bool? navyBlueFruitChecked;
        private bool? neutralChecked;
        private bool? novemberFlowerChecked;
        private bool? novemberFruitChecked;
        private bool? octoberFlowerChecked;
        private bool? octoberFruitChecked;
        private bool? orangeFlowerChecked;
        private bool? orangeFruitChecked;
        private bool? pbrChecked;
        private bool? perennialChecked;
        private bool? pinkFlowerChecked;
        private bool? pinkFruitChecked;
        private string polishNameText;
        private bool? ramblingShapeChecked;
        private bool? redFlowerChecked;
        private bool? redFruitChecked;
        private bool? roundShapeChecked;
        private bool? semiSourChecked;
        private bool? semiSunnyChecked;
        private bool? septemberFlowerChecked;
        private bool? septemberFruitChecked;
        private bool? shadyChecked;
        private bool? sourChecked;
        private bool? sunnyChecked;
        private bool? tolerantChecked;
        private bool? violetFlowerChecked;
        private bool? violetFruitChecked;
        private bool? veryWetSoilChecked;
        private bool? whiteFlowerChecked;
        private bool? whiteFruitChecked;
        private bool? wideConicalShapeChecked;
        private double? width10YFrom;
        private double? width10YTill;
        private double? widthMaxFrom;
        private double? widthMaxTill;
        private bool? wetSoilChecked;
        private bool? yellowFlowerChecked;
        private bool? yellowFruitChecked;
        /// <summary>
        /// The leaf colour choices below pair each name constant with its field. They come in a
        /// "Second" set and a "Main" set of twelve colours each, and their setters follow the same
        /// compare, store and notify pattern as the rest.
        /// </summary>
        public const string WhiteLeafSecondCheckedProperty = "WhiteLeafSecondChecked";
        private bool? whiteLeafSecondChecked;
        public const string CremeLeafSecondCheckedProperty = "CremeLeafSecondChecked";
        private bool? cremeLeafSecondChecked;
        /// <summary>
        /// The identifier differs from its siblings, but the value is YellowLeafSecondChecked. That
        /// string is what the YellowLeafSecondChecked setter raises, and it matches the property
        /// name.
        /// </summary>
        public const string YellowLeafSecondCheckeProperty = "YellowLeafSecondChecked";
        private bool? yellowLeafSecondChecked;
        public const string OrangeLeafSecondCheckedProperty = "OrangeLeafSecondChecked";
        private bool? orangeLeafSecondChecked;
        public const string RedLeafSecondCheckedProperty = "RedLeafSecondChecked";
        private bool? redLeafSecondChecked;
        public const string BrownLeafSecondCheckedProperty = "BrownLeafSecondChecked";
        private bool? brownLeafSecondChecked;
        public const string PinkLeafSecondCheckedProperty = "PinkLeafSecondChecked";
        private bool? pinkLeafSecondChecked;
        public const string VioletLeafSecondCheckedProperty = "VioletLeafSecondChecked";
        private bool? violetLeafSecondChecked;
        public const string BlueLeafSecondCheckedProperty = "BlueLeafSecondChecked";
        private bool? blueLeafSecondChecked;
        public const string NavyBlueLeafSecondCheckedProperty = "NavyBlueLeafSecondChecked";
        private bool? navyBlueLeafSecondChecked;
        public const string GreenLeafSecondCheckedProperty = "GreenLeafSecondChecked";
        private bool? greenLeafSecondChecked;
        public const string BlackLeafSecondCheckedProperty = "BlackLeafSecondChecked";
        private bool? blackLeafSecondChecked;
        public const string WhiteLeafMainCheckedProperty = "WhiteLeafMainChecked";
        private bool? whiteLeafMainChecked;
        public const string CremeLeafMainCheckedProperty = "CremeLeafMainChecked";
        private bool? cremeLeafMainChecked;
        public const string YellowLeafMainCheckedProperty = "YellowLeafMainChecked";
        private bool? yellowLeafMainChecked;
        public const string OrangeLeafMainCheckedProperty = "OrangeLeafMainChecked";
        private bool? orangeLeafMainChecked;
        public const string RedLeafMainCheckedProperty = "RedLeafMainChecked";
        private bool? redLeafMainChecked;
        public const string BrownLeafMainCheckedProperty = "BrownLeafMainChecked";
        private bool? brownLeafMainChecked;
        public const string PinkLeafMainCheckedProperty = "PinkLeafMainChecked";
        private bool? pinkLeafMainChecked;
        public const string VioletLeafMainCheckedProperty = "VioletLeafMainChecked";
        private bool? violetLeafMainChecked;
        public const string BlueLeafMainCheckedProperty = "BlueLeafMainChecked";
        private bool? blueLeafMainChecked;
        public const string NavyBlueLeafMainCheckedProperty = "NavyBlueLeafMainChecked";
        private bool? navyBlueLeafMainChecked;
        public const string GreenLeafMainCheckedProperty = "GreenLeafMainChecked";
        private bool? greenLeafMainChecked;
        public const string BlackLeafMainCheckedProperty = "BlackLeafMainChecked";
        private bool? blackLeafMainChecked;
        /// <summary>
        /// RoseChecked and FruityChecked are read by CreateTypeConditions. They map to
        /// PlantTypes.Rose and PlantTypes.Fruity, alongside the other plant type choices.
        /// </summary>
        public const string FruityCheckedProperty = "FruityChecked";
        public const string RoseCheckedProperty = "RoseChecked";
        private bool? roseChecked;
        private bool? fruityChecked;

        /// <summary>
        /// Two ways of joining conditions, And and Or. The builders in this class choose
        /// GroupAndCondition or GroupOrCondition directly.
        /// </summary>
        public enum Operator
        {
            And,
            Or
        }

        /// <summary>
        /// Pairs an Action callback with the Operator that goes with it. Both members are public
        /// fields with no validation, so either can be left null or at its default (And).
        /// </summary>
        public class ConditionOperator
        {
            public Action Callback;

            public Operator UsedOperator;
        }

        /// <summary>
        /// Only IsAborted is set here, to true. Every choice keeps its default null, so
        /// CreatedCondition on a fresh instance contains only empty category groups.
        /// </summary>
        public PlantFilter()
        {
            IsAborted = true;
        }

        /// <summary>
        /// The setter pattern shared by most properties: return early when the new value equals the
        /// stored one, otherwise store it and raise the notification. The lifted == on bool? makes
        /// null == null true, so repeating a clear is silent. CreateSoilConditions reads this
        /// choice as SoilTypes.Alkaline.
        /// </summary>
        public bool? AlkalineChecked
        {
            get { return alkalineChecked; }
            set
            {
                if (value == alkalineChecked) return;
                alkalineChecked = value;
                RaisePropertyChanged(AlkalineChekcedProperty);
            }
        }

        /// <summary>
        /// Raises WhiteLeafSecondChecked only on a real change. For example, null to true raises
        /// once, a second true raises nothing, and true to false raises again.
        /// </summary>
        public bool? WhiteLeafSecondChecked
        {
            get { return whiteLeafSecondChecked; }
            set
            {
                if (value == whiteLeafSecondChecked) return;
                whiteLeafSecondChecked = value;
                RaisePropertyChanged(WhiteLeafSecondCheckedProperty);
            }
        }

        /// <summary>
        /// Same compare, store and notify pattern. A listener receives CremeLeafSecondChecked only
        /// when the stored tri-state value changes.
        /// </summary>
        public bool? CremeLeafSecondChecked
        {
            get { return cremeLeafSecondChecked; }
            set
            {
                if (value == cremeLeafSecondChecked) return;
                cremeLeafSecondChecked = value;
                RaisePropertyChanged(CremeLeafSecondCheckedProperty);
            }
        }

        /// <summary>
        /// Passes YellowLeafSecondCheckeProperty, whose value is the property name
        /// YellowLeafSecondChecked, so notifications carry the expected text.
        /// </summary>
        public bool? YellowLeafSecondChecked
        {
            get { return yellowLeafSecondChecked; }
            set
            {
                if (value == yellowLeafSecondChecked) return;
                yellowLeafSecondChecked = value;
                RaisePropertyChanged(YellowLeafSecondCheckeProperty);
            }
        }

        public bool? OrangeLeafSecondChecked
        {
            get { return orangeLeafSecondChecked; }
            set
            {
                if (value == orangeLeafSecondChecked) return;
                orangeLeafSecondChecked = value;
                RaisePropertyChanged(OrangeLeafSecondCheckedProperty);
            }
        }

        public bool? RedLeafSecondChecked
        {
            get { return redLeafSecondChecked; }
            set
            {
                if (value == redLeafSecondChecked) return;
                redLeafSecondChecked = value;
                RaisePropertyChanged(RedLeafSecondCheckedProperty);
            }
        }

        public bool? BrownLeafSecondChecked
        {
            get { return brownLeafSecondChecked; }
            set
            {
                if (value == brownLeafSecondChecked) return;
                brownLeafSecondChecked = value;
                RaisePropertyChanged(BrownLeafSecondCheckedProperty);
            }
        }

        public bool? PinkLeafSecondChecked
        {
            get { return pinkLeafSecondChecked; }
            set
            {
                if (value == pinkLeafSecondChecked) return;
                pinkLeafSecondChecked = value;
                RaisePropertyChanged(PinkLeafSecondCheckedProperty);
            }
        }

        public bool? VioletLeafSecondChecked
        {
            get { return violetLeafSecondChecked; }
            set
            {
                if (value == violetLeafSecondChecked) return;
                violetLeafSecondChecked = value;
                RaisePropertyChanged(VioletLeafSecondCheckedProperty);
            }
        }

        public bool? BlueLeafSecondChecked
        {
            get { return blueLeafSecondChecked; }
            set
            {
                if (value == blueLeafSecondChecked) return;
                blueLeafSecondChecked = value;
                RaisePropertyChanged(BlueLeafSecondCheckedProperty);
            }
        }

        public bool? NavyBlueLeafSecondChecked
        {
            get { return navyBlueLeafSecondChecked; }
            set
            {
                if (value == navyBlueLeafSecondChecked) return;
                navyBlueLeafSecondChecked = value;
                RaisePropertyChanged(NavyBlueLeafSecondCheckedProperty);
            }
        }

        public bool? GreenLeafSecondChecked
        {
            get { return greenLeafSecondChecked; }
            set
            {
                if (value == greenLeafSecondChecked) return;
                greenLeafSecondChecked = value;
                RaisePropertyChanged(GreenLeafSecondCheckedProperty);
            }
        }

        public bool? BlackLeafSecondChecked
        {
            get { return blackLeafSecondChecked; }
            set
            {
                if (value == blackLeafSecondChecked) return;
                blackLeafSecondChecked = value;
                RaisePropertyChanged(BlackLeafSecondCheckedProperty);
            }
        }

        /// <summary>
        /// The first of the twelve "Main" leaf colour properties. It follows the same early-return
        /// setter as the "Second" set, and it raises its own constant so the two sets notify
        /// separately.
        /// </summary>
        public bool? WhiteLeafMainChecked
        {
            get { return whiteLeafMainChecked; }
            set
            {
                if (value == whiteLeafMainChecked) return;
                whiteLeafMainChecked = value;
                RaisePropertyChanged(WhiteLeafMainCheckedProperty);
            }
        }

        public bool? CremeLeafMainChecked
        {
            get { return cremeLeafMainChecked; }
            set
            {
                if (value == cremeLeafMainChecked) return;
                cremeLeafMainChecked = value;
                RaisePropertyChanged(CremeLeafMainCheckedProperty);
            }
        }

        public bool? YellowLeafMainChecked
        {
            get { return yellowLeafMainChecked; }
            set
            {
                if (value == yellowLeafMainChecked) return;
                yellowLeafMainChecked = value;
                RaisePropertyChanged(YellowLeafMainCheckedProperty);
            }
        }

        public bool? OrangeLeafMainChecked
        {
            get { return orangeLeafMainChecked; }
            set
            {
                if (value == orangeLeafMainChecked) return;
                orangeLeafMainChecked = value;
                RaisePropertyChanged(OrangeLeafMainCheckedProperty);
            }
        }

        public bool? RedLeafMainChecked
        {
            get { return redLeafMainChecked; }
            set
            {
                if (value == redLeafMainChecked) return;
                redLeafMainChecked = value;
                RaisePropertyChanged(RedLeafMainCheckedProperty);
            }
        }

        public bool? BrownLeafMainChecked
        {
            get { return brownLeafMainChecked; }
            set
            {
                if (value == brownLeafMainChecked) return;
                brownLeafMainChecked = value;
                RaisePropertyChanged(BrownLeafMainCheckedProperty);
            }
        }

        public bool? PinkLeafMainChecked
        {
            get { return pinkLeafMainChecked; }
            set
            {
                if (value == pinkLeafMainChecked) return;
                pinkLeafMainChecked = value;
                RaisePropertyChanged(PinkLeafMainCheckedProperty);
            }
        }

        public bool? VioletLeafMainChecked
        {
            get { return violetLeafMainChecked; }
            set
            {
                if (value == violetLeafMainChecked) return;
                violetLeafMainChecked = value;
                RaisePropertyChanged(VioletLeafMainCheckedProperty);
            }
        }

        public bool? BlueLeafMainChecked
        {
            get { return blueLeafMainChecked; }
            set
            {
                if (value == blueLeafMainChecked) return;
                blueLeafMainChecked = value;
                RaisePropertyChanged(BlueLeafMainCheckedProperty);
            }
        }

        public bool? NavyBlueLeafMainChecked
        {
            get { return navyBlueLeafMainChecked; }
            set
            {
                if (value == navyBlueLeafMainChecked) return;
                navyBlueLeafMainChecked = value;
                RaisePropertyChanged(NavyBlueLeafMainCheckedProperty);
            }
        }

        public bool? GreenLeafMainChecked
        {
            get { return greenLeafMainChecked; }
            set
            {
                if (value == greenLeafMainChecked) return;
                greenLeafMainChecked = value;
                RaisePropertyChanged(GreenLeafMainCheckedProperty);
            }
        }

        public bool? BlackLeafMainChecked
        {
            get { return blackLeafMainChecked; }
            set
            {
                if (value == blackLeafMainChecked) return;
                blackLeafMainChecked = value;
                RaisePropertyChanged(BlackLeafMainCheckedProperty);
            }
        }

        /// <summary>
        /// Read by CreateFlowersTimeConditions as month 4 in plant.FlowerTimeList. True keeps
        /// plants that flower in April, and false adds a test excluding them.
        /// </summary>
        public bool? AprilFlowerChecked
        {
            get { return aprilFlowerChecked; }
            set
            {
                if (value == aprilFlowerChecked) return;
                aprilFlowerChecked = value;
                RaisePropertyChanged(AprilFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// Read by CreateFruitsTimeConditions as month 4 in plant.FruitTimeList. The number is the
        /// month's position, with January as 1.
        /// </summary>
        public bool? AprilFruitChecked
        {
            get { return aprilFruitChecked; }
            set
            {
                if (value == aprilFruitChecked) return;
                aprilFruitChecked = value;
                RaisePropertyChanged(AprilFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Month 8 in CreateFlowersTimeConditions. When set together with other true months it
        /// joins the same Or group, so flowering in any one of them is enough.
        /// </summary>
        public bool? AugustFlowerChecked
        {
            get { return augustFlowerChecked; }
            set
            {
                if (value == augustFlowerChecked) return;
                augustFlowerChecked = value;
                RaisePropertyChanged(AugustFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// Month 8 in CreateFruitsTimeConditions, tested with Contains on FruitTimeList.
        /// </summary>
        public bool? AugustFruitChecked
        {
            get { return augustFruitChecked; }
            set
            {
                if (value == augustFruitChecked) return;
                augustFruitChecked = value;
                RaisePropertyChanged(AugustFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Read by CreateFlowersColorConditions as PlantColors.Black, compared with == against the
        /// plant's single FlowerColor value.
        /// </summary>
        public bool? BlackFlowerChecked
        {
            get { return blackFlowerChecked; }
            set
            {
                if (value == blackFlowerChecked) return;
                blackFlowerChecked = value;
                RaisePropertyChanged(BlackFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// Read by CreateFruitsColorConditions as PlantColors.Black against plant.FruitColor.
        /// </summary>
        public bool? BlackFruitChecked
        {
            get { return blackFruitChecked; }
            set
            {
                if (value == blackFruitChecked) return;
                blackFruitChecked = value;
                RaisePropertyChanged(BlackFruitCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Blue in the flower colour builder. It is kept apart from
        /// NavyBlueFlowerChecked, which maps to PlantColors.NavyBlue.
        /// </summary>
        public bool? BlueFlowerChecked
        {
            get { return blueFlowerChecked; }
            set
            {
                if (value == blueFlowerChecked) return;
                blueFlowerChecked = value;
                RaisePropertyChanged(BlueFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Blue in the fruit colour builder. It is separate from NavyBlueFruitChecked.
        /// </summary>
        public bool? BlueFruitChecked
        {
            get { return blueFruitChecked; }
            set
            {
                if (value == blueFruitChecked) return;
                blueFruitChecked = value;
                RaisePropertyChanged(BlueFruitCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Brown, tested on FlowerColor.
        /// </summary>
        public bool? BrownFlowerChecked
        {
            get { return brownFlowerChecked; }
            set
            {
                if (value == brownFlowerChecked) return;
                brownFlowerChecked = value;
                RaisePropertyChanged(BrownFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Brown, tested on FruitColor.
        /// </summary>
        public bool? BrownFruitChecked
        {
            get { return brownFruitChecked; }
            set
            {
                if (value == brownFruitChecked) return;
                brownFruitChecked = value;
                RaisePropertyChanged(BrownFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Read by CreateShapeConditions as PlantShapes.Column.
        /// </summary>
        public bool? ColumnedShapeChecked
        {
            get { return columnedShapeChecked; }
            set
            {
                if (value == columnedShapeChecked) return;
                columnedShapeChecked = value;
                RaisePropertyChanged(ColumnedShapeCheckedProperty);
            }
        }

        /// <summary>
        /// Read by CreateTypeConditions as PlantTypes.Coniferus, the enum member's own spelling.
        /// </summary>
        public bool? ConiferousChecked
        {
            get { return coniferousChecked; }
            set
            {
                if (value == coniferousChecked) return;
                coniferousChecked = value;
                RaisePropertyChanged(ConiferousCheckedProperty);
            }
        }

        /// <summary>
        /// Read by CreateTypeConditions as PlantTypes.ConiferousGrafted. This is a separate
        /// PlantType value from the one ConiferousChecked matches, so a plant satisfies at most one
        /// of the two.
        /// </summary>
        public bool? ConiferousGraftedChecked
        {
            get { return coniferousGraftedChecked; }
            set
            {
                if (value == coniferousGraftedChecked) return;
                coniferousGraftedChecked = value;
                RaisePropertyChanged(ConiferousGraftedCheckedProperty);
            }
        }

        /// <summary>
        /// Builds a new tree on every get. Nothing is cached, so two reads return distinct objects,
        /// each reflecting the values at that moment. The ten category results are joined under one
        /// GroupAndCondition in a fixed order, with base conditions first and flower months last. A
        /// category with no choices still adds its empty group. For example, SunnyChecked = true
        /// and RedFlowerChecked = true give a top And holding an Or with the FullSun test, an Or
        /// with the Red flower test, and empty groups from the other eight builders.
        /// </summary>
        public IPlantGroupCondition CreatedCondition
        {
            get
            {
                // A GroupAndCondition is returned as IPlantGroupCondition, so callers only see the
                // interface and cannot rely on the concrete group type.
                GroupAndCondition result = new GroupAndCondition();
                result.AddCondition(CreateBaseConditions());
                result.AddCondition(CreateTypeConditions());
                result.AddCondition(CreateShapeConditions());
                result.AddCondition(CreatePositionConditions());
                result.AddCondition(CreateSoilConditions());
                result.AddCondition(CreateWaterConditions());
                result.AddCondition(CreateFruitsColorConditions());
                result.AddCondition(CreateFlowersColorConditions());
                result.AddCondition(CreateFruitsTimeConditions());
                result.AddCondition(CreateFlowersTimeConditions());
                return result;
            }
        }

        /// <summary>
        /// Maps the three light choices onto PlantPositions values held in PositionList. Because
        /// the test is Contains, a plant listing both FullSun and HalfSun matches either choice.
        /// The result takes one of three shapes: the Or group when only true choices exist, the And
        /// group when only false choices (or none) exist, or the And group with the Or group nested
        /// inside when both exist. For example, Sunny = true and Shady = false give And{ not
        /// Shaded, Or{ FullSun } }.
        /// </summary>
        private PlantCondition CreatePositionConditions()
        {
            GroupOrCondition baseCondition = new GroupOrCondition();
            GroupAndCondition baseNotCondition= new GroupAndCondition();
            
            // Sunny, SemiSunny and Shady map to FullSun, HalfSun and Shaded. The choice values are
            // read once here, when the tree is built.
            AddPlantConditionToGroup(baseCondition,baseNotCondition,SunnyChecked, plant => plant.PositionList.Contains(PlantPositions.FullSun));
            AddPlantConditionToGroup(baseCondition, baseNotCondition, SemiSunnyChecked, plant => plant.PositionList.Contains(PlantPositions.HalfSun));
            AddPlantConditionToGroup(baseCondition, baseNotCondition, ShadyChecked, plant => plant.PositionList.Contains(PlantPositions.Shaded));

            // With yes- and no-choices both set, a plant must hold one of the yes-choices and none
            // of the no-choices.
            if (baseNotCondition.HasChildren && baseCondition.HasChildren)
            {
                // The Or group is added as one child of the And group. The returned object is
                // therefore the And group, and the true choices count as a single member of it.
                baseNotCondition.AddCondition(baseCondition);
                return baseNotCondition;
            }
            // Reached when at most one of the groups has children. If no light choice was set at
            // all, the empty And group is returned.
            if (baseCondition.HasChildren) return baseCondition;
            return baseNotCondition;
        }

        /// <summary>
        /// Months are the numbers 1 to 12, with January as 1. Each true month adds a Contains test
        /// on FlowerTimeList to the Or group, and each false month adds an exclusion to the And
        /// group. For example, May = true, June = true and December = false give And{ not 12, Or{
        /// 5, 6 } }. A plant flowering in May and December then fails on the December test.
        /// </summary>
        private PlantCondition CreateFlowersTimeConditions()
        {
            GroupOrCondition baseCondition = new GroupOrCondition();
            GroupAndCondition baseNotCondition= new GroupAndCondition();
            
            AddPlantConditionToGroup(baseCondition,baseNotCondition,JanuaryFlowerChecked, plant => plant.FlowerTimeList.Contains(1));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,FebruaryFlowerChecked, plant => plant.FlowerTimeList.Contains(2));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,MarchFlowerChecked, plant => plant.FlowerTimeList.Contains(3));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,AprilFlowerChecked, plant => plant.FlowerTimeList.Contains(4));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,MayFlowerChecked, plant => plant.FlowerTimeList.Contains(5));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,JuneFlowerChecked, plant => plant.FlowerTimeList.Contains(6));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,JulyFlowerChecked, plant => plant.FlowerTimeList.Contains(7));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,AugustFlowerChecked, plant => plant.FlowerTimeList.Contains(8));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,SeptemberFlowerChecked, plant => plant.FlowerTimeList.Contains(9));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,OctoberFlowerChecked, plant => plant.FlowerTimeList.Contains(10));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,NovemberFlowerChecked, plant => plant.FlowerTimeList.Contains(11));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,DecemberFlowerChecked, plant => plant.FlowerTimeList.Contains(12));
            
            // The same three-way combination as in the position builder. It is repeated so that
            // months alone, exclusions alone, or both produce the matching tree.
            if (baseNotCondition.HasChildren && baseCondition.HasChildren)
            {
                baseNotCondition.AddCondition(baseCondition);
                return baseNotCondition;
            }
            if (baseCondition.HasChildren) return baseCondition;
            return baseNotCondition;
        }

        /// <summary>
        /// Mirrors CreateFlowersTimeConditions but tests FruitTimeList, so flowering and fruiting
        /// months are filtered independently. Each category result lands as its own child of the
        /// top And group.
        /// </summary>
        private PlantCondition CreateFruitsTimeConditions()
        {

            GroupOrCondition baseCondition = new GroupOrCondition();
            GroupAndCondition baseNotCondition = new GroupAndCondition();
            
            AddPlantConditionToGroup(baseCondition, baseNotCondition, JanuaryFruitChecked, plant => plant.FruitTimeList.Contains(1));
            AddPlantConditionToGroup(baseCondition, baseNotCondition, FebruaryFruitChecked, plant => plant.FruitTimeList.Contains(2));
            AddPlantConditionToGroup(baseCondition, baseNotCondition, MarchFruitChecked, plant => plant.FruitTimeList.Contains(3));
            AddPlantConditionToGroup(baseCondition, baseNotCondition, AprilFruitChecked, plant => plant.FruitTimeList.Contains(4));
            // MayFruitChecked is month 5. Its setter raises MayFruitPropertyProperty, whose value
            // is MayFruitChecked.
            AddPlantConditionToGroup(baseCondition, baseNotCondition, MayFruitChecked, plant => plant.FruitTimeList.Contains(5));
            AddPlantConditionToGroup(baseCondition, baseNotCondition, JuneFruitChecked, plant => plant.FruitTimeList.Contains(6));
            AddPlantConditionToGroup(baseCondition, baseNotCondition, JulyFruitChecked, plant => plant.FruitTimeList.Contains(7));
            AddPlantConditionToGroup(baseCondition, baseNotCondition, AugustFruitChecked, plant => plant.FruitTimeList.Contains(8));
            AddPlantConditionToGroup(baseCondition, baseNotCondition, SeptemberFruitChecked, plant => plant.FruitTimeList.Contains(9));
            AddPlantConditionToGroup(baseCondition, baseNotCondition, OctoberFruitChecked, plant => plant.FruitTimeList.Contains(10));
            AddPlantConditionToGroup(baseCondition, baseNotCondition, NovemberFruitChecked, plant => plant.FruitTimeList.Contains(11));
            AddPlantConditionToGroup(baseCondition, baseNotCondition, DecemberFruitChecked, plant => plant.FruitTimeList.Contains(12));
            
            // The same combination rule: with both true and false months set, the plant must avoid
            // every false month and carry at least one true month in FruitTimeList.
            if (baseNotCondition.HasChildren && baseCondition.HasChildren)
            {
                baseNotCondition.AddCondition(baseCondition);
                return baseNotCondition;
            }
            if (baseCondition.HasChildren) return baseCondition;
            return baseNotCondition;
        }

        /// <summary>
        /// Compares one FlowerColor value with ==, not a list. Two true colours are therefore
        /// alternatives, and a plant matches through its single colour. All twelve colour choices
        /// map one to one to PlantColors members in the order shown. For example, Red = true, Pink
        /// = true and White = false give And{ not White, Or{ Pink, Red } }.
        /// </summary>
        private PlantCondition CreateFlowersColorConditions()
        {
            GroupOrCondition baseCondition = new GroupOrCondition();
            GroupAndCondition baseNotCondition= new GroupAndCondition();

            AddPlantConditionToGroup(baseCondition,baseNotCondition,GreenFlowerChecked, plant => plant.FlowerColor == PlantColors.Green);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,BlackFlowerChecked, plant => plant.FlowerColor == PlantColors.Black);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,BlueFlowerChecked, plant => plant.FlowerColor == PlantColors.Blue);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,BrownFlowerChecked, plant => plant.FlowerColor == PlantColors.Brown);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,CremeFlowerChecked, plant => plant.FlowerColor == PlantColors.Creme);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,NavyBlueFlowerChecked, plant => plant.FlowerColor == PlantColors.NavyBlue);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,OrangeFlowerChecked, plant => plant.FlowerColor == PlantColors.Orange);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,PinkFlowerChecked, plant => plant.FlowerColor == PlantColors.Pink);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,RedFlowerChecked, plant => plant.FlowerColor == PlantColors.Red);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,VioletFlowerChecked, plant => plant.FlowerColor == PlantColors.Violet);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,WhiteFlowerChecked, plant => plant.FlowerColor == PlantColors.White);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,YellowFlowerChecked, plant => plant.FlowerColor == PlantColors.Yellow);
            
            // A colour that is both excluded and requested cannot be expressed here, because one
            // property holds one tri-state value. The nested form only mixes different colours.
            if (baseNotCondition.HasChildren && baseCondition.HasChildren)
            {
                baseNotCondition.AddCondition(baseCondition);
                return baseNotCondition;
            }
            if (baseCondition.HasChildren) return baseCondition;
            return baseNotCondition;
        }

        /// <summary>
        /// Same structure as the flower colour builder, applied to plant.FruitColor. Fruit and
        /// flower colours are separate categories in CreatedCondition, so red flowers and black
        /// fruit can be asked for together.
        /// </summary>
        private PlantCondition CreateFruitsColorConditions()
        {

            GroupOrCondition baseCondition = new GroupOrCondition();
            GroupAndCondition baseNotCondition = new GroupAndCondition();

            AddPlantConditionToGroup(baseCondition, baseNotCondition, GreenFruitChecked, plant => plant.FruitColor == PlantColors.Green);
            AddPlantConditionToGroup(baseCondition, baseNotCondition, BlackFruitChecked, plant => plant.FruitColor == PlantColors.Black);
            AddPlantConditionToGroup(baseCondition, baseNotCondition, BlueFruitChecked, plant => plant.FruitColor == PlantColors.Blue);
            AddPlantConditionToGroup(baseCondition, baseNotCondition, BrownFruitChecked, plant => plant.FruitColor == PlantColors.Brown);
            AddPlantConditionToGroup(baseCondition, baseNotCondition, CremeFruitChecked, plant => plant.FruitColor == PlantColors.Creme);
            AddPlantConditionToGroup(baseCondition, baseNotCondition, NavyBlueFruitChecked, plant => plant.FruitColor == PlantColors.NavyBlue);
            AddPlantConditionToGroup(baseCondition, baseNotCondition, OrangeFruitChecked, plant => plant.FruitColor == PlantColors.Orange);
            AddPlantConditionToGroup(baseCondition, baseNotCondition, PinkFruitChecked, plant => plant.FruitColor == PlantColors.Pink);
            AddPlantConditionToGroup(baseCondition, baseNotCondition, RedFruitChecked, plant => plant.FruitColor == PlantColors.Red);
            AddPlantConditionToGroup(baseCondition, baseNotCondition, VioletFruitChecked, plant => plant.FruitColor == PlantColors.Violet);
            AddPlantConditionToGroup(baseCondition, baseNotCondition, WhiteFruitChecked, plant => plant.FruitColor == PlantColors.White);
            AddPlantConditionToGroup(baseCondition, baseNotCondition, YellowFruitChecked, plant => plant.FruitColor == PlantColors.Yellow);
            // The combination uses the same HasChildren checks as the other builders that keep
            // both groups.
            if (baseNotCondition.HasChildren && baseCondition.HasChildren)
            {
                baseNotCondition.AddCondition(baseCondition);
                return baseNotCondition;
            }
            if (baseCondition.HasChildren) return baseCondition;
            return baseNotCondition;
        }

        /// <summary>
        /// SoilWet is a single SoilWetness value, so the four choices are alternatives. For
        /// example, Wet = true and VeryWet = true match a plant whose value is either ToleratesWet
        /// or ToleratesVeryWet. FloodedTolerance, DroughtTolerance, VeryWetSoil and WetSoil map to
        /// ToleratesFlooding, ToleratesDry, ToleratesVeryWet and ToleratesWet.
        /// </summary>
        private PlantCondition CreateWaterConditions()
        {
            GroupOrCondition baseCondition = new GroupOrCondition();
            GroupAndCondition baseNotCondition= new GroupAndCondition();
            
            AddPlantConditionToGroup(baseCondition,baseNotCondition,FloodedToleranceChecked, plant => plant.SoilWet == SoilWetness.ToleratesFlooding);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,DroughtToleranceChecked, plant => plant.SoilWet == SoilWetness.ToleratesDry);
            AddPlantConditionToGroup(baseCondition,baseNotCondition, VeryWetSoilChecked, plant => plant.SoilWet == SoilWetness.ToleratesVeryWet);
            AddPlantConditionToGroup(baseCondition,baseNotCondition, WetSoilChecked, plant => plant.SoilWet == SoilWetness.ToleratesWet);

            // Both groups are kept when both have children, in the same way as the position, month
            // and colour builders.
            if (baseNotCondition.HasChildren && baseCondition.HasChildren)
            {
                baseNotCondition.AddCondition(baseCondition);
                return baseNotCondition;
            }
            if (baseCondition.HasChildren) return baseCondition;
            return baseNotCondition;
        }

        /// <summary>
        /// Maps five soil choices to SoilTypes tested with Contains on SoilTypeList, with
        /// NeutralChecked matching SoilTypes.Mild. Only one group is returned: the Or group
        /// whenever any soil choice is true, otherwise the And group. False soil choices therefore
        /// affect the result only when no soil choice is true. For example, Sour = true and
        /// Alkaline = false return Or{ Sour } alone.
        /// </summary>
        private PlantCondition CreateSoilConditions()
        {
            GroupOrCondition baseCondition = new GroupOrCondition();
            GroupAndCondition baseNotCondition= new GroupAndCondition();
            AddPlantConditionToGroup(baseCondition,baseNotCondition,SourChecked, plant => plant.SoilTypeList.Contains(SoilTypes.Sour));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,SemiSourChecked,plant=> plant.SoilTypeList.Contains(SoilTypes.SemiSour));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,TolerantChecked, plant => plant.SoilTypeList.Contains(SoilTypes.Tolerant));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,AlkalineChecked, plant=> plant.SoilTypeList.Contains(SoilTypes.Alkaline));
            AddPlantConditionToGroup(baseCondition,baseNotCondition,NeutralChecked, plant=> plant.SoilTypeList.Contains(SoilTypes.Mild));
            // The cast gives the conditional operator a common type. Its two branches are
            // GroupOrCondition and GroupAndCondition, and neither converts to the other.
            return baseCondition.HasChildren ? (PlantCondition)baseCondition : baseNotCondition;
        }

        /// <summary>
        /// PlantType is one value per plant, compared with ==, so the ten type choices are
        /// alternatives. As in the soil builder, one group is returned: the Or group when any type
        /// is true, otherwise the And group of excluded types.
        /// </summary>
        private PlantCondition CreateTypeConditions()
        {
            GroupOrCondition baseCondition = new GroupOrCondition();
            GroupAndCondition baseNotCondition= new GroupAndCondition();
            
            AddPlantConditionToGroup(baseCondition,baseNotCondition,ConiferousChecked, plant => plant.PlantType == PlantTypes.Coniferus);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,ConiferousGraftedChecked, plant => plant.PlantType == PlantTypes.ConiferousGrafted);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,LeafyChecked, plant => plant.PlantType == PlantTypes.Leafy);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,PerennialChecked, plant => plant.PlantType == PlantTypes.Perennial);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,GrassChecked, plant => plant.PlantType == PlantTypes.Grass);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,HerbChecked, plant => plant.PlantType == PlantTypes.Herb);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,EricaceousChecked, plant => plant.PlantType == PlantTypes.Ericaceous);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,ClimberChecked, plant => plant.PlantType == PlantTypes.Climber);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,FruityChecked, plant => plant.PlantType == PlantTypes.Fruity);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,RoseChecked, plant => plant.PlantType == PlantTypes.Rose);
            // When no type choice is set, this returns an empty GroupAndCondition, which still
            // becomes a child of the top group in CreatedCondition.
            return baseCondition.HasChildren ? (PlantCondition)baseCondition : baseNotCondition;
        }

        /// <summary>
        /// Routes one tri-state choice. Null adds nothing, true adds SimpleBoolCondition(selector,
        /// true) to the Or group, and false adds SimpleBoolCondition(selector, false) to the And
        /// group. The else binds to the inner if, so a null choice never reaches the false branch.
        /// The method mutates both groups passed in and returns nothing. The caller inspects
        /// HasChildren afterwards to decide how to combine them.
        /// </summary>
        private void AddPlantConditionToGroup(GroupOrCondition baseCondition,GroupAndCondition baseNotCondition,bool? valueChecked, Func<Plant, bool> selector)
        {
            if (valueChecked != null)
                if (valueChecked.Value)
                    baseCondition.AddCondition(new SimpleBoolCondition(selector, true));
                else
                    baseNotCondition.AddCondition(new SimpleBoolCondition(selector, false));
        }

        /// <summary>
        /// One Shape value per plant, compared with ==. The mapping is not always by identical
        /// names: HangingOverShapeChecked maps to PlantShapes.Hanging, ColumnedShapeChecked to
        /// Column and RamblingShapeChecked to Climbing. Like the soil and type builders it returns
        /// a single group, the Or group when any shape is true.
        /// </summary>
        private PlantCondition CreateShapeConditions()
        {
            GroupOrCondition baseCondition = new GroupOrCondition();
            GroupAndCondition baseNotCondition= new GroupAndCondition();

            AddPlantConditionToGroup(baseCondition,baseNotCondition, NarrowConicalShapeChecked, plant => plant.Shape == PlantShapes.NarrowConical);
            AddPlantConditionToGroup(baseCondition,baseNotCondition, WideConicalShapeChecked, plant => plant.Shape == PlantShapes.WideConical);
            AddPlantConditionToGroup(baseCondition,baseNotCondition, InverselyConicalShapeChecked, plant => plant.Shape == PlantShapes.InverselyConical);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,RoundShapeChecked, plant => plant.Shape == PlantShapes.Round);
            AddPlantConditionToGroup(baseCondition,baseNotCondition,HangingOverShapeChecked, plant => plant.Shape == PlantShapes.Hanging);
            AddPlantConditionToGroup(baseCondition,baseNotCondition, CreepingShapeChecked, plant => plant.Shape == PlantShapes.Creeping);
            AddPlantConditionToGroup(baseCondition, baseNotCondition,ColumnedShapeChecked, plant => plant.Shape == PlantShapes.Column);
            AddPlantConditionToGroup(baseCondition,baseNotCondition, RamblingShapeChecked, plant => plant.Shape == PlantShapes.Climbing);
            AddPlantConditionToGroup(baseCondition,baseNotCondition, IrregularShapeChecked, plant => plant.Shape == PlantShapes.Irregular);

            return baseCondition.HasChildren ? (PlantCondition)baseCondition : baseNotCondition;
        }

        /// <summary>
        /// Always returns one GroupAndCondition. Each filled field adds one child, and nothing is
        /// nested. Unlike the category builders, a false flag here is not moved to a separate
        /// group; it adds a test expecting false. The groups produced here and by the category
        /// builders all end up inside the top And group of CreatedCondition.
        /// </summary>
        private PlantCondition CreateBaseConditions()
        {
            GroupAndCondition result= new GroupAndCondition();
            // string.IsNullOrEmpty skips both null and "", so setting the text back to "" removes
            // the test on the next build.
            if (!string.IsNullOrEmpty(ProductNameText))
            {
                // The current ProductNameText is passed in as a value when the tree is built,
                // while the plant field is read through the selector. Editing the filter
                // afterwards does not alter this condition.
                result.AddCondition(new SimpleStringContainCondition(plant =>  plant.ProductName, ProductNameText));
            }
            if (!string.IsNullOrEmpty(PolishNameText))
            {
                // The same pattern as the product name, applied to plant.PolishName with
                // PolishNameText.
                result.AddCondition(new SimpleStringContainCondition(plant =>  plant.PolishName, PolishNameText));
            }
            if (!string.IsNullOrEmpty(DescriptionText))
            {
                // The same pattern again, applied to plant.Description with DescriptionText.
                result.AddCondition(new SimpleStringContainCondition(plant =>  plant.Description, DescriptionText));
            }
            // The expected value comes straight from the choice: true wants plant.Pbr true, and
            // false wants it false. Null adds no test.
            if (PbrChecked != null)
                result.AddCondition(new SimpleBoolCondition(plant => plant.Pbr, PbrChecked.Value));
            // The same tri-state handling as Pbr, tested on plant.Evergreen.
            if (EvergreenChecked != null)
                result.AddCondition(new SimpleBoolCondition(plant => plant.Evergreen, EvergreenChecked.Value));

            // The range test is added as soon as either end is set, and the unset end is passed as
            // null. For example, Height10YFrom = 1.5 with Height10YTill left null adds
            // DoubleBetweenCondition(Height10Y, 1.5, null).
            if (Height10YFrom != null || Height10YTill != null)
            {

                result.AddCondition(new DoubleBetweenCondition(plant => plant.Height10Y, Height10YFrom, Height10YTill));
            }

            // The HeightMax pair is tested on plant.HeightFinal. The filter and plant field names
            // differ, so a rename on either side must keep this mapping.
            if (HeightMaxFrom != null || HeightMaxTill != null)
                result.AddCondition(new DoubleBetweenCondition(plant => plant.HeightFinal, HeightMaxFrom, HeightMaxTill));

            // The Width10Y pair is tested on plant.Width10Y, built the same way as the height
            // range.
            if (Width10YFrom != null || Width10YTill != null)
                result.AddCondition(new DoubleBetweenCondition(plant => plant.Width10Y, Width10YFrom, Width10YTill));

            // The WidthMax pair is tested on plant.WidthFinal, the width counterpart of
            // HeightFinal.
            if (WidthMaxFrom != null || WidthMaxTill != null)
                result.AddCondition(new DoubleBetweenCondition(plant => plant.WidthFinal, WidthMaxFrom, WidthMaxTill));

            // One filter value with two plant selectors: the plant's DistanceBetweenFrom and
            // DistanceBetweenTo are both handed to DoubleInsideCondition along with
            // DistanceBetweenAbout. The nullable value is passed as is, and this line runs only
            // when it is non-null.
            if (DistanceBetweenAbout != null)
                result.AddCondition(new DoubleInsideCondition(plant => plant.DistanceBetweenFrom, plant => plant.DistanceBetweenTo, DistanceBetweenAbout));
            return result;
        }

        /// <summary>
        /// Read by CreateTypeConditions as PlantTypes.Climber. This is a plant type choice,
        /// separate from RamblingShapeChecked, which matches PlantShapes.Climbing.
        /// </summary>
        public bool? ClimberChecked
        {
            get { return climberChecked; }
            set
            {
                if (value == climberChecked) return;
                climberChecked = value;
                RaisePropertyChanged(ClimberCheckedProperty);
            }
        }

        /// <summary>
        /// Read by CreateShapeConditions as PlantShapes.Creeping.
        /// </summary>
        public bool? CreepingShapeChecked
        {
            get { return creepingShapeChecked; }
            set
            {
                if (value == creepingShapeChecked) return;
                creepingShapeChecked = value;
                RaisePropertyChanged(CreepingShapeCheckedProperty);
            }
        }

        /// <summary>
        /// Read by CreateTypeConditions as PlantTypes.Rose. It joins the same Or group as the other
        /// true type choices.
        /// </summary>
        public bool? RoseChecked
        {
            get { return roseChecked; }
            set
            {
                if (value == roseChecked) return;
                roseChecked = value;
                RaisePropertyChanged(RoseCheckedProperty);
            }
        }

        /// <summary>
        /// Read by CreateTypeConditions as PlantTypes.Fruity. This is a plant type choice and is
        /// not linked to any FruitChecked month or colour property.
        /// </summary>
        public bool? FruityChecked
        {
            get { return fruityChecked; }
            set
            {
                if (value == fruityChecked) return;
                fruityChecked = value;
                RaisePropertyChanged(FruityCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Creme in the flower colour builder.
        /// </summary>
        public bool? CremeFlowerChecked
        {
            get { return cremeFlowerChecked; }
            set
            {
                if (value == cremeFlowerChecked) return;
                cremeFlowerChecked = value;
                RaisePropertyChanged(CremeFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Creme in the fruit colour builder.
        /// </summary>
        public bool? CremeFruitChecked
        {
            get { return cremeFruitChecked; }
            set
            {
                if (value == cremeFruitChecked) return;
                cremeFruitChecked = value;
                RaisePropertyChanged(CremeFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Month 12 in CreateFlowersTimeConditions.
        /// </summary>
        public bool? DecemberFlowerChecked
        {
            get { return decemberFlowerChecked; }
            set
            {
                if (value == decemberFlowerChecked) return;
                decemberFlowerChecked = value;
                RaisePropertyChanged(DecemberFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// Month 12 in CreateFruitsTimeConditions.
        /// </summary>
        public bool? DecemberFruitChecked
        {
            get { return decemberFruitChecked; }
            set
            {
                if (value == decemberFruitChecked) return;
                decemberFruitChecked = value;
                RaisePropertyChanged(DecemberFruitCheckedProperty);
            }
        }

        /// <summary>
        /// == on strings compares content, so assigning an equal string built elsewhere raises
        /// nothing. The value feeds a contains test on plant.Description.
        /// </summary>
        public string DescriptionText
        {
            get { return descriptionText; }
            set
            {
                if (value == descriptionText) return;
                descriptionText = value;
                RaisePropertyChanged(DescriptionTextProperty);
            }
        }

        /// <summary>
        /// double? equality is used for the early return. A NaN never equals the stored value, so
        /// assigning NaN raises a notification every time.
        /// </summary>
        public double? DistanceBetweenAbout
        {
            get { return distanceBetweenAbout; }
            set
            {
                if (value == distanceBetweenAbout) return;
                distanceBetweenAbout = value;
                RaisePropertyChanged(DistanceBetweenAboutProperty);

            }
        }

        /// <summary>
        /// Maps to SoilWetness.ToleratesDry in CreateWaterConditions.
        /// </summary>
        public bool? DroughtToleranceChecked
        {
            get { return droughtToleranceChecked; }
            set
            {
                if (value == droughtToleranceChecked) return;
                droughtToleranceChecked = value;
                RaisePropertyChanged(DroughtToleranceCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to PlantTypes.Ericaceous in CreateTypeConditions.
        /// </summary>
        public bool? EricaceousChecked
        {
            get { return ericaceousChecked; }
            set
            {
                if (value == ericaceousChecked) return;
                ericaceousChecked = value;
                RaisePropertyChanged(EricaceousCheckedProperty);
            }
        }

        /// <summary>
        /// Tri-state flag tested directly against plant.Evergreen in CreateBaseConditions.
        /// </summary>
        public bool? EvergreenChecked
        {
            get { return evergreenChecked; }
            set
            {
                if (value == evergreenChecked) return;
                evergreenChecked = value;
                RaisePropertyChanged(EvergreenCheckedProperty);
            }
        }

        /// <summary>
        /// Month 2 in CreateFlowersTimeConditions.
        /// </summary>
        public bool? FebruaryFlowerChecked
        {
            get { return februaryFlowerChecked; }
            set
            {
                if (value == februaryFlowerChecked) return;
                februaryFlowerChecked = value;
                RaisePropertyChanged(FebruaryFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// Month 2 in CreateFruitsTimeConditions.
        /// </summary>
        public bool? FebruaryFruitChecked
        {
            get { return februaryFruitChecked; }
            set
            {
                if (value == februaryFruitChecked) return;
                februaryFruitChecked = value;
                RaisePropertyChanged(FebruaryFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to SoilWetness.ToleratesFlooding in CreateWaterConditions.
        /// </summary>
        public bool? FloodedToleranceChecked
        {
            get { return floodedToleranceChecked; }
            set
            {
                if (value == floodedToleranceChecked) return;
                floodedToleranceChecked = value;
                RaisePropertyChanged(FloodedToleranceCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to PlantTypes.Grass in CreateTypeConditions.
        /// </summary>
        public bool? GrassChecked
        {
            get { return grassChecked; }
            set
            {
                if (value == grassChecked) return;
                grassChecked = value;
                RaisePropertyChanged(GrassCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Green, the first colour added in the flower colour builder.
        /// </summary>
        public bool? GreenFlowerChecked
        {
            get { return greenFlowerChecked; }
            set
            {
                if (value == greenFlowerChecked) return;
                greenFlowerChecked = value;
                RaisePropertyChanged(GreenFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Green in the fruit colour builder.
        /// </summary>
        public bool? GreenFruitChecked
        {
            get { return greenFruitChecked; }
            set
            {
                if (value == greenFruitChecked) return;
                greenFruitChecked = value;
                RaisePropertyChanged(GreenFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to PlantShapes.Hanging in CreateShapeConditions.
        /// </summary>
        public bool? HangingOverShapeChecked
        {
            get { return hangingOverShapeChecked; }
            set
            {
                if (value == hangingOverShapeChecked) return;
                hangingOverShapeChecked = value;
                RaisePropertyChanged(HangingOverShapeCheckedProperty);
            }
        }

        /// <summary>
        /// The lower end of the Height10Y range. Setting it alone is enough to add the range test.
        /// </summary>
        public double? Height10YFrom
        {
            get { return height10YFrom; }
            set
            {
                if (value == height10YFrom) return;
                height10YFrom = value;
                RaisePropertyChanged(Height10YFromProperty);
            }
        }

        /// <summary>
        /// The upper end of the Height10Y range. It is passed to DoubleBetweenCondition as the
        /// third argument.
        /// </summary>
        public double? Height10YTill
        {
            get { return height10YTill; }
            set
            {
                if (value == height10YTill) return;
                height10YTill = value;
                RaisePropertyChanged(Height10YTillProperty);
            }
        }

        /// <summary>
        /// The lower end of the range tested on plant.HeightFinal.
        /// </summary>
        public double? HeightMaxFrom
        {
            get { return heightMaxFrom; }
            set
            {
                if (value == heightMaxFrom) return;
                heightMaxFrom = value;
                RaisePropertyChanged(HeightMaxFromProperty);
            }
        }

        /// <summary>
        /// The upper end of the range tested on plant.HeightFinal.
        /// </summary>
        public double? HeightMaxTill
        {
            get { return heightMaxTill; }
            set
            {
                if (value == heightMaxTill) return;
                heightMaxTill = value;
                RaisePropertyChanged(HeightMaxTillProperty);
            }
        }

        /// <summary>
        /// Maps to PlantTypes.Herb in CreateTypeConditions.
        /// </summary>
        public bool? HerbChecked
        {
            get { return herbChecked; }
            set
            {
                if (value == herbChecked) return;
                herbChecked = value;
                RaisePropertyChanged(HerbCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to PlantShapes.InverselyConical in CreateShapeConditions.
        /// </summary>
        public bool? InverselyConicalShapeChecked
        {
            get { return inverselyConicalShapeChecked; }
            set
            {
                if (value == inverselyConicalShapeChecked) return;
                inverselyConicalShapeChecked = value;
                RaisePropertyChanged(InverselyConicalShapeCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to PlantShapes.Irregular, the last shape added.
        /// </summary>
        public bool? IrregularShapeChecked
        {
            get { return irregularShapeChecked; }
            set
            {
                if (value == irregularShapeChecked) return;
                irregularShapeChecked = value;
                RaisePropertyChanged(IrregularShapeCheckedProperty);
            }
        }

        /// <summary>
        /// Month 1, the first month added in CreateFlowersTimeConditions.
        /// </summary>
        public bool? JanuaryFlowerChecked
        {
            get { return januaryFlowerChecked; }
            set
            {
                if (value == januaryFlowerChecked) return;
                januaryFlowerChecked = value;
                RaisePropertyChanged(JanuaryFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// Month 1 in CreateFruitsTimeConditions.
        /// </summary>
        public bool? JanuaryFruitChecked
        {
            get { return januaryFruitChecked; }
            set
            {
                if (value == januaryFruitChecked) return;
                januaryFruitChecked = value;
                RaisePropertyChanged(JanuaryFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Month 7 for flowering.
        /// </summary>
        public bool? JulyFlowerChecked
        {
            get { return julyFlowerChecked; }
            set
            {
                if (value == julyFlowerChecked) return;
                julyFlowerChecked = value;
                RaisePropertyChanged(JulyFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// Month 7 for fruiting.
        /// </summary>
        public bool? JulyFruitChecked
        {
            get { return julyFruitChecked; }
            set
            {
                if (value == julyFruitChecked) return;
                julyFruitChecked = value;
                RaisePropertyChanged(JulyFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Month 6 for flowering.
        /// </summary>
        public bool? JuneFlowerChecked
        {
            get { return juneFlowerChecked; }
            set
            {
                if (value == juneFlowerChecked) return;
                juneFlowerChecked = value;
                RaisePropertyChanged(JuneFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// Month 6 for fruiting.
        /// </summary>
        public bool? JuneFruitChecked
        {
            get { return juneFruitChecked; }
            set
            {
                if (value == juneFruitChecked) return;
                juneFruitChecked = value;
                RaisePropertyChanged(JuneFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Read by CreateBaseConditions against plant.ProductName. A null or empty value adds no
        /// test.
        /// </summary>
        public string ProductNameText
        {
            get { return productNameText; }
            set
            {
                productNameText = value;
                RaisePropertyChanged(ProductNameTextProperty);
            }
        }

        /// <summary>
        /// Maps to PlantTypes.Leafy in CreateTypeConditions.
        /// </summary>
        public bool? LeafyChecked
        {
            get { return leafyChecked; }
            set
            {
                if (value == leafyChecked) return;
                leafyChecked = value;
                RaisePropertyChanged(LeafyCheckedProperty);
            }
        }

        /// <summary>
        /// Month 3 for flowering.
        /// </summary>
        public bool? MarchFlowerChecked
        {
            get { return marchFlowerChecked; }
            set
            {
                if (value == marchFlowerChecked) return;
                marchFlowerChecked = value;
                RaisePropertyChanged(MarchFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// Month 3 for fruiting.
        /// </summary>
        public bool? MarchFruitChecked
        {
            get { return marchFruitChecked; }
            set
            {
                if (value == marchFruitChecked) return;
                marchFruitChecked = value;
                RaisePropertyChanged(MarchFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Month 5 for flowering.
        /// </summary>
        public bool? MayFlowerChecked
        {
            get { return mayFlowerChecked; }
            set
            {
                if (value == mayFlowerChecked) return;
                mayFlowerChecked = value;
                RaisePropertyChanged(MayFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// Month 5 for fruiting. The setter raises through MayFruitPropertyProperty, whose value is
        /// MayFruitChecked.
        /// </summary>
        public bool? MayFruitChecked
        {
            get { return mayFruitChecked; }
            set
            {
                if (value == mayFruitChecked) return;
                mayFruitChecked = value;
                RaisePropertyChanged(MayFruitPropertyProperty);
            }
        }

        /// <summary>
        /// Maps to PlantShapes.NarrowConical, the first shape added in CreateShapeConditions.
        /// </summary>
        public bool? NarrowConicalShapeChecked
        {
            get { return narrowConicalShapeChecked; }
            set
            {
                if (value == narrowConicalShapeChecked) return;
                narrowConicalShapeChecked = value;
                RaisePropertyChanged(NarrowConicalShapeCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.NavyBlue for flowers, kept apart from plain Blue.
        /// </summary>
        public bool? NavyBlueFlowerChecked
        {
            get { return navyBlueFlowerChecked; }
            set
            {
                if (value == navyBlueFlowerChecked) return;
                navyBlueFlowerChecked = value;
                RaisePropertyChanged(NavyBlueFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.NavyBlue for fruit.
        /// </summary>
        public bool? NavyBlueFruitChecked
        {
            get { return navyBlueFruitChecked; }
            set
            {
                if (value == navyBlueFruitChecked) return;
                navyBlueFruitChecked = value;
                RaisePropertyChanged(NavyBlueFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to SoilTypes.Mild in CreateSoilConditions, not to a member named after the
        /// property.
        /// </summary>
        public bool? NeutralChecked
        {
            get { return neutralChecked; }
            set
            {
                if (value == neutralChecked) return;
                neutralChecked = value;
                RaisePropertyChanged(NeutralCheckedProperty);
            }
        }

        /// <summary>
        /// Month 11 for flowering.
        /// </summary>
        public bool? NovemberFlowerChecked
        {
            get { return novemberFlowerChecked; }
            set
            {
                if (value == novemberFlowerChecked) return;
                novemberFlowerChecked = value;
                RaisePropertyChanged(NovemberFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// Month 11 for fruiting.
        /// </summary>
        public bool? NovemberFruitChecked
        {
            get { return novemberFruitChecked; }
            set
            {
                if (value == novemberFruitChecked) return;
                novemberFruitChecked = value;
                RaisePropertyChanged(NovemberFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Month 10 for flowering.
        /// </summary>
        public bool? OctoberFlowerChecked
        {
            get { return octoberFlowerChecked; }
            set
            {
                if (value == octoberFlowerChecked) return;
                octoberFlowerChecked = value;
                RaisePropertyChanged(OctoberFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// Month 10 for fruiting.
        /// </summary>
        public bool? OctoberFruitChecked
        {
            get { return octoberFruitChecked; }
            set
            {
                if (value == octoberFruitChecked) return;
                octoberFruitChecked = value;
                RaisePropertyChanged(OctoberFruitCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Orange for flowers.
        /// </summary>
        public bool? OrangeFlowerChecked
        {
            get { return orangeFlowerChecked; }
            set
            {
                if (value == orangeFlowerChecked) return;
                orangeFlowerChecked = value;
                RaisePropertyChanged(OrangeFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Orange for fruit.
        /// </summary>
        public bool? OrangeFruitChecked
        {
            get { return orangeFruitChecked; }
            set
            {
                if (value == orangeFruitChecked) return;
                orangeFruitChecked = value;
                RaisePropertyChanged(OrangeFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Tri-state flag tested directly against plant.Pbr in CreateBaseConditions.
        /// </summary>
        public bool? PbrChecked
        {
            get { return pbrChecked; }
            set
            {
                if (value == pbrChecked) return;
                pbrChecked = value;
                RaisePropertyChanged(PbrCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to PlantTypes.Perennial in CreateTypeConditions.
        /// </summary>
        public bool? PerennialChecked
        {
            get { return perennialChecked; }
            set
            {
                if (value == perennialChecked) return;
                perennialChecked = value;
                RaisePropertyChanged(PerennialCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Pink for flowers.
        /// </summary>
        public bool? PinkFlowerChecked
        {
            get { return pinkFlowerChecked; }
            set
            {
                if (value == pinkFlowerChecked) return;
                pinkFlowerChecked = value;
                RaisePropertyChanged(PinkFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Pink for fruit.
        /// </summary>
        public bool? PinkFruitChecked
        {
            get { return pinkFruitChecked; }
            set
            {
                if (value == pinkFruitChecked) return;
                pinkFruitChecked = value;
                RaisePropertyChanged(PinkFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Read by CreateBaseConditions against plant.PolishName. Empty or null adds no test.
        /// </summary>
        public string PolishNameText
        {
            get { return polishNameText; }
            set
            {
                if (value == polishNameText) return;
                polishNameText = value;
                RaisePropertyChanged(PolishNameTextProperty);
            }
        }

        /// <summary>
        /// Maps to PlantShapes.Climbing in CreateShapeConditions.
        /// </summary>
        public bool? RamblingShapeChecked
        {
            get { return ramblingShapeChecked; }
            set
            {
                if (value == ramblingShapeChecked) return;
                ramblingShapeChecked = value;
                RaisePropertyChanged(RamblingShapeCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Red for flowers.
        /// </summary>
        public bool? RedFlowerChecked
        {
            get { return redFlowerChecked; }
            set
            {
                if (value == redFlowerChecked) return;
                redFlowerChecked = value;
                RaisePropertyChanged(RedFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Red for fruit.
        /// </summary>
        public bool? RedFruitChecked
        {
            get { return redFruitChecked; }
            set
            {
                if (value == redFruitChecked) return;
                redFruitChecked = value;
                RaisePropertyChanged(RedFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to PlantShapes.Round.
        /// </summary>
        public bool? RoundShapeChecked
        {
            get { return roundShapeChecked; }
            set
            {
                if (value == roundShapeChecked) return;
                roundShapeChecked = value;
                RaisePropertyChanged(RoundShapeCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to SoilTypes.SemiSour, tested with Contains on SoilTypeList.
        /// </summary>
        public bool? SemiSourChecked
        {
            get { return semiSourChecked; }
            set
            {
                if (value == semiSourChecked) return;
                semiSourChecked = value;
                RaisePropertyChanged(SemiSourCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to PlantPositions.HalfSun in CreatePositionConditions.
        /// </summary>
        public bool? SemiSunnyChecked
        {
            get { return semiSunnyChecked; }
            set
            {
                semiSunnyChecked = value;
                RaisePropertyChanged(SemiSunnyCheckedProperty);
            }
        }

        /// <summary>
        /// Month 9 for flowering.
        /// </summary>
        public bool? SeptemberFlowerChecked
        {
            get { return septemberFlowerChecked; }
            set
            {
                if (value == septemberFlowerChecked) return;
                septemberFlowerChecked = value;
                RaisePropertyChanged(SeptemberFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// Month 9 for fruiting.
        /// </summary>
        public bool? SeptemberFruitChecked
        {
            get { return septemberFruitChecked; }
            set
            {
                if (value == septemberFruitChecked) return;
                septemberFruitChecked = value;
                RaisePropertyChanged(SeptemberFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to PlantPositions.Shaded in CreatePositionConditions.
        /// </summary>
        public bool? ShadyChecked
        {
            get { return shadyChecked; }
            set
            {
                shadyChecked = value;
                RaisePropertyChanged(ShadyCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to SoilTypes.Sour, the first soil choice added.
        /// </summary>
        public bool? SourChecked
        {
            get { return sourChecked; }
            set
            {
                if (value == sourChecked) return;
                sourChecked = value;
                RaisePropertyChanged(SourCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to PlantPositions.FullSun, the first light choice added in
        /// CreatePositionConditions.
        /// </summary>
        public bool? SunnyChecked
        {
            get { return sunnyChecked; }
            set
            {
                sunnyChecked = value;
                RaisePropertyChanged(SunnyCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to SoilTypes.Tolerant in CreateSoilConditions.
        /// </summary>
        public bool? TolerantChecked
        {
            get { return tolerantChecked; }
            set
            {
                if (value == tolerantChecked) return;
                tolerantChecked = value;
                RaisePropertyChanged(TolerantCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Violet for flowers.
        /// </summary>
        public bool? VioletFlowerChecked
        {
            get { return violetFlowerChecked; }
            set
            {
                if (value == violetFlowerChecked) return;
                violetFlowerChecked = value;
                RaisePropertyChanged(VioletFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Violet for fruit.
        /// </summary>
        public bool? VioletFruitChecked
        {
            get { return violetFruitChecked; }
            set
            {
                if (value == violetFruitChecked) return;
                violetFruitChecked = value;
                RaisePropertyChanged(VioletFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to SoilWetness.ToleratesWet in CreateWaterConditions.
        /// </summary>
        public bool? WetSoilChecked
        {
            get { return wetSoilChecked; }
            set
            {
                if (value == wetSoilChecked) return;
                wetSoilChecked = value;
                RaisePropertyChanged(WetSoilCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to SoilWetness.ToleratesVeryWet, a different SoilWetness value from the one
        /// WetSoilChecked matches.
        /// </summary>
        public bool? VeryWetSoilChecked
        {
            get { return veryWetSoilChecked; }
            set
            {
                if (value == veryWetSoilChecked) return;
                veryWetSoilChecked = value;
                RaisePropertyChanged(VeryWetSoilCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.White for flowers.
        /// </summary>
        public bool? WhiteFlowerChecked
        {
            get { return whiteFlowerChecked; }
            set
            {
                if (value == whiteFlowerChecked) return;
                whiteFlowerChecked = value;
                RaisePropertyChanged(WhiteFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.White for fruit.
        /// </summary>
        public bool? WhiteFruitChecked
        {
            get { return whiteFruitChecked; }
            set
            {
                if (value == whiteFruitChecked) return;
                whiteFruitChecked = value;
                RaisePropertyChanged(WhiteFruitCheckedProperty);
            }
        }

        /// <summary>
        /// Maps to PlantShapes.WideConical.
        /// </summary>
        public bool? WideConicalShapeChecked
        {
            get { return wideConicalShapeChecked; }
            set
            {
                if (value == wideConicalShapeChecked) return;
                wideConicalShapeChecked = value;
                RaisePropertyChanged(WideConicalShapeCheckedProperty);
            }
        }

        /// <summary>
        /// The lower end of the Width10Y range.
        /// </summary>
        public double? Width10YFrom
        {
            get { return width10YFrom; }
            set
            {
                if (value == width10YFrom) return;
                width10YFrom = value;
                RaisePropertyChanged(Width10YFromProperty);
            }
        }

        /// <summary>
        /// The upper end of the Width10Y range.
        /// </summary>
        public double? Width10YTill
        {
            get { return width10YTill; }
            set
            {
                if (value == width10YTill) return;
                width10YTill = value;
                RaisePropertyChanged(Width10YTillProperty);
            }
        }

        /// <summary>
        /// The lower end of the range tested on plant.WidthFinal.
        /// </summary>
        public double? WidthMaxFrom
        {
            get { return widthMaxFrom; }
            set
            {
                if (value == widthMaxFrom) return;
                widthMaxFrom = value;
                RaisePropertyChanged(WidthMaxFromProperty);
            }
        }

        /// <summary>
        /// The upper end of the range tested on plant.WidthFinal.
        /// </summary>
        public double? WidthMaxTill
        {
            get { return widthMaxTill; }
            set
            {
                if (value == widthMaxTill) return;
                widthMaxTill = value;
                RaisePropertyChanged(WidthMaxTillProperty);
            }
        }

        /// <summary>
        /// PlantColors.Yellow, the last colour added for flowers.
        /// </summary>
        public bool? YellowFlowerChecked
        {
            get { return yellowFlowerChecked; }
            set
            {
                if (value == yellowFlowerChecked) return;
                yellowFlowerChecked = value;
                RaisePropertyChanged(YellowFlowerCheckedProperty);
            }
        }

        /// <summary>
        /// PlantColors.Yellow, the last colour added for fruit.
        /// </summary>
        public bool? YellowFruitChecked
        {
            get { return yellowFruitChecked; }
            set
            {
                if (value == yellowFruitChecked) return;
                yellowFruitChecked = value;
                RaisePropertyChanged(YellowFruitCheckedProperty);
            }
        }

        /// <summary>
        /// A plain auto-property that raises no change notification, unlike the choices. The
        /// constructor starts it at true, and nothing in this class reads it or changes it
        /// afterwards.
        /// </summary>
        public bool IsAborted { get; set; }
    }
}
