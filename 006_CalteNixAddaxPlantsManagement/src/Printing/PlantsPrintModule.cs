/*
 * Autofac module that registers the printing services, DAOs, label windows, view models and the
 * printing tab. Interface mappings let consumers ask for services by interface. PrintingTabItem is
 * registered as MainTabItem, so anything resolving MainTabItem receives it.
 */
using Autofac;
using CalteNix.Addax.PlantsManagement.Printing.Database;
using CalteNix.Addax.PlantsManagement.Printing.Views;
using CalteNix.Addax.PlantsManagement.Printing.Views.ViewModels;

namespace CalteNix.Addax.PlantsManagement.Printing
{
    public class PlantsPrintModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<PageProjectService>().As<Services.IPageProjectService>();
            builder.RegisterType<LabelProjectService>().As<Services.ILabelProjectService>();
            builder.RegisterType<PageProjectDao>().As<PlantsManagement.Database.IPageProjectDao>();
            builder.RegisterType<LabelProjectDao>().As<PlantsManagement.Database.ILabelProjectDao>();

            // Registered under their own types, so Autofac can also supply the
            // Func<PrintingLabels> factory that PrintingTabItem takes.
            builder.RegisterType<PrintingLabels>();
            builder.RegisterType<LabelDesign>();

            //ViewModels
            builder.RegisterType<PrintingLabelsViewModel>();
            builder.RegisterType<LabelDesignViewModel>();

            builder.RegisterType<PrintingTabItem>().As<Addax.Views.ViewCreators.MainTabItem>();
        }
    }
}
