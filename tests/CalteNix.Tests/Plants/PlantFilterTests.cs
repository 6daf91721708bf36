/*
 * Tests how PlantFilter turns its properties into one condition. Tests set properties, most of
 * them by name through reflection, then read CreatedCondition and check it against a plant from
 * CreatePlant, changing one plant value at a time. Each choice is first tested against the plant
 * value it names. The later tests show how choices in one category combine and that every category
 * must match.
 */
using System.Collections.Generic;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Enumerations;
using CalteNix.Addax.PlantsManagement.Plants;
using NUnit.Framework;

namespace CalteNix.Tests.Plants
{
    /// <summary>
    /// The catalogue filter (PlantFilter.CreatedCondition): each tri-state choice is "any" (null),
    /// "yes" (true) or "no" (false); yes-choices of one category widen the match, no-choices
    /// exclude, and the categories are ANDed.
    /// </summary>
    public class PlantFilterTests
    {
        private static Plant CreatePlant()
        {
            // The base plant: Leafy, Round, red flowers in May, brown fruit in September,
            // tolerates wet soil, full and half sun, sour soil, Pbr false and Evergreen true.
            // Heights are 2.5 at ten years and 5 final, widths 1.5 and 4, planting distance 1 to
            // 3. Each call builds a new plant, so one test's edits never reach another.
            return new Plant
                {
                    ProductName = "Acer palmatum 'Atropurpureum'",
                    PolishName = "Klon palmowy",
                    Description = "Czerwone liście",
                    PlantType = PlantTypes.Leafy,
                    Shape = PlantShapes.Round,
                    FlowerColor = PlantColors.Red,
                    FruitColor = PlantColors.Brown,
                    SoilWet = SoilWetness.ToleratesWet,
                    Height10Y = 2.5,
                    HeightFinal = 5,
                    Width10Y = 1.5,
                    WidthFinal = 4,
                    DistanceBetweenFrom = 1,
                    DistanceBetweenTo = 3,
                    Pbr = false,
                    Evergreen = true,
                    Pictures = new List<PlantPicture>(),
                    FlowerTimeList = new List<int> { 5 },
                    FruitTimeList = new List<int> { 9 },
                    PositionList = new List<PlantPositions> { PlantPositions.FullSun, PlantPositions.HalfSun },
                    SoilTypeList = new List<SoilTypes> { SoilTypes.Sour }
                };
        }

        private static bool Matches(PlantFilter filter, Plant plant)
        {
            // CreatedCondition is built again on each read, so it reflects the filter's properties
            // at that moment.
            return filter.CreatedCondition.Verify(plant);
        }

        /// <summary>
        /// Sets one tri-state choice by its property name, e.g. "MayFlowerChecked".
        /// </summary>
        private static PlantFilter FilterWith(params KeyValuePair<string, bool?>[] choices)
        {
            var filter = new PlantFilter();
            foreach (var choice in choices)
                typeof(PlantFilter).GetProperty(choice.Key).SetValue(filter, choice.Value, null);
            return filter;
        }

        private static KeyValuePair<string, bool?> Yes(string property)
        {
            // true is the "yes" state of a tri-state choice; No gives false, and null, the
            // default, means "any".
            return new KeyValuePair<string, bool?>(property, true);
        }

        private static KeyValuePair<string, bool?> No(string property)
        {
            return new KeyValuePair<string, bool?>(property, false);
        }

        [TestFixture]
        public class NewFilter
        {
            [Test]
            public void StartsAbortedAndMatchesEveryPlant()
            {
                var filter = new PlantFilter();

                // With nothing chosen, the filter counts as aborted and its condition lets every
                // plant through.
                Assert.That(filter.IsAborted, Is.True);
                Assert.That(Matches(filter, CreatePlant()), Is.True);
            }

