/*
 * Runs UpgradeRegisterer once over the test output folder and checks the map it builds from type
 * priority to upgrade instances. Main goes under 300, Plants under 500 and Plus under 600, and
 * each list holds only upgrades of its own base class. Further tests compare the upgrades found
 * with the enabled upgrade classes reflected from the three assemblies, check the exact counts,
 * check that numbers are unique within a type and check that a disabled class is left out.
 * GetUpgradeFromAttribute is tested directly, on type chains where a class and its base each
 * supply attribute values and on single attributes. A folder that does not exist makes
 * registration throw an IOException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CalteNix.Addax.PlantsManagement.Upgrades;
using CalteNix.Addax.Plus.Upgrades;
using CalteNix.Addax.Upgrades;
using CalteNix.MainUpgrades;
using CalteNix.MainUpgrades.Upgrades.Entities;
using CalteNix.MainUpgrades.Upgrades.Helpers;
using NUnit.Framework;
using MainUpgrade00011 = CalteNix.MainUpgrades.Upgrade00011;
using PlusUpgrade00012 = CalteNix.Addax.Plus.Upgrades.Upgrade00012;
using PlusUpgrade00013 = CalteNix.Addax.Plus.Upgrades.Upgrade00013;

namespace CalteNix.Tests.Upgrades
{
    /// <summary>
    /// The discovery rules of UpgradeRegisterer on the real upgrade assemblies, which the test
    /// project copies into its own folder just as the upgrader finds them beside itself. Nothing here
    /// opens a database.
    /// </summary>
    [TestFixture]
    public class UpgradeRegistererTests
    {
        /// <summary>
        /// Priorities under which RegisterAllUpgrades files each upgrade type; they match the
        /// TypePriority values read from UpgradeInfo.
        /// </summary>
        private const int MainPriority = 300;
        private const int PlantsPriority = 500;
        private const int PlusPriority = 600;

        /// <summary>
        /// One type from each upgrade assembly picks the assembly to reflect over when building the
        /// expected list.
        /// </summary>
        private static readonly Assembly[] UpgradeAssemblies =
        {
            typeof(MainUpgradeBase).Assembly,
            typeof(PlantsUpgradeBase).Assembly,
            typeof(PlusUpgradeBase).Assembly
        };

        private Dictionary<int, IList<IExecutableUpgrade>> registered;

        [OneTimeSetUp]
        public void RegisterFromTestFolder()
        {
            // Registered once for the whole fixture; the tests only read this map.
            registered = new UpgradeRegisterer().RegisterAllUpgrades(new[] { TestContext.CurrentContext.TestDirectory });
        }

        [Test]
        public void AllThreeUpgradeTypesAreFoundUnderTheirPriorities()
        {
            Assert.That(registered.Keys, Is.EquivalentTo(new[] { MainPriority, PlantsPriority, PlusPriority }));
            Assert.That(registered[MainPriority].Select(u => u.UpgradeInfo.UpgradeType), Has.All.EqualTo("Main"));
            Assert.That(registered[PlantsPriority].Select(u => u.UpgradeInfo.UpgradeType), Has.All.EqualTo("Plants"));
            Assert.That(registered[PlusPriority].Select(u => u.UpgradeInfo.UpgradeType), Has.All.EqualTo("Plus"));

            Assert.That(registered[MainPriority], Has.All.InstanceOf<MainUpgradeBase>());
            Assert.That(registered[PlantsPriority], Has.All.InstanceOf<PlantsUpgradeBase>());
            Assert.That(registered[PlusPriority], Has.All.InstanceOf<PlusUpgradeBase>());
        }

        [Test]
        public void AscendingKeysRunMainThenPlantsThenPlus()
        {
            // UpgradeManager.UpgradeAll walks the keys in ascending order.
            var typesInRunOrder = registered.Keys.OrderBy(key => key).Select(key => registered[key].First().UpgradeInfo.UpgradeType);
            Assert.That(typesInRunOrder, Is.EqualTo(new[] { "Main", "Plants", "Plus" }));
        }

        [Test]
        public void NumbersAreUniquePerType()
        {
            foreach (var upgrades in registered.Values)
            {
                var numbers = upgrades.Select(u => u.UpgradeInfo.UpgradeNumber).ToList();
                // Numbers may repeat across types, so uniqueness is checked within each priority's
                // list, with the type name as the failure message.
                Assert.That(numbers, Is.Unique, upgrades.First().UpgradeInfo.UpgradeType);
            }
        }

        [Test]
        public void EveryEnabledUpgradeClassIsRegisteredOnce()
        {
            // The expected set is every concrete class in the three assemblies that implements
            // IExecutableUpgrade and whose UpgradeClassAttribute has Enabled set.
            var expected = UpgradeAssemblies
                .SelectMany(a => a.GetTypes())
                .Where(t => t.IsClass && !t.IsAbstract && typeof(IExecutableUpgrade).IsAssignableFrom(t))
                .Where(t => ((UpgradeClassAttribute)Attribute.GetCustomAttribute(t, typeof(UpgradeClassAttribute))).Enabled)
                .ToList();

            var found = registered.Values.SelectMany(list => list).Select(u => u.GetType()).ToList();

            // The found types must be unique and match the expected set; the fixed counts of 60,
            // 14 and 22 also fail when an upgrade class is added or removed, so they must change
            // along with the upgrades.
            Assert.That(found, Is.Unique);
            Assert.That(found, Is.EquivalentTo(expected));
            Assert.That(registered[MainPriority].Count, Is.EqualTo(60));
            Assert.That(registered[PlantsPriority].Count, Is.EqualTo(14));
            Assert.That(registered[PlusPriority].Count, Is.EqualTo(22));
        }

        [Test]
        public void DisabledUpgradeIsSkipped()
        {
            // Plus upgrade 12 is marked Enabled = false.
            Assert.That(((UpgradeClassAttribute)Attribute.GetCustomAttribute(typeof(PlusUpgrade00012), typeof(UpgradeClassAttribute))).Enabled, Is.False);
            // Upgrade 12 is absent while 11 and 13 are present, so skipping a disabled class
            // leaves the rest of the numbering in place; every registered upgrade reports
            // IsEnabled as true.
            Assert.That(registered[PlusPriority].Select(u => u.UpgradeInfo.UpgradeNumber), Has.No.Member(12u));
            Assert.That(registered[PlusPriority].Select(u => u.UpgradeInfo.UpgradeNumber), Has.Member(11u).And.Member(13u));
            Assert.That(registered.Values.SelectMany(list => list).Select(u => u.UpgradeInfo.IsEnabled), Has.All.True);
        }

        [Test]
        public void TypeAndPriorityComeFromTheBaseClass()
        {
            // Plus upgrade 13 names only Enabled and UpgradeNumber; the rest is PlusUpgradeBase's.
            var upgrade = registered[PlusPriority].Single(u => u.GetType() == typeof(PlusUpgrade00013));

            Assert.That(upgrade.UpgradeInfo.UpgradeNumber, Is.EqualTo(13u));
            Assert.That(upgrade.UpgradeInfo.UpgradeType, Is.EqualTo("Plus"));
            Assert.That(upgrade.UpgradeInfo.TypePriority, Is.EqualTo(600u));
            Assert.That(upgrade.UpgradeInfo.UpgradeVersion, Is.EqualTo(1u), "an omitted Version reads as 1");
            Assert.That(upgrade.UpgradeInfo.ForceNewVersion, Is.False);
        }

        [Test]
        public void VersionAndForceNewVersionComeFromTheClass()
        {
            // Main upgrade 26 declares its own Version 2 and ForceNewVersion, which replace the
            // defaults, while its type still comes from MainUpgradeBase.
            var upgrade26 = registered[MainPriority].Single(u => u.UpgradeInfo.UpgradeNumber == 26);
            Assert.That(upgrade26.UpgradeInfo.UpgradeVersion, Is.EqualTo(2u));
            Assert.That(upgrade26.UpgradeInfo.ForceNewVersion, Is.True);
            Assert.That(upgrade26.UpgradeInfo.UpgradeType, Is.EqualTo("Main"));

            // The chain lists the class first, then its bases up to object; the number and
            // ForceNewVersion come from Upgrade00011, the Main type and priority 300 from
            // MainUpgradeBase, and the version stays at the default 1.
            var upgrade11 = UpgradeRegisterer.GetUpgradeFromAttribute(new List<Type> { typeof(MainUpgrade00011), typeof(MainUpgradeBase), typeof(object) });
            Assert.That(upgrade11.UpgradeNumber, Is.EqualTo(11u));
            Assert.That(upgrade11.UpgradeVersion, Is.EqualTo(1u));
            Assert.That(upgrade11.ForceNewVersion, Is.True);
            Assert.That(upgrade11.IsEnabled, Is.True);
            Assert.That(upgrade11.UpgradeType, Is.EqualTo("Main"));
            Assert.That(upgrade11.TypePriority, Is.EqualTo(300u));
        }

        [Test]
        public void AttributeTranslatesOneToOne()
        {
            // A bare attribute gives the defaults: version 1, enabled, not forced, number and
            // priority 0, and no type or Id.
            var defaults = UpgradeRegisterer.GetUpgradeFromAttribute(new UpgradeClassAttribute());
            Assert.That(defaults.UpgradeVersion, Is.EqualTo(1u));
            Assert.That(defaults.IsEnabled, Is.True);
            Assert.That(defaults.ForceNewVersion, Is.False);
            Assert.That(defaults.UpgradeNumber, Is.EqualTo(0u));
            Assert.That(defaults.TypePriority, Is.EqualTo(0u));
            Assert.That(defaults.UpgradeType, Is.Null);
            Assert.That(defaults.Id, Is.Null);

            // Each attribute property is copied to its info field, with Version becoming
            // UpgradeVersion and Enabled becoming IsEnabled.
            var upgrade = UpgradeRegisterer.GetUpgradeFromAttribute(new UpgradeClassAttribute
            {
                UpgradeNumber = 7, Version = 3, ForceNewVersion = true, Enabled = false, UpgradeType = "Plants", TypePriority = 500
            });
            Assert.That(upgrade.UpgradeNumber, Is.EqualTo(7u));
            Assert.That(upgrade.UpgradeVersion, Is.EqualTo(3u));
            Assert.That(upgrade.ForceNewVersion, Is.True);
            Assert.That(upgrade.IsEnabled, Is.False);
            Assert.That(upgrade.UpgradeType, Is.EqualTo("Plants"));
            Assert.That(upgrade.TypePriority, Is.EqualTo(500u));
        }

        [Test]
        public void ChainWithoutTheAttributeGivesNull()
        {
            // Neither this test class nor object carries UpgradeClassAttribute, so no upgrade info
            // is made at all.
            Assert.That(UpgradeRegisterer.GetUpgradeFromAttribute(new List<Type> { typeof(UpgradeRegistererTests), typeof(object) }), Is.Null);
        }

        [Test]
        public void OnlyTheUpgradeAssembliesAreScanned()
        {
            // The main program's assembly (with its WPF types) lies in the same folder but does not
            // match CalteNix.*Upgrades*.dll.
            Assert.That(File.Exists(Path.Combine(TestContext.CurrentContext.TestDirectory, "CalteNix.Addax.dll")), Is.True);

            // Having confirmed above that the main assembly sits in the folder, this shows that no
            // upgrade came from it, only from the three upgrade assemblies.
            var sources = registered.Values.SelectMany(list => list).Select(u => u.GetType().Assembly.GetName().Name).Distinct();
            Assert.That(sources, Is.EquivalentTo(new[] { "CalteNix.MainUpgrades", "CalteNix.Addax.PlantsManagement.Upgrades", "CalteNix.Addax.Plus.Upgrades" }));
        }

        [Test]
        public void MissingFolderThrows()
        {
            var missing = Path.Combine(TestContext.CurrentContext.TestDirectory, "no-such-upgrades-folder");
            // A folder that does not exist makes registration throw exactly IOException instead of
            // returning an empty map.
            Assert.Throws<IOException>(() => new UpgradeRegisterer().RegisterAllUpgrades(new[] { missing }));
        }
    }
}
