/*
 * Autofac wiring for plant management. PlantsComponent gives the host its name and two modules.
 * PlantsModule registers plant data access, services, views, view models, the import menu item,
 * the import handler and access rights. Registrations with As map a class to a shared type it
 * extends or implements, such as MainTabItem, TopMenuItem or IModuleImportHandler. Concrete
 * registrations serve constructor injection and Func factories like those taken by the import view
 * and the menu item. Load also copies the plant style resources into the application resources.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Autofac;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Offers.Entities;
using CalteNix.Addax.PlantsManagement.Backups;
using CalteNix.Addax.PlantsManagement.Controls;
using CalteNix.Addax.PlantsManagement.Database;
using CalteNix.Addax.PlantsManagement.Plants;
using CalteNix.Addax.PlantsManagement.Plants.Database;
using CalteNix.Addax.PlantsManagement.Printing;
using CalteNix.Addax.PlantsManagement.Printing.Views;
using CalteNix.Addax.PlantsManagement.Printing.Views.ViewModels;
using CalteNix.Addax.PlantsManagement.Services;
using CalteNix.Addax.PlantsManagement.Views;
using CalteNix.Addax.PlantsManagement.Views.ViewModels;
using CalteNix.Addax.Products.Views;
using CalteNix.Addax.Products.Views.ViewModels;
using CalteNix.Addax.Views.TopMenuItems;
using CalteNix.Addax.Views.ViewCreators;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Tools;

namespace CalteNix.Addax.PlantsManagement
{
    class PlantsComponent: IComponent
    {
        /// <summary>
        /// Activate and Deactivate do nothing; all setup happens through the modules'
        /// registrations.
        /// </summary>
        public void Activate(ILifetimeScope scope)
        {
        }

        public void Deactivate(ILifetimeScope scope)
        {
        }

        public IEnumerable<Module> GetModules()
        {
            yield return new PlantsModule();
            yield return new PlantsPrintModule();
        }

        public string Name
        {
            get { return "PlantsManagement"; }
        }
    }

    public class PlantsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Autofac's default lifetime applies, so each resolve, including each call to a Func
            // factory, yields a new instance.
            builder.RegisterType<LabelProjectCanvas>();
            builder.RegisterType<PlantDao>().As<IPlantDao>();
            builder.RegisterType<PlantPictureDao>().As<IPlantPictureDao>();

            builder.RegisterType<PlantService>().As<IPlantService>();
            builder.RegisterType<PlantPictureService>().As<IPlantPictureService>();

            builder.RegisterType<PageDesign>();
            builder.RegisterType<LabelDesign>();
            builder.RegisterType<PlantEditView>();
            builder.RegisterType<PlantsControl>();
            builder.RegisterType<PlantTabItem>().As<MainTabItem>();
            builder.RegisterType<PhotoManager>();

            builder.RegisterType<PlantsControlViewModel>();
            builder.RegisterType<PlantEditViewModel>();
            builder.RegisterType<PhotoManagerViewModel>();

            builder.RegisterType<PageDesignViewModel>();
            builder.RegisterType<LabelDesignViewModel>();

            builder.RegisterType<LabelProjectChooser>().As<ILabelProjectChooser>();
            builder.RegisterType<LabelProjectChooserViewModel>();
            builder.RegisterType<ProductAdditionalAction>().As<AdditionalAction>();

            // Together these make up the Excel plant import: the view receives its view model
            // through its constructor, and the menu item receives a factory for the view.
            builder.RegisterType<PlantImportView>();
            builder.RegisterType<PlantImportViewModel>();
            builder.RegisterType<ImportPlantFromExcelMenuItem>().As<TopMenuItem>();

            builder.RegisterType<PlantsModuleImportHandler>().As<IModuleImportHandler>();

            builder.RegisterType<PlantList>();

            // The style dictionary is loaded while the container is being built, before any view
            // is resolved.
            var plantResources = ControlHelper.GetResource<ResourceDictionary>("/CalteNix.Addax.PlantsManagement;component/Styles/PlantsResources.xaml");

            // Without a running WPF application the styles are not copied. Resources.Add requires
            // each key to be absent from the application dictionary.
            if (Application.Current != null)
                foreach (var key in plantResources.Keys)
                {
                    Application.Current.Resources.Add(key, plantResources[key]);
                }

            builder.RegisterType<PlantsAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<PlantsAdditionalOfferFilter>().As<PlantAdditionalFilter>();
        }
    }
}
