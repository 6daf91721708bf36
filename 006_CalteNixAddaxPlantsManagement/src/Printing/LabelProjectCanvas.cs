/*
 * A WPF canvas that holds one label design: it loads the design from XML, sizes itself to a single
 * label cell of a sheet layout, and keeps a list of content providers whose visuals it shows as
 * children. In design mode it tracks which provider is selected so that at most one is marked at a
 * time; in presentation or print mode it prepares each provider for output instead.
 * CreateDesignXml writes the providers back in the same root-plus-children shape that LoadProject
 * reads. InPresentationMode must be set before providers are added, because AddControl reads it
 * only once per provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml;
using CalteNix.Addax.Entities;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Printing.Providers;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;
using Image = System.Windows.Controls.Image;

namespace CalteNix.Addax.PlantsManagement.Printing
{
    public class LabelProjectCanvas : Canvas
    {
        public const string SelectedProviderProperty = "SelectedProvider";

        private string pageProjectName;

        public string PageProjectName
        {
            get { return this.pageProjectName; }
            set
            {
                this.pageProjectName = value;
                this.RaisePropertyChanged("PageProjectName");
            }
        }

        private IContentProvider selectedProvider;

        /// <summary>
        /// Keeps insertion order, which is the XML child order on load, the order of Children and
        /// the order written by CreateDesignXml.
        /// </summary>
        private IList<IContentProvider> ProjectElements = new List<IContentProvider>();

        private string projectName;

        public string ProjectName
        {
            get { return this.projectName; }
            set
            {
                this.projectName = value;
                this.RaisePropertyChanged("ProjectName");
            }
        }

        public const string InPresentationModeProperty = "InPresentationMode";

        private bool inPresentationMode;

        /// <summary>
        /// Raises a change only when the value really changes, unlike the other properties, which
        /// raise on every assignment.
        /// </summary>
        public virtual bool InPresentationMode
        {
            get { return this.inPresentationMode; }
            set
            {
                if (value == this.inPresentationMode) return;

                this.inPresentationMode = value;
                this.RaisePropertyChanged(InPresentationModeProperty);
            }
        }

        public IContentProvider SelectedProvider
        {
            get { return this.selectedProvider; }
            set
            {
                this.selectedProvider = value;
                this.RaisePropertyChanged(SelectedProviderProperty);
            }
        }

        public LabelProjectCanvas()
        {
            // Releasing the mouse over the canvas clears the current selection; LoadProject
            // detaches this in print mode.
            this.MouseLeftButtonUp += this.MouseButtonUpProject;
        }

        private void MouseButtonUpProject(object sender, MouseButtonEventArgs e)
        {
            if (this.SelectedProvider != null)
                this.SelectedProvider.IsSelected = false;

            this.SelectedProvider = null;
        }

        public void LoadProject(XmlDocument xmldoc, string name, XmlDocument pageProjectDoc, bool printMode)
        {
            // In print mode, clicks must not alter selection, so the handler is detached before
            // any provider is created.
            if (printMode)
                this.MouseLeftButtonUp -= this.MouseButtonUpProject;
            ProjectName = name;
            var root = (XmlElement)xmldoc.FirstChild;
            // The root must carry a PageProject attribute; SetLabelDimensions later replaces this
            // value with the page project's own name.
            PageProjectName = root.Attributes["PageProject"].Value;

            // With no sheet layout the canvas cannot be sized, so loading stops after setting the
            // names and before any provider is added.
            if (pageProjectDoc == null)
            {
                InteractionHelper.ShowErrorMessage("Brak projektu arkusza. Projekt nie może zostać załadowany.");
                return;
            };

            var pageProject = new PageProjectVisual(pageProjectDoc, PageProjectName);
            SetLabelDimensions(pageProject);

            foreach (XmlElement child in root.ChildNodes)
            {
                // The element name picks the provider type, and the element itself carries its
                // settings.
                this.AddControl(ProvidersFactory.GetProvider(child.Name, child, printMode));
            }
        }

        /// <summary>
        /// Ustawianie wielkości
        /// </summary>
        public void SetLabelDimensions(PageProjectVisual pp)
        {
            // Page size in centimetres is turned into inches and then into pixels at the
            // configured resolution.
            int width = (int)(pp.Width / Constants.CmInInch * Constants.DotsPerInch); //szerokosc w pixelach
            int height = (int)(pp.Height / Constants.CmInInch * Constants.DotsPerInch); //wysokiość w pixelach

            // Each margin is scaled by its share of the page size, so it ends up in the same pixel
            // units as width and height.
            var marginTopPixels = pp.TopMargin / pp.Height * height;
            var marginVerticalPixels = pp.VerticalMargin / pp.Height * height;
            var marginDownPixels = pp.DownMargin / pp.Height * height;
            var marginLeftPixels = pp.LeftMargin / pp.Width * width;
            var marginRightPixels = pp.RightMargin / pp.Width * width;
            var marginHorizontalPixels = pp.HorizontalMargin / pp.Width * width;

            // One cell's size is what remains after outer margins and the gaps between cells,
            // shared equally; e.g. width 1000 px, left and right margins 50 px, gap 20 px, 2
            // columns gives (1000 - 50 - 50 - 20) / 2 = 440 px.
            var allowedHeight = (height - marginDownPixels - marginTopPixels - (pp.Rows - 1) * marginVerticalPixels) /
                                pp.Rows;

            var allowedWidth = (width - marginLeftPixels - marginRightPixels - (pp.Cols - 1) * marginHorizontalPixels) /
                                pp.Cols;

            // A rotated label swaps the cell's width and height.
            if (pp.Horizontal)
            {
                Height = allowedWidth;
                Width = allowedHeight;
            }
            else
            {
                Width = allowedWidth;
                Height = allowedHeight;
            }
            PageProjectName = pp.Name;
        }

        public void RefreshDesignData(OfferItem choosenPlant)
        {
            if (choosenPlant == null)
                return;

            // The gross price is recomputed from the retail price and the product's VAT rate
            // before providers read it; without a product the existing gross price is kept.
            if (choosenPlant.Product != null)
                choosenPlant.RetailGrossPrice = choosenPlant.RetailPrice * EnumHelper.GetVatRateMultiplier(choosenPlant.Product.VatRate);

            // A null item returns earlier, so providers keep their previous data; null providers
            // are skipped.
            foreach (var providerKVP in this.ProjectElements)
            {
                if (providerKVP == null)
                    continue;
                providerKVP.Data = choosenPlant;
            }
        }

        public void RefreshDesignData(Contractor choosenContractor)
        {
            if (choosenContractor == null)
                return;
            foreach (var providerKVP in this.ProjectElements)
            {
                if (providerKVP == null)
                    continue;
                providerKVP.ContractorData = choosenContractor;
            }
        }

        public void AddControl(IContentProvider provider)
        {
            this.ProjectElements.Add(provider);
            if (!InPresentationMode)
            {
                // Enforces single selection: when a provider becomes selected, the previously
                // selected one is cleared. A provider becoming unselected does not clear
                // SelectedProvider here; RemoveControl and the canvas click handler do that.
                provider.PropertyChanged +=
                    (s, args) =>
                        {
                            if (args.PropertyName != "IsSelected")
                                return;

                            if (((IContentProvider)s).IsSelected)
                            {
                                if (this.SelectedProvider != null && (this.SelectedProvider != s))
                                    this.SelectedProvider.IsSelected = false;

                                this.SelectedProvider = s as IContentProvider;
                            }
                        };
            }
            else
            {
                // In presentation mode no selection wiring is added and the provider is switched
                // to its output form at once.
                provider.PrepareForPrinting();
            }
            this.Children.Add(provider.Content);
        }


        public void RemoveControl()
        {
            if (this.SelectedProvider != null)
            {
                // The visual and the list entry are removed first; clearing IsSelected afterwards
                // triggers no reselection because the handler only acts on a true value.
                this.Children.Remove(this.SelectedProvider.Content);
                this.ProjectElements.Remove(this.SelectedProvider);
                this.SelectedProvider.IsSelected = false;

                this.SelectedProvider = null;
            }
        }

        public XmlElement CreateDesignXml()
        {

            // The returned element belongs to this new document and is not appended to it, so a
            // caller placing it in another document has to import it first.
            var doc = new XmlDocument();
            var root = doc.CreateElement("ProjectDesign");

            var pageProjectAttribute = doc.CreateAttribute("PageProject");
            pageProjectAttribute.Value = this.PageProjectName;
            root.Attributes.Append(pageProjectAttribute);

            foreach (var elem in ProjectElements)
            {
                root.AppendChild(elem.GetXmlDescription(doc));
            }

            return root;
        }

        public void PrepareForPrinting()
        {
            // Switches every provider, including ones added in design mode, to its output form.
            foreach (var element in this.ProjectElements)
            {
                element.PrepareForPrinting();
            }

            if (ApplicationContext.IsDemoVersion)
            {
                // Demo builds overlay two non-clickable images: one stretched over the whole label
                // and one square whose side equals the label height.
                this.Children.Add(new Image()
                {
                    Source =
                        new BitmapImage(
                            new Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/demolabel.png")),
                    IsHitTestVisible = false,
                    Width = this.Width,
                    Height = this.Height,
                    Stretch = System.Windows.Media.Stretch.Fill
                });

                this.Children.Add(new Image()
                {
                    Source =
                        new BitmapImage(
                            new Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/demolabel.png")),
                    IsHitTestVisible = false,
                    Width = this.Height,
                    Height = this.Height,
                    Stretch = System.Windows.Media.Stretch.Fill
                });
            }
        }

        /// <summary>
        /// Sets the text of the first provider named CustomText, or of the second one when second
        /// is true; e.g. with three such providers and second true, only the middle one changes.
        /// Nothing happens if no match is found.
        /// </summary>
        public void SetAdditionalText(string additionalText, bool second = false)
        {
            bool c = second;
            foreach (var provider in ProjectElements)
            {
                if (provider.Name == "CustomText")
                {
                    if (c)
                    {
                        c = false;
                        continue;
                    }

                    ((TextBlock)((Border)provider.Content.Content).Child).Text = additionalText;
                    break;
                }

            }
        }

        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string property)
        {
            // Copying the handler first means a subscriber removed between the check and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Parses the stored XML strings of both projects and hands them to the main loader; p is
        /// passed through as the print-mode flag.
        /// </summary>
        internal void LoadProject(LabelProject labelProject, PageProject pageProject, bool p)
        {
            // A null resolver stops the parser from fetching external entities or DTDs referenced
            // by the stored XML.
            var labelProjectXmlDocument = new XmlDocument { XmlResolver = null };
            labelProjectXmlDocument.LoadXml(labelProject.Xml);

            var pageProjectXmlDocument = new XmlDocument { XmlResolver = null };
            pageProjectXmlDocument.LoadXml(pageProject.Xml);


            this.LoadProject(labelProjectXmlDocument, labelProject.Name, pageProjectXmlDocument, p);
        }
    }
}