            [Test]
            public void BuildsANewConditionOnEveryRead()
            {
                var filter = new PlantFilter();
                var before = filter.CreatedCondition;

                filter.PbrChecked = true;

                // The condition read before PbrChecked was set keeps its old behaviour, so each
                // read is a snapshot; the new read excludes the plant, whose Pbr is false.
                Assert.That(before.Verify(CreatePlant()), Is.True);
                Assert.That(Matches(filter, CreatePlant()), Is.False);
            }
        }

        [TestFixture]
        public class BaseFields
        {
            [TestCase("ProductNameText", "PALMATUM", true)]
            [TestCase("PolishNameText", "klon", true)]
            [TestCase("DescriptionText", "liście", true)]
            [TestCase("ProductNameText", "quercus", false)]
            public void TextFieldsMatchASubstringIgnoringCase(string property, string text, bool result)
            {
                var filter = new PlantFilter();
                // The same lookup by name as in FilterWith, used here for string properties;
                // "PALMATUM" matches because case is ignored.
                typeof(PlantFilter).GetProperty(property).SetValue(filter, text, null);

                Assert.That(Matches(filter, CreatePlant()), Is.EqualTo(result));
            }

            /// <summary>
            /// PbrChecked true needs Pbr true, which the plant does not have; false needs Pbr
            /// false, which it has; EvergreenChecked true matches its Evergreen true.
            /// </summary>
            [TestCase("PbrChecked", true, false)]
            [TestCase("PbrChecked", false, true)]
            [TestCase("EvergreenChecked", true, true)]
            public void FlagsRequireTheChosenValue(string property, bool value, bool result)
            {
                var filter = FilterWith(new KeyValuePair<string, bool?>(property, value));

                Assert.That(Matches(filter, CreatePlant()), Is.EqualTo(result));
            }

            /// <summary>
            /// Each pair of bounds tests its own plant value: Height10Y 2.5, HeightFinal 5 for
            /// HeightMax, Width10Y 1.5, and WidthFinal 4 for WidthMax. Bounds are inclusive, so
            /// Till 5.0 admits 5 and 4.9 does not, and From 1.6 excludes 1.5.
            /// </summary>
            [TestCase("Height10YFrom", "Height10YTill", 2.5, 2.5, true)]
            [TestCase("Height10YFrom", "Height10YTill", 2.6, null, false)]
            [TestCase("HeightMaxFrom", "HeightMaxTill", null, 5.0, true)]
            [TestCase("HeightMaxFrom", "HeightMaxTill", null, 4.9, false)]
            [TestCase("Width10YFrom", "Width10YTill", 1.0, 2.0, true)]
            [TestCase("Width10YFrom", "Width10YTill", 1.6, 2.0, false)]
            [TestCase("WidthMaxFrom", "WidthMaxTill", 4.0, null, true)]
            [TestCase("WidthMaxFrom", "WidthMaxTill", 4.1, null, false)]
            public void SizeRangesCompareTheirOwnPlantValue(string fromProperty, string tillProperty, double? from, double? till, bool result)
            {
                var filter = new PlantFilter();
                typeof(PlantFilter).GetProperty(fromProperty).SetValue(filter, from, null);
                typeof(PlantFilter).GetProperty(tillProperty).SetValue(filter, till, null);

                Assert.That(Matches(filter, CreatePlant()), Is.EqualTo(result));
            }

            /// <summary>
            /// The plant's distances run from 1 to 3 with both ends excluded, so 2.0 matches and
            /// 3.0, on the upper end, does not.
            /// </summary>
            [TestCase(2.0, true)]
            [TestCase(3.0, false)]
            public void DistanceMustLieInsideThePlantsRange(double distance, bool result)
            {
                var filter = new PlantFilter { DistanceBetweenAbout = distance };

                Assert.That(Matches(filter, CreatePlant()), Is.EqualTo(result));
            }
        }

