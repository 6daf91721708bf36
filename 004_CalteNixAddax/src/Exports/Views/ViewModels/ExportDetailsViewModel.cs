/*
 * Backs a dialog that sets up a table export without performing it: ExportCommand only flags
 * CurrentEntity.PerformExport and closes, leaving the export to whoever reads the entity
 * afterwards. SaveConfiguration stores which columns are selected for export under a node named
 * after the table's ControlName, and the offer-specific options are shown only for the
 * "OfferTable" control.
 */
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Windows;


using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Exports.Data;
using CalteNix.Addax.InterfaceTools;

using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Users;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Config;
using CalteNix.Addax.Config.Database;

namespace CalteNix.Addax.Exports.Views.ViewModels
{
    public class ExportDetailsViewModel : EntityViewModel<ExportParameters>
    {
        #region Commands

        public ICommand ExportCommand
        {
            get
            {
                return new ActionCommand(() => ExportData());
            }
        }

        public ICommand SaveConfigurationCommand
        {
            get
            {
                return new ActionCommand(() => SaveConfiguration());
            }
        }

        public ICommand CancelQuickCommand
        {
            get
            {
                // Closes without changing PerformExport, so the caller sees no export request from
                // this dialog.
                return new ActionCommand(CloseAction);
            }
        }
        #endregion



        #region Constructor

        public ExportDetailsViewModel()
        {
            CurrentEntity = new ExportParameters();
            // The offer options stay hidden unless AfterSetEntityAction finds the offer table.
            OfferParametersVisible = Visibility.Collapsed;
        }


        #endregion
        #region Visibility


        public const string OfferParametersVisibleProperty = "OfferParametersVisible";
        private Visibility offerParametersVisible;
        public virtual Visibility OfferParametersVisible
        {
            get
            {
                return offerParametersVisible;
            }
            set
            {
                if (value == offerParametersVisible) return;
                offerParametersVisible = value;
                RaisePropertyChanged(OfferParametersVisibleProperty);
            }
        }

        #endregion


        public override void AfterSetEntityAction()
        {
            // Only ever makes the options visible; nothing collapses them again for the life of
            // this view model.
            if (CurrentEntity.ControlName == "OfferTable") OfferParametersVisible = Visibility.Visible;
        }

        private void ExportData()
        {
            // This flag is the dialog's only result; the export itself happens outside this class.
            CurrentEntity.PerformExport = true;
            CloseAction();
        }

        private void SaveConfiguration()
        {
            ConfigNodeDao cnd = new ConfigNodeDao();
            // Each table has its own node, keyed by ControlName under
            // Printing/TablesColumnToExport.
            ConfigNode node = Config.Configuration.Root["Printing"]["TablesColumnToExport"][CurrentEntity.ControlName];
            StringBuilder str = new StringBuilder();
            // Writes one flag per column in list order, so reading it back depends on the columns
            // keeping that order; three columns exported, skipped, exported give "1;0;1;" with a
            // trailing separator.
            foreach(var column in CurrentEntity.ColumnsWidth)
            {
                if (column.ColumnExport)
                    str.Append("1;");
                else
                    str.Append("0;");
            }
            node.SimpleValue = str.ToString();
            cnd.SaveConfigNode(node);
            InteractionHelper.ShowStatusWindow(DisplayingWindow, InteractionHelper.ConfirmationType.Save, null);
        }
    }
}
