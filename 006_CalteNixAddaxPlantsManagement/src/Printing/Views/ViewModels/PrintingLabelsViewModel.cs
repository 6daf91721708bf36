/*
 * Keeps the chosen sheet and label projects and the list of rows to print, then turns those rows
 * into a FixedDocument sent through a print dialog. Choosing a page project cascades: its label
 * project list is reloaded, and its XML is parsed to tell whether rows come from contractors.
 * AddLabels and AddLabel give each new row the projects chosen at that moment, so projects must be
 * chosen before rows are added. Printing reads the sheet geometry, converts it from centimetres to
 * pixels and places one freshly loaded label canvas per copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;
using CalteNix.Addax.Entities;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Services;
using Microsoft.Expression.Interactivity.Core;

namespace CalteNix.Addax.PlantsManagement.Printing.Views.ViewModels
{
    /// <summary>
    /// View model of the labels tab. Rows pair an offer item or a contractor with a label project
    /// (and an optional back-side project) and a number of copies. Printing lays the labels out on
    /// the sheets of the chosen page project, row by row from the chosen starting label.
    /// </summary>
    public class PrintingLabelsViewModel : NotifyObjectBase
    {
        /// <summary>
        /// These strings are passed to RaisePropertyChanged and must match the property names for
        /// bindings to update.
        /// </summary>
        public const string PageProjectsProperty = "PageProjects";
        public const string SelectedPageProjectProperty = "SelectedPageProject";
        public const string LabelProjectsProperty = "LabelProjects";
        public const string SelectedLabelProjectProperty = "SelectedLabelProject";
        public const string SelectedBackLabelProjectProperty = "SelectedBackLabelProject";
        public const string IsContractorsPageProperty = "IsContractorsPage";
        public const string SelectedPositionsProperty = "SelectedPositions";
        public const string SelectedContractorsProperty = "SelectedContractors";
        public const string SelectedNamesProperty = "SelectedNames";
        public const string AmountProperty = "Amount";
        public const string FromLabelNumberProperty = "FromLabelNumber";

        private readonly ILabelProjectService labelProjectService;
        private readonly IPageProjectService pageProjectService;
        /// <summary>
        /// The factories give a fresh canvas for every printed label and a fresh designer window
        /// each time a design command runs.
        /// </summary>
        private readonly Func<LabelProjectCanvas> createLabelProjectCanvas;
        private readonly Func<LabelDesign> createLabelDesign;
        private readonly Func<PageDesign> createPageDesign;

        private IList<string> pageProjects;
        private string selectedPageProject;
        private IList<string> labelProjects;
        private string selectedLabelProject;
        private string selectedBackLabelProject;
        private bool isContractorsPage;
        /// <summary>
        /// Both lists start empty rather than null, so SelectedNames can join them before anything
        /// is chosen.
        /// </summary>
        private List<OfferItem> selectedPositions = new List<OfferItem>();
        private List<Contractor> selectedContractors = new List<Contractor>();
        private int? amount;
        /// <summary>
        /// Starts at 1, the first label of a sheet.
        /// </summary>
        private int fromLabelNumber = 1;

        public PrintingLabelsViewModel(ILabelProjectService labelProjectService, IPageProjectService pageProjectService,
            Func<LabelProjectCanvas> createLabelProjectCanvas, Func<LabelDesign> createLabelDesign, Func<PageDesign> createPageDesign)
        {
            this.labelProjectService = labelProjectService;
            this.pageProjectService = pageProjectService;
            this.createLabelProjectCanvas = createLabelProjectCanvas;
            this.createLabelDesign = createLabelDesign;
            this.createPageDesign = createPageDesign;

            Labels = new ObservableCollection<PrintLabelItem>();
            // Only the names are loaded here. SelectedPageProject stays null, so LabelProjects
            // stays null until a sheet is chosen.
            PageProjects = pageProjectService.GetListOfNames();
        }

        public ObservableCollection<PrintLabelItem> Labels { get; private set; }

        public IList<string> PageProjects
        {
            get { return pageProjects; }
            set
            {
                pageProjects = value;
                RaisePropertyChanged(PageProjectsProperty);
            }
        }

        /// <summary>
        /// Choosing a sheet loads the label projects made for it and tells whether its labels are
        /// filled from contractors instead of offer items.
        /// </summary>
        public string SelectedPageProject
        {
            get { return selectedPageProject; }
            set
            {
                // There is no equality check, so assigning the same name raises the notice again
                // and reloads everything. RefreshProjects relies on this to pick up edited
                // projects.
                selectedPageProject = value;
                RaisePropertyChanged(SelectedPageProjectProperty);
                if (string.IsNullOrEmpty(value))
                {
                    // Clearing the sheet empties the label project list so the old sheet's
                    // projects are not left offered.
                    LabelProjects = new List<string>();
                    IsContractorsPage = false;
                    return;
                }
                LabelProjects = labelProjectService.GetListOfProjectsFor(value);
                // The whole page XML is parsed just to read ContractorsPage. That flag then
                // switches SelectedNames and AddLabels between contractors and offer items.
                IsContractorsPage = LoadPageVisual(pageProjectService.GetPageProject(value)).ContractorsPage;
            }
        }

        public IList<string> LabelProjects
        {
            get { return labelProjects; }
            set
            {
                labelProjects = value;
                RaisePropertyChanged(LabelProjectsProperty);
            }
        }

        public string SelectedLabelProject
        {
            get { return selectedLabelProject; }
            set
            {
                selectedLabelProject = value;
                RaisePropertyChanged(SelectedLabelProjectProperty);
            }
        }

        /// <summary>
        /// Optional label project printed on the back of the sheet.
        /// </summary>
        public string SelectedBackLabelProject
        {
            get { return selectedBackLabelProject; }
            set
            {
                selectedBackLabelProject = value;
                RaisePropertyChanged(SelectedBackLabelProjectProperty);
            }
        }

        public bool IsContractorsPage
        {
            get { return isContractorsPage; }
            set
            {
                isContractorsPage = value;
                RaisePropertyChanged(IsContractorsPageProperty);
            }
        }

        /// <summary>
        /// Offer items chosen for the next rows.
        /// </summary>
        public List<OfferItem> SelectedPositions
        {
            get { return selectedPositions; }
            set
            {
                // Both list setters also announce SelectedNames, because that text is built from
                // whichever list the sheet uses.
                selectedPositions = value;
                RaisePropertyChanged(SelectedPositionsProperty);
                RaisePropertyChanged(SelectedNamesProperty);
            }
        }

        /// <summary>
        /// Contractors chosen for the next rows of a contractors sheet.
        /// </summary>
        public List<Contractor> SelectedContractors
        {
            get { return selectedContractors; }
            set
            {
                selectedContractors = value;
                RaisePropertyChanged(SelectedContractorsProperty);
                RaisePropertyChanged(SelectedNamesProperty);
            }
        }

        /// <summary>
        /// The chosen offer items or contractors as one line of text.
        /// </summary>
        public string SelectedNames
        {
            get
            {
                // IsContractorsPage is read at each call. For example, contractors named A and B
                // give "A, B".
                return IsContractorsPage
                    ? string.Join(", ", SelectedContractors.Select(con => con.Name))
                    : string.Join(", ", SelectedPositions.Select(off => off.Product.ProductName));
            }
        }

        public int? Amount
        {
            get { return amount; }
            set
            {
                amount = value;
                RaisePropertyChanged(AmountProperty);
            }
        }

        /// <summary>
        /// Number of the first free label on the first sheet, counted row by row from 1.
        /// </summary>
        public int FromLabelNumber
        {
            get { return fromLabelNumber; }
            set
            {
                // Any number is stored here. CreateDocument clamps it into the sheet, so 0 acts as
                // 1, and 30 on a 24-label sheet acts as 24.
                fromLabelNumber = value;
                RaisePropertyChanged(FromLabelNumberProperty);
            }
        }

        public ICommand AddLabelCommand
        {
            // Each read returns a new ActionCommand, and all checks are made inside the called
            // methods.
            get { return new ActionCommand(AddLabels); }
        }

        public ICommand PrintCommand
        {
            get { return new ActionCommand(PrintLabels); }
        }

        public ICommand RefreshCommand
        {
            get { return new ActionCommand(RefreshProjects); }
        }

        public ICommand DesignCommand
        {
            get
            {
                return new ActionCommand(() =>
                    {
                        // ShowDialog blocks until the designer closes. The lists are then reloaded
                        // so that new or renamed projects appear.
                        createLabelDesign().ShowDialog();
                        RefreshProjects();
                    });
            }
        }

        public ICommand PageDesignCommand
        {
            get
            {
                return new ActionCommand(() =>
                    {
                        createPageDesign().ShowDialog();
                        RefreshProjects();
                    });
            }
        }

        /// <summary>
        /// Adds one row per chosen offer item or contractor, each with the entered number of copies.
        /// </summary>
        private void AddLabels()
        {
            // The label project is checked first, then the copy count. Nothing is added unless
            // both are valid.
            if (string.IsNullOrEmpty(SelectedLabelProject))
            {
                InteractionHelper.ShowWarningMessage("Należy wybrać projekt etykiety.");
                return;
            }
            // Amount is null while the field is empty. Null, zero and negative values are all
            // refused.
            if (Amount == null || Amount <= 0)
            {
                InteractionHelper.ShowWarningMessage("Należy podać liczbę etykiet większą od zera.");
                return;
            }
            if (IsContractorsPage)
            {
                foreach (var contractor in SelectedContractors)
                    Labels.Add(new PrintLabelItem(contractor, SelectedLabelProject, SelectedBackLabelProject, Amount.Value));
                // The list is replaced rather than cleared, so the setter's notices clear the
                // chosen names shown in the view.
                SelectedContractors = new List<Contractor>();
            }
            else
            {
                foreach (var offerItem in SelectedPositions)
                    AddLabel(offerItem, Amount.Value);
                SelectedPositions = new List<OfferItem>();
            }
        }

        /// <summary>
        /// Public so that LabelProjectChooserViewModel can add rows with a count per position. It
        /// does not check count or the chosen project. A count of zero or less gives a row whose
        /// copy loop in CreateDocument never runs.
        /// </summary>
        public void AddLabel(OfferItem offerItem, int count)
        {
            Labels.Add(new PrintLabelItem(offerItem, SelectedLabelProject, SelectedBackLabelProject, count));
        }

        public void DeletePositions(IList items)
        {
            // The items are copied first, so that removing rows cannot change the sequence being
            // walked, for example when items is a view's selection tied to Labels.
            foreach (var item in items.Cast<PrintLabelItem>().ToList())
                Labels.Remove(item);
        }

        private void RefreshProjects()
        {
            // Remembers the sheet, reloads the names, and reselects it only if it still exists.
            // The reassignment reruns the setter, which reloads that sheet's label projects.
            var pageProject = SelectedPageProject;
            PageProjects = pageProjectService.GetListOfNames();
            SelectedPageProject = PageProjects.Contains(pageProject) ? pageProject : null;
        }

        public void PrintLabels()
        {
            // An empty list and a missing sheet are both rejected before the print dialog opens.
            if (Labels.Count == 0)
            {
                InteractionHelper.ShowInformationMessage("Brak etykiet do wydrukowania.");
                return;
            }
            if (string.IsNullOrEmpty(SelectedPageProject))
            {
                InteractionHelper.ShowWarningMessage("Należy wybrać projekt arkusza.");
                return;
            }

            // Nothing is built when the dialog is cancelled or closed.
            var printDialog = new PrintDialog();
            if (printDialog.ShowDialog() != true) return;

            // The page project is fetched again, so the sheet layout saved most recently is the
            // one used.
            var document = CreateDocument(pageProjectService.GetPageProject(SelectedPageProject));
            printDialog.PrintDocument(document.DocumentPaginator, "Etykiety");
        }

        /// <summary>
        /// The labels fill the sheet row by row. A row with a back-side project also puts its back
        /// label on the page that follows its sheet, at the mirrored place, so that both sides meet
        /// when the sheet is printed on both sides.
        /// </summary>
        private FixedDocument CreateDocument(PageProject pageProject)
        {
            var page = LoadPageVisual(pageProject);

            // All geometry is converted to pixels once, before any label is placed.
            double pageWidth = ToPixels(page.Width);
            double pageHeight = ToPixels(page.Height);
            double left = ToPixels(page.LeftMargin);
            double top = ToPixels(page.TopMargin);
            double horizontal = ToPixels(page.HorizontalMargin);
            double vertical = ToPixels(page.VerticalMargin);
            // The width left after the margins and the gaps between columns is shared equally. For
            // example, a 21 cm sheet with 1 cm side margins, 3 columns and 0.5 cm gaps gives (21 -
            // 1 - 1 - 2 × 0.5) / 3 = 6 cm cells, converted to pixels.
            double cellWidth = (pageWidth - left - ToPixels(page.RightMargin) - (page.Cols - 1) * horizontal) / page.Cols;
            double cellHeight = (pageHeight - top - ToPixels(page.DownMargin) - (page.Rows - 1) * vertical) / page.Rows;
            int labelsOnPage = page.Rows * page.Cols;

            // This cache means each label project is fetched once per document, however many
            // copies use it.
            var labelProjects = new Dictionary<string, LabelProject>();
            var document = new FixedDocument();
            document.DocumentPaginator.PageSize = new Size(pageWidth, pageHeight);

            FixedPage frontPage = null;
            FixedPage backPage = null;
            // The slot is zero-based. FromLabelNumber 5 on a 3-column sheet starts at slot 4,
            // which is the second label of the second row.
            int slot = Math.Min(Math.Max(FromLabelNumber, 1), labelsOnPage) - 1;

            foreach (var item in Labels)
            {
                for (int i = 0; i < item.Amount; i++)
                {
                    // A new sheet is opened at the first copy and whenever the slot passes the
                    // last label. Only later sheets reset the slot to 0, so the starting number
                    // affects the first sheet alone.
                    if (frontPage == null || slot >= labelsOnPage)
                    {
                        if (frontPage != null) slot = 0;
                        frontPage = AddPage(document, pageWidth, pageHeight);
                        // Dropping the back page makes the next back label open a page right after
                        // this front page.
                        backPage = null;
                    }

                    // Integer division picks the row. Slot 4 on 3 columns falls in column 1 and
                    // row 1, both counted from 0.
                    double x = left + (slot % page.Cols) * (cellWidth + horizontal);
                    double y = top + (slot / page.Cols) * (cellHeight + vertical);

                    PlaceLabel(frontPage, CreateLabel(item, item.ProjectName, pageProject, labelProjects), x, y, page.Horizontal);

                    if (!string.IsNullOrEmpty(item.ProjectBackName))
                    {
                        if (backPage == null)
                            backPage = AddPage(document, pageWidth, pageHeight);
                        // The x position is mirrored across the sheet width while y stays the
                        // same. For example, on a 600-pixel page a cell at x 50 with width 200
                        // goes to 600 - 50 - 200 = 350.
                        PlaceLabel(backPage, CreateLabel(item, item.ProjectBackName, pageProject, labelProjects),
                                   pageWidth - x - cellWidth, y, page.Horizontal);
                    }
                    slot++;
                }
            }
            return document;
        }

        private LabelProjectCanvas CreateLabel(PrintLabelItem item, string projectName, PageProject pageProject,
            IDictionary<string, LabelProject> labelProjects)
        {
            // The dictionary is shared across the whole CreateDocument call, so the service is
            // asked once per project name.
            if (!labelProjects.ContainsKey(projectName))
                labelProjects.Add(projectName, labelProjectService.GetLabelProject(projectName));

            var canvas = createLabelProjectCanvas();
            // Presentation mode is set before loading, so the providers are prepared for printing
            // as they are added.
            canvas.InPresentationMode = true;
            // Each copy gets its own loaded canvas, because a visual can belong to only one page.
            canvas.LoadProject(labelProjects[projectName], pageProject, true);

            // A row holds either an offer item or a contractor. The offer item is used whenever it
            // is set.
            if (item.OfferItem != null)
                canvas.RefreshDesignData(item.OfferItem);
            else
                canvas.RefreshDesignData(item.Contractor);

            // Each additional text is applied only when it has content.
            if (!string.IsNullOrEmpty(item.AdditionalText1))
                canvas.SetAdditionalText(item.AdditionalText1);
            if (!string.IsNullOrEmpty(item.AdditionalText2))
                canvas.SetAdditionalText(item.AdditionalText2, true);

            // Called last, after the data and texts are set on the canvas.
            canvas.PrepareForPrinting();
            return canvas;
        }

        /// <summary>
        /// On a horizontal sheet the label is turned by 270 degrees, as in the sheet preview.
        /// </summary>
        private static void PlaceLabel(FixedPage fixedPage, LabelProjectCanvas label, double x, double y, bool horizontal)
        {
            // LayoutTransform, unlike RenderTransform, takes part in layout. The turned label
            // therefore occupies its rotated box at x and y.
            if (horizontal)
                label.LayoutTransform = new RotateTransform(270);
            FixedPage.SetLeft(label, x);
            FixedPage.SetTop(label, y);
            fixedPage.Children.Add(label);
        }

        private static FixedPage AddPage(FixedDocument document, double width, double height)
        {
            var fixedPage = new FixedPage { Width = width, Height = height };
            // The FixedPage is given its size and attached through IAddChild on PageContent, which
            // is how fixed pages are built in code.
            var pageContent = new PageContent();
            ((IAddChild)pageContent).AddChild(fixedPage);
            document.Pages.Add(pageContent);
            return fixedPage;
        }

        private static PageProjectVisual LoadPageVisual(PageProject pageProject)
        {
            // With XmlResolver set to null, the parser resolves no external entities or DTDs while
            // reading the stored XML.
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(pageProject.Xml);
            return new PageProjectVisual(doc, pageProject.Name);
        }

        /// <summary>
        /// Sheet sizes are kept in centimetres.
        /// </summary>
        private static double ToPixels(double centimetres)
        {
            // Divides by the centimetres in an inch, then multiplies by dots per inch. One inch
            // expressed in centimetres therefore gives exactly DotsPerInch pixels.
            return centimetres / Constants.CmInInch * Constants.DotsPerInch;
        }
    }
}