        /// <summary>
        /// Each choice is tested against the plant value it names: the plant has that value, and
        /// a "yes" on it matches while a "yes" on any other choice of the category does not.
        /// </summary>
        [TestFixture]
        public class ChoiceToPlantValue
        {
            [TestCase("ConiferousChecked", PlantTypes.Coniferus)]
            [TestCase("ConiferousGraftedChecked", PlantTypes.ConiferousGrafted)]
            [TestCase("LeafyChecked", PlantTypes.Leafy)]
            [TestCase("PerennialChecked", PlantTypes.Perennial)]
            [TestCase("GrassChecked", PlantTypes.Grass)]
            [TestCase("HerbChecked", PlantTypes.Herb)]
            [TestCase("EricaceousChecked", PlantTypes.Ericaceous)]
            [TestCase("ClimberChecked", PlantTypes.Climber)]
            [TestCase("FruityChecked", PlantTypes.Fruity)]
            [TestCase("RoseChecked", PlantTypes.Rose)]
            public void TypeChoices(string property, PlantTypes type)
            {
                var plant = CreatePlant();
                plant.PlantType = type;
                var other = CreatePlant();
                // The other plant gets Rose, or Climber when Rose is the type tested, so it never
                // has the chosen type.
                other.PlantType = type == PlantTypes.Rose ? PlantTypes.Climber : PlantTypes.Rose;

                Assert.That(Matches(FilterWith(Yes(property)), plant), Is.True);
                // The same single-yes filter must reject the other plant, so a choice cannot pass
                // by matching every type.
                Assert.That(Matches(FilterWith(Yes(property)), other), Is.False);
            }

            [TestCase("NarrowConicalShapeChecked", PlantShapes.NarrowConical)]
            [TestCase("WideConicalShapeChecked", PlantShapes.WideConical)]
            [TestCase("InverselyConicalShapeChecked", PlantShapes.InverselyConical)]
            [TestCase("RoundShapeChecked", PlantShapes.Round)]
            [TestCase("HangingOverShapeChecked", PlantShapes.Hanging)]
            [TestCase("CreepingShapeChecked", PlantShapes.Creeping)]
            [TestCase("ColumnedShapeChecked", PlantShapes.Column)]
            [TestCase("RamblingShapeChecked", PlantShapes.Climbing)]
            [TestCase("IrregularShapeChecked", PlantShapes.Irregular)]
            public void ShapeChoices(string property, PlantShapes shape)
            {
                var plant = CreatePlant();
                plant.Shape = shape;
                var other = CreatePlant();
                // None is not among the shapes chosen, so the other plant fails every yes.
                other.Shape = PlantShapes.None;

                Assert.That(Matches(FilterWith(Yes(property)), plant), Is.True);
                Assert.That(Matches(FilterWith(Yes(property)), other), Is.False);
            }

            [TestCase("SunnyChecked", PlantPositions.FullSun)]
            [TestCase("SemiSunnyChecked", PlantPositions.HalfSun)]
            [TestCase("ShadyChecked", PlantPositions.Shaded)]
            public void PositionChoices(string property, PlantPositions position)
            {
                var plant = CreatePlant();
                plant.PositionList = new List<PlantPositions> { position };
                var other = CreatePlant();
                // An empty position list holds no value that a yes could find.
                other.PositionList = new List<PlantPositions>();

                Assert.That(Matches(FilterWith(Yes(property)), plant), Is.True);
                Assert.That(Matches(FilterWith(Yes(property)), other), Is.False);
            }

            [TestCase("SourChecked", SoilTypes.Sour)]
            [TestCase("SemiSourChecked", SoilTypes.SemiSour)]
            [TestCase("NeutralChecked", SoilTypes.Mild)]
            [TestCase("AlkalineChecked", SoilTypes.Alkaline)]
            [TestCase("TolerantChecked", SoilTypes.Tolerant)]
            public void SoilChoices(string property, SoilTypes soil)
            {
                var plant = CreatePlant();
                plant.SoilTypeList = new List<SoilTypes> { soil };
                var other = CreatePlant();
                other.SoilTypeList = new List<SoilTypes>();

                Assert.That(Matches(FilterWith(Yes(property)), plant), Is.True);
                Assert.That(Matches(FilterWith(Yes(property)), other), Is.False);
            }

