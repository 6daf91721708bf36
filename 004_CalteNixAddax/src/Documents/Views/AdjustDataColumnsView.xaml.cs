/*
 * Hosts the column-mapping step of an import: the window registers Next and Cancel buttons, and
 * CreateColumnSchema gives each column of the imported table a ColumnDataType whose type is
 * guessed from keywords in its first rows. Each schema entry refreshes the view model's preview
 * whenever its number or type changes, and one more refresh runs after all columns are built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using CalteNix.Addax.Config;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Import;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;

namespace CalteNix.Addax.Documents.Views
{
    public partial class AdjustDataColumnsView : AdvancedWindow
    {
        public AdjustDataColumnsView(AdjustDataColumnsViewModel viewModel)
        {
            InitializeComponent();

            // CreateColumnSchema reads the view model back from DataContext, so it relies on this
            // assignment.
            DataContext = viewModel;

            var buttonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            registeredStackPanels.Add("DocumentPanel", ButtonsPanel);

            RegisterButtonInRegion("DocumentPanel", "NextCommand",
                SharedStrings.Next, buttonStyle, new AccessRights.AccessRight[] { });

            RegisterButtonInRegion("DocumentPanel", "CancelCommand",
                SharedStrings.Cancel, buttonStyle, new AccessRights.AccessRight[] { });
        }

        public void CreateColumnSchema(DataTable data)
        {
            // The cast throws if DataContext now holds anything other than an
            // AdjustDataColumnsViewModel.
            var viewModel = (AdjustDataColumnsViewModel)DataContext;

            viewModel.ImportedData = data;

            // Column numbers start at 1, while cells are read at columnNumber - 1.
            int columnNumber = 1;

            // Replaces any earlier schema, so a second call builds the list from scratch.
            viewModel.ColumnSchema = new List<ColumnDataType>();

            foreach (DataColumn column in data.Columns)
            {
                ColumnDataType columnDescription = new ColumnDataType
                {
                    ColumnNumber = columnNumber,
                    DataType = DocumentPositionDataType.None
                };

                // The handler is attached before the keyword guess, so a guessed DataType already
                // causes one preview refresh for that column.
                columnDescription.PropertyChanged += (obj, arg) => viewModel.RefreshPreview();

                StringBuilder combinedNames = new StringBuilder();

                // Samples at most the first ten rows; a table with no rows yields an empty string,
                // nothing matches and the type stays None.
                for (int i = 0; i < 10; i++)
                {
                    if (i >= data.Rows.Count)
                    {
                        break;
                    }

                    combinedNames.Append(data.Rows[i][columnNumber - 1] + " ");
                }

                string combinedString = combinedNames.ToString().ToLower();

                // Groups are tried in order on lowercase substring matches and the first hit wins.
                // For example, a column reading "cena zakupu" hits the zakupu group before the
                // group holding "cena", so it becomes PurchaseNetPrice, while a column that also
                // holds a word from this first group becomes PlantName.
                if (new[] { "nazwa", "gatunek", "odmiana", "roslina", "roślina", "produkt", "juniperus", "thuja", "taxus", "chamaecyparis" }
                    .Any(str => combinedString.Contains(str)))

                    columnDescription.DataType = DocumentPositionDataType.PlantName;

                else if (new[] { "pojemnik", "poj.", "opakowanie", "kontener", "doniczka", "bryła" }
                    .Any(str => combinedString.Contains(str)))

                    columnDescription.DataType = DocumentPositionDataType.Container;

                else if (new[] { "wielkość", "wysokość", "wymiar", "rozmiar", "wys.", "rozm." }
                    .Any(str => combinedString.Contains(str)))

                    columnDescription.DataType = DocumentPositionDataType.Size;

                else if (new[] { "zakupu" }
                    .Any(str => combinedString.Contains(str)))

                    columnDescription.DataType = DocumentPositionDataType.PurchaseNetPrice;

                else if (new[] { "zł", "cena", "detal", "hurt", "netto", "brutto" }
                    .Any(str => combinedString.Contains(str)))

                    columnDescription.DataType = DocumentPositionDataType.NetPrice;

                else if (new[] { "ilość", "ilosc", "sztuk", "ilości", "ilosci" }
                    .Any(str => combinedString.Contains(str)))

                    columnDescription.DataType = DocumentPositionDataType.Quantity;

                // Columns with no match are still added, keeping DataType None.
                viewModel.ColumnSchema.Add(columnDescription);

                columnNumber++;
            }

            // Runs even when no column changed type or the table has no columns, so the preview is
            // refreshed once for the finished schema.
            viewModel.RefreshPreview();
        }

    }
}
