using System.Globalization;
using System.Reflection;
using System.Resources;
using CalteNix.Addax.Enumerations;
using NUnit.Framework;

namespace CalteNix.Tests.Common
{
    /// <summary>
    /// An enum value's display text comes from its LocalizedDescription attribute and the embedded
    /// resources, read the way EnumValueToLocalizedDescriptionConverter reads it.
    /// </summary>
    [TestFixture]
    public class LocalizedDescriptionTests
    {
        [Test]
        public void EnumValueTextComesFromItsResourceClass()
        {
            FieldInfo field = typeof(PaymentTypes).GetField(PaymentTypes.Cash.ToString());
            var attribute = (LocalizedDescriptionAttribute)field.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false)[0];

            var manager = new ResourceManager(attribute.ResourceType);

            Assert.That(manager.GetString(attribute.Key, new CultureInfo("pl-PL")), Is.EqualTo("Gotówka"));
        }
    }
}
