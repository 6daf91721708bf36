/*
 * Base fixture whose SetUp builds a fresh Autofac container before every test and exposes a
 * lifetime scope from it as Scope. It loads the XML configuration, sets the WPF default language
 * to the current culture, and registers BasicModule and a singleton LanguageManager. It then loads
 * every CalteNix.Addax.*.dll in the working directory and adds the modules of each concrete
 * IComponent found in the loaded assemblies. Derived fixtures resolve the objects they test from
 * Scope.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using Autofac;
using CalteNix.Addax.Tools;
using NUnit.Framework;

namespace CalteNix.Addax.Tests
{
    [TestFixture]
    public class BaseDatabaseTests
    {
        public ILifetimeScope Scope { get; set; }

        /// <summary>
        /// Static, so the flag holds across fixture instances and test classes within the same
        /// AppDomain.
        /// </summary>
        private static bool languageMetadataOverridden;

        [SetUp]
        public void SetUp()
        {
            XmlConfiguration.Init(Constants.PropertyFilePath);

            var cultureXmlLanguage = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);

            // Overriding this metadata is allowed only once per AppDomain, so it is done only on
            // the first SetUp in the same run.
            if (!languageMetadataOverridden)
            {
                FrameworkElement.LanguageProperty.OverrideMetadata(
                        typeof(FrameworkElement),
                        new FrameworkPropertyMetadata(cultureXmlLanguage));
                languageMetadataOverridden = true;
            }

            var builder = new ContainerBuilder();

            builder.RegisterModule(new BasicModule());

            builder.RegisterType<LanguageManager>().SingleInstance();

            var rootContainer = builder.Build();

            var languageManager = rootContainer.Resolve<LanguageManager>();
            // LanguageManager is a singleton, so this culture is what later resolutions through
            // Scope see.
            languageManager.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            var containerBuilder = new ContainerBuilder();

            using (rootContainer.BeginLifetimeScope())
            {
                foreach (var f in Directory.GetFiles(Directory.GetCurrentDirectory(), "CalteNix.Addax.*.dll"))
                    Assembly.LoadFrom(f);

                // Each component type is built with Activator.CreateInstance, so it needs a public
                // parameterless constructor, or SetUp throws.
                foreach (var t in AppDomain.CurrentDomain.GetAssemblies().SelectMany(x => x.GetTypes())
                    .Where(t => t.IsAssignableTo<IComponent>() && t.IsClass && !t.IsAbstract))
                {
                    var instance2 = (IComponent)Activator.CreateInstance(t);
                    foreach (var module in instance2.GetModules())
                    {
                        containerBuilder.RegisterModule(module);
                    }
                }
            }

            // Update adds the collected module registrations to the already-built root container,
            // next to BasicModule and LanguageManager.
            containerBuilder.Update(rootContainer);

            Scope = rootContainer.BeginLifetimeScope();
        }
    }
}
