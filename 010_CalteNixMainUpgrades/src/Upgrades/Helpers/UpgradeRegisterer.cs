using System;
using System.IO;
using System.Reflection;
using log4net;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Upgrades;
using System.Collections.Generic;
using System.Linq;
using CalteNix.MainUpgrades.Upgrades.Entities;

namespace CalteNix.MainUpgrades.Upgrades.Helpers
{
    public class UpgradeRegisterer
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(UpgradeRegisterer));
        /// <summary>
        /// Keyed by TypePriority; each list holds every upgrade sharing that priority, in discovery
        /// order.
        /// </summary>
        private readonly Dictionary<int, IList<IExecutableUpgrade>> registeredUpgrades;

        public UpgradeRegisterer()
        {
            registeredUpgrades = new Dictionary<int, IList<IExecutableUpgrade>>();
        }

        /// <summary>
        /// Funkcja rejestruje wszystkie upgrade'y znajdujace sie w zadanym katalogu oraz jego podkatalogach.
        /// </summary>
        /// <param name="dirs">Katalogi z których rejestrowane są upgrade'y.</param>
        /// <returns>Słownik kluczem jest priorytet rejestracji wszystkich "built-in"</returns>
        public Dictionary<int, IList<IExecutableUpgrade>> RegisterAllUpgrades(IEnumerable<string> dirs)
        {
            // Each folder is searched with its subfolders; the same dictionary accumulates across
            // all folders, so a file found twice registers its upgrades twice.
            foreach (var dirInfo in dirs.Select(dir => new DirectoryInfo(dir)))
            {
                // A missing folder aborts the whole registration instead of being skipped.
                if (!dirInfo.Exists) throw new IOException("Katalog z upgredami nie istnieje!!");

                // Only files whose names start with "CalteNix." and contain "Upgrades" and end in
                // ".dll" are considered.
                RegisterUpgradesFromFiles(dirInfo.GetFiles("CalteNix.*Upgrades*.dll", SearchOption.AllDirectories));
            }
            return registeredUpgrades;
        }

        /// <summary>
        /// Rejestruje upgrade'y z plików zadanych w strumieniu.
        /// </summary>
        /// <param name="files">Pliki upgradeów.</param>
        private void RegisterUpgradesFromFiles(IEnumerable<FileInfo> files)
        {
            Logger.Info("Registering upgrades from " + files.Count() + " files.");
            foreach (var file in files)
            {
                // Loaded reflection-only first, then promoted to a normal load so types can be
                // instantiated below.
                var assembly = AssemblyLoadHelper.SafeReflectionOnlyLoadAssembly(file.FullName);
                AssemblyLoadHelper.LoadIfIsReflectionOnly(ref assembly);

                // The resolver stays active only while this one assembly's types are being read.
                using (new ReflectionOnlyAssemblyResolver())
                {
                    RegisterExecutableUpgradesFromAssembly(assembly);
                }
            }
        }

        private void RegisterExecutableUpgradesFromAssembly(Assembly assembly)
        {
            // A reflection-only assembly cannot run constructors, so it is rejected here just like
            // null.
            if (assembly == null || assembly.ReflectionOnly)
                throw new ArgumentNullException("assembly");

            foreach (Type type in assembly.GetTypes())
            {
                // Only public, visible classes can be upgrades; interfaces, structs and nested
                // private types are skipped.
                if (type.IsClass == false || type.IsVisible == false)
                    continue;
                // jesli brak atrybutu, to nie przeszukujemy klasy bazowej
                var attribute = (UpgradeClassAttribute)Attribute.GetCustomAttribute(type, typeof(UpgradeClassAttribute));
                // A class without the attribute, or with Enabled set to false, is never
                // registered.
                if (attribute == null || !attribute.Enabled)
                    continue;

                // miejsce na upgrade'y wieloklasowe (np. ze wskazaniem konkretnej klasy bazowej, ktora poroownuje dla wersyj z baby danych)
                // stad tworzenie listy typow - na razie zostawimy tak jak stoi.
                var memberInfos = new List<Type> { type };
                // The whole inheritance chain down to Object is collected so attribute data
                // declared on base classes is also read.
                var currentType = type;
                while (currentType.BaseType != null)
                {
                    memberInfos.Add(currentType.BaseType);
                    currentType = currentType.BaseType;
                }

                // Attribute values are read from CustomAttributeData, so later types in the chain
                // (base classes) overwrite values set by the class itself.
                var upgrade = UpgradeRegisterer.GetUpgradeFromAttribute(memberInfos);
                var ctor = type.GetConstructor(new Type[] { });
                // Only classes with a public parameterless constructor can be created.
                if (ctor == null)
                    continue;

                object upgradeInstance = ctor.Invoke(new object[] { });
                // Classes carrying the attribute but not implementing IExecutableUpgrade are
                // silently dropped.
                if (upgradeInstance == null || !(upgradeInstance is IExecutableUpgrade))
                    continue;

                var executableUpgrade = upgradeInstance as IExecutableUpgrade;
                executableUpgrade.UpgradeInfo = upgrade;

                // First upgrade of a given priority creates the list for that key.
                if (!registeredUpgrades.ContainsKey((int)executableUpgrade.UpgradeInfo.TypePriority))
                    registeredUpgrades.Add((int)executableUpgrade.UpgradeInfo.TypePriority, new List<IExecutableUpgrade>());

                registeredUpgrades[(int)executableUpgrade.UpgradeInfo.TypePriority].Add(executableUpgrade);
            }
        }

        /// <summary>
        /// Translacja UpgradeClassAttribute na Upgrade
        /// </summary>
        public static Upgrade GetUpgradeFromAttribute(List<Type> memberInfos)
        {
            // Stays false if no type in the chain carries the attribute, making the result null.
            bool attributePresent = false;
            var upgradeInfo = new UpgradeClassAttribute();
            foreach (var memberInfo in memberInfos)
            {
                // nie można użyć typeOf ani GetCustomAttributes w Reflection-Only 
                // bo wtedy zapada wyjątek że widzi atrybut z jednego asemblu
                // jako typ z innego asembly niż ten w którym jest ten atrybut
                // więc robimy na podciągu znakowym z typu atrybutu - troche toporne ale skuteczne
                foreach (var customAttributeData in CustomAttributeData.GetCustomAttributes(memberInfo))
                {
                    // Matching by the attribute's full type name in the text form, e.g.
                    // "[CalteNix.Addax.Upgrades.UpgradeClassAttribute(", avoids type identity
                    // across load contexts.
                    if (customAttributeData.ToString().StartsWith(String.Format("[{0}(", typeof(UpgradeClassAttribute).FullName)))
                    {
                        attributePresent = true;
                        foreach (var namedArgument in customAttributeData.NamedArguments)
                        {
                            // Only named arguments with the exact expected type are copied; any
                            // other named argument keeps the attribute's default.
                            if (namedArgument.MemberInfo.Name == "UpgradeNumber" && namedArgument.TypedValue.ArgumentType == typeof(uint))
                            {
                                upgradeInfo.UpgradeNumber = (uint)namedArgument.TypedValue.Value;
                            }
                            else if (namedArgument.MemberInfo.Name == "Version" && namedArgument.TypedValue.ArgumentType == typeof(uint))
                            {
                                upgradeInfo.Version = (uint)namedArgument.TypedValue.Value;
                            }
                            else if (namedArgument.MemberInfo.Name == "ForceNewVersion" && namedArgument.TypedValue.ArgumentType == typeof(bool))
                            {
                                upgradeInfo.ForceNewVersion = (bool)namedArgument.TypedValue.Value;
                            }
                            else if (namedArgument.MemberInfo.Name == "Enabled" && namedArgument.TypedValue.ArgumentType == typeof(bool))
                            {
                                upgradeInfo.Enabled = (bool)namedArgument.TypedValue.Value;
                            }
                            else if (namedArgument.MemberInfo.Name == "UpgradeType" && namedArgument.TypedValue.ArgumentType == typeof(string))
                            {
                                upgradeInfo.UpgradeType = (string)namedArgument.TypedValue.Value;
                            }
                            else if (namedArgument.MemberInfo.Name == "TypePriority" && namedArgument.TypedValue.ArgumentType == typeof(uint))
                            {
                                upgradeInfo.TypePriority = (uint)namedArgument.TypedValue.Value;
                            }
                        }
                    }
                }
            }

            // Null signals that no type in the chain had the attribute.
            return attributePresent == false ? null : GetUpgradeFromAttribute(upgradeInfo);
        }

        /// <summary>
        /// Copies attribute values one to one into an Upgrade entity; Version becomes
        /// UpgradeVersion and Enabled becomes IsEnabled.
        /// </summary>
        public static Upgrade GetUpgradeFromAttribute(UpgradeClassAttribute upgradeClassAttr)
        {
            var upgrade = new Upgrade
            {
                UpgradeNumber = upgradeClassAttr.UpgradeNumber,
                UpgradeVersion = upgradeClassAttr.Version,
                ForceNewVersion = upgradeClassAttr.ForceNewVersion,
                UpgradeType = upgradeClassAttr.UpgradeType,
                TypePriority = upgradeClassAttr.TypePriority,
                IsEnabled = upgradeClassAttr.Enabled
            };
            return upgrade;
        }
    }
}