            [TestCase("DroughtToleranceChecked", SoilWetness.ToleratesDry)]
            [TestCase("FloodedToleranceChecked", SoilWetness.ToleratesFlooding)]
            [TestCase("VeryWetSoilChecked", SoilWetness.ToleratesVeryWet)]
            [TestCase("WetSoilChecked", SoilWetness.ToleratesWet)]
            public void WaterChoices(string property, SoilWetness wetness)
            {
                var plant = CreatePlant();
                plant.SoilWet = wetness;
                var other = CreatePlant();
                other.SoilWet = SoilWetness.None;

                Assert.That(Matches(FilterWith(Yes(property)), plant), Is.True);
                Assert.That(Matches(FilterWith(Yes(property)), other), Is.False);
            }

            [TestCase("White", PlantColors.White)]
            [TestCase("Creme", PlantColors.Creme)]
            [TestCase("Yellow", PlantColors.Yellow)]
            [TestCase("Orange", PlantColors.Orange)]
            [TestCase("Red", PlantColors.Red)]
            [TestCase("Brown", PlantColors.Brown)]
            [TestCase("Pink", PlantColors.Pink)]
            [TestCase("Violet", PlantColors.Violet)]
            [TestCase("Blue", PlantColors.Blue)]
            [TestCase("NavyBlue", PlantColors.NavyBlue)]
            [TestCase("Green", PlantColors.Green)]
            [TestCase("Black", PlantColors.Black)]
            public void FlowerAndFruitColourChoices(string colour, PlantColors color)
            {
                // The property name is the colour plus FlowerChecked or FruitChecked, e.g.
                // RedFlowerChecked. Each plant has NoColor on the side not tested, which shows
                // that a flower choice reads only FlowerColor and a fruit choice only FruitColor.
                var flowering = CreatePlant();
                flowering.FlowerColor = color;
                flowering.FruitColor = PlantColors.NoColor;
                var fruiting = CreatePlant();
                fruiting.FruitColor = color;
                fruiting.FlowerColor = PlantColors.NoColor;

                Assert.That(Matches(FilterWith(Yes(colour + "FlowerChecked")), flowering), Is.True);
                Assert.That(Matches(FilterWith(Yes(colour + "FlowerChecked")), fruiting), Is.False);
                Assert.That(Matches(FilterWith(Yes(colour + "FruitChecked")), fruiting), Is.True);
                Assert.That(Matches(FilterWith(Yes(colour + "FruitChecked")), flowering), Is.False);
            }

            [TestCase("January", 1)]
            [TestCase("February", 2)]
            [TestCase("March", 3)]
            [TestCase("April", 4)]
            [TestCase("May", 5)]
            [TestCase("June", 6)]
            [TestCase("July", 7)]
            [TestCase("August", 8)]
            [TestCase("September", 9)]
            [TestCase("October", 10)]
            [TestCase("November", 11)]
            [TestCase("December", 12)]
            public void FlowerAndFruitMonthChoices(string month, int number)
            {
                // Months work the same way: MayFlowerChecked looks for 5 in FlowerTimeList, and
                // the other list is emptied so it cannot match by accident.
                var flowering = CreatePlant();
                flowering.FlowerTimeList = new List<int> { number };
                flowering.FruitTimeList = new List<int>();
                var fruiting = CreatePlant();
                fruiting.FruitTimeList = new List<int> { number };
                fruiting.FlowerTimeList = new List<int>();

                Assert.That(Matches(FilterWith(Yes(month + "FlowerChecked")), flowering), Is.True);
                Assert.That(Matches(FilterWith(Yes(month + "FlowerChecked")), fruiting), Is.False);
                Assert.That(Matches(FilterWith(Yes(month + "FruitChecked")), fruiting), Is.True);
                Assert.That(Matches(FilterWith(Yes(month + "FruitChecked")), flowering), Is.False);
            }
        }

