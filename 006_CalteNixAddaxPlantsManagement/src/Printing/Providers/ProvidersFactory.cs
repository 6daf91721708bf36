/*
 * Keeps one table from saved provider names to constructor calls, and uses it both to make new
 * elements and to rebuild saved ones. The designer-name methods build a throwaway instance of
 * every provider, with no description and print mode off, only to read its DisplayAs. The
 * saved-project method looks its key up directly. The table key is the name GetProvider(name,
 * description, printMode) expects, and it is separate from the DisplayAs text the designer shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    /// <summary>
    /// Creates the label elements: a new one by the name shown in the designer, or a saved one
    /// from its XML element, whose name is the provider's Name.
    /// </summary>
    public static class ProvidersFactory
    {
        /// <summary>
        /// Keys are the names found in saved projects, so renaming a key stops projects that use
        /// the old name from loading. The barcode, ellipse and line providers take no print mode,
        /// so their lambdas ignore that argument.
        /// </summary>
        private static readonly Dictionary<string, Func<XmlElement, bool, IContentProvider>> Creators =
            new Dictionary<string, Func<XmlElement, bool, IContentProvider>>
                {
                    { "LatinName", (description, printMode) => new LatinNameProvider(description, printMode) },
                    { "PolishName", (description, printMode) => new PolishNameProvider(description, printMode) },
                    { "FirstPartNameProvider", (description, printMode) => new FirstPartNameProvider(description, printMode) },
                    { "Description", (description, printMode) => new DescriptionProvider(description, printMode) },
                    { "PlantCode", (description, printMode) => new PlantCodeProvider(description, printMode) },
                    { "OfferCode", (description, printMode) => new OfferCodeProvider(description, printMode) },
                    { "OfferSize", (description, printMode) => new OfferSizeProvider(description, printMode) },
                    { "OfferContainer", (description, printMode) => new OfferContainerProvider(description, printMode) },
                    { "RetailNetPrice", (description, printMode) => new RetailNetPriceProvider(description, printMode) },
                    { "RetailGrossPrice", (description, printMode) => new RetailGrossPriceProvider(description, printMode) },
                    { "BulkNetPrice", (description, printMode) => new BulkNetPriceProvider(description, printMode) },
                    { "BulkGrossPrice", (description, printMode) => new BulkGrossPriceProvider(description, printMode) },
                    { "CustomText", (description, printMode) => new CustomTextProvider(description, printMode) },
                    { "ContractorAddress", (description, printMode) => new ContractorAddressProvider(description, printMode) },
                    { "PassportTitle", (description, printMode) => new PassportTitleProvider(description, printMode) },
                    { "SellerRegistryNumber", (description, printMode) => new SellerRegistryNumberProvider(description, printMode) },
                    { "SerialNumber", (description, printMode) => new SerialNumberProvider(description, printMode) },
                    { "SourceCountry", (description, printMode) => new SourceCountryProvider(description, printMode) },
                    { "Image", (description, printMode) => new ImageProvider(description, printMode) },
                    { "ImageDescription", (description, printMode) => new ImageDescriptionProvider(description, printMode) },
                    { "CompanyLogo", (description, printMode) => new LogoProvider(description, printMode) },
                    { "EuropeanFlag", (description, printMode) => new EuropeanFlagProvider(description, printMode) },
                    { "EuropeanWhiteFlag", (description, printMode) => new EuropeanWhiteFlagProvider(description, printMode) },
                    { "Barcode", (description, printMode) => new BarcodeProvider(description) },
                    { "Barcode128OfferCode", (description, printMode) => new Barcode128OfferProvider(description) },
                    { "Barcode128IdCode", (description, printMode) => new Barcode128IdCodeProvider(description) },
                    { "Ellipse", (description, printMode) => new EllipseProvider(description) },
                    { "LineHorizontal", (description, printMode) => new LineHorizontalProvider(description) },
                    { "LineVertical", (description, printMode) => new LineVerticalProvider(description) }
                };

        /// <summary>
        /// The names shown in the designer, as a new list on every read, so callers may remove
        /// entries from it.
        /// </summary>
        public static List<string> ProvidersNames
        {
            // Each read constructs one instance of every provider in the table. The list follows
            // the dictionary's enumeration order, which the Dictionary contract does not guarantee
            // to be the insertion order.
            get { return Creators.Values.Select(create => create(null, false).DisplayAs).ToList(); }
        }

        /// <summary>
        /// A new element with default settings, chosen by its designer name.
        /// </summary>
        public static IContentProvider GetProvider(string displayAs)
        {
            // Builds instances until the first one whose DisplayAs matches. First throws
            // InvalidOperationException when no provider shows that name. If two providers shared
            // a name, the earlier one in enumeration order would be returned.
            return Creators.Values.Select(create => create(null, false)).First(provider => provider.DisplayAs == displayAs);
        }

        /// <summary>
        /// An element of a saved project, read from its XML description.
        /// </summary>
        public static IContentProvider GetProvider(string name, XmlElement description, bool printMode)
        {
            // The description and print mode go straight to the constructor. The indexer throws
            // KeyNotFoundException for a name not in the table and ArgumentNullException for a
            // null name.
            return Creators[name](description, printMode);
        }
    }
}
