/*
 * Application-wide settings: file locations derived from the directory of the running assembly,
 * key names used to look up configuration values, network ports and unit factors, plus a factory
 * for the invoice-browsing access right. Most fields are mutable statics and can be reassigned at
 * run time.
 */
using System;
using System.IO;
using CalteNix.Addax.AccessRights;

namespace CalteNix.Addax
{
    public class Constants
    {
        public static string ApplicationPath = Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location );
        public static string PropertyFilePath = Path.Combine( ApplicationPath, "Configuration.xml" );
        public static string ImageFilesPath = Path.Combine( ApplicationPath, "Images/" );
        /// <summary>
        /// Has no initialiser, so it stays null until assigned elsewhere.
        /// </summary>
        public static string PlantImageFilesPath;
        /// <summary>
        /// Static initialisers run in declaration order, so ImageFilesPath must stay above the logo
        /// paths that combine with it.
        /// </summary>
        public static string CompanyLogoPath = Path.Combine( ImageFilesPath, "companyLogo" );
        public static string AddaxLogoPath = Path.Combine( ImageFilesPath, "addaxLogo.png" );
        public static string TempFilesPath = Path.Combine( ApplicationPath, "temp" );
        public static string BackupFolder = Path.Combine( ApplicationPath, "backups" );

        /// <summary>
        /// These hold key names, not the settings themselves.
        /// </summary>
        public static string DatabasePath = "DatabasePath";
        public static string DatabaseUser = "DatabaseUser";
        public static string DatabasePassword = "DatabasePassword";
        public static string ImagesLocation = "ImagesLocation";
        public static string ServerIp = "ServerIp";
        public static string StayInLocalMode = "StayInLocalMode";
        /// <summary>
        /// Pair for centimetre and pixel conversion: 96 / 2.54 gives about 37.8 pixels per
        /// centimetre.
        /// </summary>
        public static double DotsPerInch = 96;
        public static double CmInInch = 2.54;

        public static string BackupPrefix = "Backup";
        public static string BackupImageFolderName = "Images";
        public const string AdditionalHashText = "ADDITIONAL_HASH_TEXT_PLACEHOLDER";

        public static string ServerServicePort = "10567";
        public static string ClientServicePort = "10679";
        public static int ClientGroupNumber = 2;
        public const string DatabasePathConst = "-databasePath";
        public const string ShowAllString = "pokaż wszystkie";

        public const string ProductCategoryDictionaryName = "ProductCategory";
        public const string ProducsSubCategoryPrefix = "SubCategoriesOf_";

        public static string DdeServerName = "";
        public static string AcrobatReaderPath = "";

        /// <summary>
        /// Builds a new, inactive access right with a fixed identifier on every call; the optional
        /// parent links it into a hierarchy.
        /// </summary>
        public static AccessRight GetInvoiceBrowseAccessRight( AccessRight parent = null )
        {
            return new AccessRight()
              {
                  Active = false,
                  Name = "BrowseInvoice",
                  Identifier = new Guid( "789022A6-5B95-4986-A0B8-0CBC3BDC498A" ),
                  Parent = parent
              };
        }

        public static string CurrentVersion
        {
            get
            {
                return "1.0.0";
            }
        }

    }
}