        /// <summary>
        /// How the choices of one category combine (shown on positions, a list value, and on
        /// soil, whose yes-choices override its no-choices).
        /// </summary>
        [TestFixture]
        public class ChoicesInOneCategory
        {
            [Test]
            public void YesChoicesWiden()
            {
                var plant = CreatePlant();
                plant.PositionList = new List<PlantPositions> { PlantPositions.Shaded };

                // Sunny alone would exclude this shaded plant; adding Shady widens the match, so
                // either position is enough.
                Assert.That(Matches(FilterWith(Yes("SunnyChecked"), Yes("ShadyChecked")), plant), Is.True);
            }

            [Test]
            public void NoChoicesExclude()
            {
                var plant = CreatePlant();
                var shaded = CreatePlant();
                shaded.PositionList = new List<PlantPositions> { PlantPositions.Shaded };

                // The base plant is in full and half sun, not shade, so No on Shady keeps it and
                // drops the shaded plant.
                Assert.That(Matches(FilterWith(No("ShadyChecked")), plant), Is.True);
                Assert.That(Matches(FilterWith(No("ShadyChecked")), shaded), Is.False);
            }

            [Test]
            public void WithYesAndNoAPlantNeedsAYesValueAndNoNoValue()
            {
                var filter = FilterWith(Yes("SunnyChecked"), Yes("ShadyChecked"), No("SemiSunnyChecked"));
                var shadedOnly = CreatePlant();
                shadedOnly.PositionList = new List<PlantPositions> { PlantPositions.Shaded };
                var sunAndHalfSun = CreatePlant();
                var halfSunOnly = CreatePlant();
                halfSunOnly.PositionList = new List<PlantPositions> { PlantPositions.HalfSun };

                // shadedOnly has a yes value and no excluded value, so it matches. sunAndHalfSun
                // has the yes value FullSun but also the excluded HalfSun, and halfSunOnly has no
                // yes value at all.
                Assert.That(Matches(filter, shadedOnly), Is.True);
                Assert.That(Matches(filter, sunAndHalfSun), Is.False);
                Assert.That(Matches(filter, halfSunOnly), Is.False);
            }

            [Test]
            public void SoilYesChoicesOverrideSoilNoChoices()
            {
                var plant = CreatePlant();
                plant.SoilTypeList = new List<SoilTypes> { SoilTypes.Sour, SoilTypes.Alkaline };

                // Alone, No on Alkaline drops a plant that has both soils, as a no-choice does
                // with positions. With Yes on Sour added, the plant's Sour is enough and the
                // no-choice no longer excludes it, unlike positions in the test above.
                Assert.That(Matches(FilterWith(No("AlkalineChecked")), plant), Is.False);
                Assert.That(Matches(FilterWith(Yes("SourChecked"), No("AlkalineChecked")), plant), Is.True);
            }
        }

        [TestFixture]
        public class Categories
        {
            [Test]
            public void EveryCategoryMustMatch()
            {
                var plant = CreatePlant();

                // The plant is Leafy, Round and flowers in May, so all three categories match. It
                // does not flower in June, so that category fails and with it the whole filter,
                // even though type and shape still match.
                Assert.That(Matches(FilterWith(Yes("LeafyChecked"), Yes("RoundShapeChecked"), Yes("MayFlowerChecked")), plant), Is.True);
                Assert.That(Matches(FilterWith(Yes("LeafyChecked"), Yes("RoundShapeChecked"), Yes("JuneFlowerChecked")), plant), Is.False);
            }
        }
    }
}
