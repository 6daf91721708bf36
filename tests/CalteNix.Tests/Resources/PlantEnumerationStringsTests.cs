/*
 * Checks that PlantEnumerationStrings resolves Polish text for every key it declares. It also
 * checks that each plant and soil enum value carrying LocalizedDescriptionAttribute finds its text
 * through a ResourceManager built from the attribute's ResourceType, the way the description
 * converter looks it up. A key missing from the embedded resources comes back as a null or empty
 * string. The test then fails with the key, or Enum.Field, as its message.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.PlantsManagement.Enumerations;
using NUnit.Framework;

namespace CalteNix.Tests.Resources
{
    /// <summary>
    /// The neutral strings of PlantEnumerationStrings are embedded under the name its ResourceManager asks for.
    /// </summary>
    [TestFixture]
    public class PlantEnumerationStringsTests
    {
        /// <summary>
        /// Text is requested for pl-PL explicitly, so results do not depend on the UI culture the
        /// test runner starts with.
        /// </summary>
        private static readonly CultureInfo Polish = new CultureInfo("pl-PL");

        [Test]
        public void EveryResourceNameHasText()
        {
            var keys = typeof(PlantEnumerationStrings.ResourceNames)
                .GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.IsLiteral)
                .Select(f => (string)f.GetRawConstantValue())
                .ToList();

            Assert.That(keys, Is.Not.Empty);
            foreach (var key in keys)
            {
                Assert.That(PlantEnumerationStrings.ResourceManager.GetString(key, Polish), Is.Not.Null.And.Not.Empty, key);
            }
        }

        [Test]
        public void PropertyReadsPolishText()
        {
            Assert.That(PlantEnumerationStrings.PlantColors_Green, Is.EqualTo("zielony"));
            Assert.That(PlantEnumerationStrings.ResourceManager.GetString(PlantEnumerationStrings.ResourceNames.PlantShapes_Round, Polish),
                        Is.EqualTo("kulisty"));
        }

        [Test]
        public void LocalizedDescriptionsResolveLikeTheConverter()
        {
            // EnumValueToLocalizedDescriptionConverter builds new ResourceManager(attribute.ResourceType).
            var enums = new[] { typeof(PlantShapes), typeof(PlantTypes), typeof(PlantColors), typeof(PlantPositions), typeof(SoilWetness), typeof(SoilTypes) };
            foreach (var enumType in enums)
            {
                foreach (var field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    var attribute = (LocalizedDescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(LocalizedDescriptionAttribute));
                    // Fields without the attribute are skipped, not failed, so an enum value with
                    // no localized description passes.
                    if (attribute == null)
                        continue;

                    // A new ResourceManager per field, built from the type alone, takes its base
                    // name from the type's full name, so this checks the resources are embedded
                    // under that name and not only reachable through the class's own
                    // ResourceManager property.
                    var manager = new ResourceManager(attribute.ResourceType);
                    Assert.That(manager.GetString(attribute.Key, Polish), Is.Not.Null.And.Not.Empty, enumType.Name + "." + field.Name);
                }
            }
        }
    }
}
