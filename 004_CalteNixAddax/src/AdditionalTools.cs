/*
 * Utility helpers for the Addax WPF client: Roman month numerals, short codes built from Latin
 * names, bitmap loading and conversion, month-set formatting and canvas rendering. Code generation
 * works in two layers. A public overload asks a plant or product service whether a code is taken.
 * While it is, the overload calls the private generator again with the previous code and an
 * attempt counter, so one more letter is appended or inserted. CreateIntervals sorts month
 * numbers, writes runs through MonthAsRoman, then rewrites runs that wrap from December into
 * January.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Media;
using CalteNix.Addax.PlantsManagement.Services;
using System.Text.RegularExpressions;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Service;

namespace CalteNix.Addax
{
    public class AdditionalTools
    {
        /// <summary>
        /// Converts given month number to roman number.
        /// </summary>
        /// <param name="month"></param>
        /// <returns></returns>
        public static string MonthAsRoman(int month)
        {
            switch( month )
            {
                case 1:
                    return "I";
                case 2:
                    return "II";
                case 3:
                    return "III";
                case 4:
                    return "IV";
                case 5:
                    return "V";
                case 6:
                    return "VI";
                case 7:
                    return "VII";
                case 8:
                    return "VIII";
                case 9:
                    return "IX";
                case 10:
                    return "X";
                case 11:
                    return "XI";
                case 12:
                    return "XII";
                default:
                    // Any value outside 1–12, such as 0 or 13, ends here; CreateIntervals does not
                    // filter its input, so such a month makes it throw as well.
                    throw new Exception( "Wrong number given" );
            }
        }

        #region generate code

        /// <summary>
        /// Starts from the base code and, while the plant service reports it as taken, asks for a
        /// longer variant; num is both the attempt counter and the offset the generator uses to
        /// pick the next letter. After 16 rejected variants it shows a warning asking for the code
        /// to be typed by hand and returns an empty string.
        /// </summary>
        public static string GenerateCode( string latinName, IPlantService plantService )
        {
            var code = GenerateCode( latinName );
            int num = 0;
            while( plantService.CodeExist( code ) )
            {
                code = GenerateCode( latinName, code, num );
                num++;
                if( num > 15 )
                {
                    MessageBox.Show( "Nie można wygenerować kodu. Konieczne " +
                                     "jest wpisanie kodu ręcznie.", "Problem",
                                     MessageBoxButton.OK, MessageBoxImage.Warning );
                    code = "";
                    break;
                }
            }
            return code;
        }

        /// <summary>
        /// Same retry loop as the plant overload, but uniqueness is checked against product codes.
        /// </summary>
        public static string GenerateCode( string latinName, IProductService productService )
        {
            var code = GenerateCode( latinName );
            int num = 0;
            while( productService.CodeExist( code ) )
            {
                code = GenerateCode( latinName, code, num );
                num++;
                if( num > 15 )
                {
                    MessageBox.Show( "Nie można wygenerować kodu. Konieczne " +
                                     "jest wpisanie kodu ręcznie.", "Problem",
                                     MessageBoxButton.OK, MessageBoxImage.Warning );
                    code = "";
                    break;
                }
            }
            return code;
        }

        /// <summary>
        /// With newCode null this yields the base code; otherwise the base code gets one extra
        /// letter chosen by num. Any exception raised inside makes it return null.
        /// </summary>
        private static string GenerateCode( string usedText, string newCode = null, int num = 0 )
        {
            int stepNumber = num;
            try 
            {
                // Normalises the name before letters are picked: quote marks, backticks and
                // hyphens are dropped, diacritics removed and everything lowercased, so "Rosa
                // canina" becomes "rosa canina".
                usedText = usedText.Trim();
                usedText = usedText.Replace( "'", string.Empty );
                usedText = usedText.Replace( "`", string.Empty );
                usedText = usedText.Replace( "'", string.Empty );
                usedText = usedText.Replace( "\"", string.Empty );
                usedText = usedText.Replace( "-", string.Empty );
                usedText = StringHelper.RemoveDiacritics( usedText );
                usedText = usedText.ToLower();
                // Splits on single spaces only, so doubled spaces yield empty entries, which the
                // loop below skips.
                string[] wordsCollection = usedText.Split( new char[] { ' ' } );

                string result = "";
                foreach( string s in wordsCollection )
                {
                    if( s.Length == 0 )
                        continue;
                    // The first word of at least two letters contributes two letters and each
                    // later non-empty word its first letter, so "rosa canina" gives "roc"; shorter
                    // leading words are skipped while result is still empty.
                    if( result.Equals( "" ) )
                    {
                        if( s.Length < 2 )
                            continue;
                        result += s[0];
                        result += s[1];
                    }
                    else
                        result += s[0];
                }
                // Przyrostowe tworzenie kodu
                if( newCode != null )
                {
                    // Equal length means the previous code was the base code, i.e. the first
                    // collision: the second letter of the last word is appended, so "roc" becomes
                    // "roca"; if the last word has one letter, the second letter of the word
                    // before it is used.
                    if( newCode.Length == result.Length ) // Kod powstał jako pierwszy. Trzeba dodać pierwszą literkę nazwy
                    {
                        if( wordsCollection[wordsCollection.Length - 1].Length > 1 )
                            result += wordsCollection[wordsCollection.Length - 1][1];
                        else
                            result += wordsCollection[wordsCollection.Length - 2][1];
                    }
                    else
                    {
                        // Dodawanie kolejnych pierwszych liter na koniec kodu. (color -> colou -> colol...)
                        for( int i = 1; i < wordsCollection[wordsCollection.Length - 1].Length; i++ )
                        {
                            // num counts down through the last word's letters from index 1; when
                            // it reaches zero that letter is appended to the base code and
                            // returned at once. With "canina", num 1 gives "rocn" and num 2 gives
                            // "roci".
                            if( num == 0 )
                            {
                                result += wordsCollection[wordsCollection.Length - 1][i];
                                return result;
                            }
                            else
                                num--;
                        }
                        // Dodawanie kolejnych pierwszych liter na koniec kodu. Drugiego słowa tym razem. (purpurea album -> purpurek album -> purpurel album...)
                        for( int i = 1; i < wordsCollection[wordsCollection.Length - 2].Length; i++ )
                        {
                            // Once the last word's letters are used up, the remaining count walks
                            // the second-to-last word from index 1 and inserts that letter two
                            // characters before the end of the code instead of appending it.
                            if( num == 0 )
                            {
                                result = result.Insert( result.Length - 2, wordsCollection[wordsCollection.Length - 2][i].ToString() );
                                return result;
                            }
                            else
                                num--;
                        }
                    }
                }
                // The code must consist only of lowercase ASCII letters; anything else, such as a
                // digit left in the name, triggers another pass that treats the current result as
                // the previous code, until stepNumber passes 15 and the code is returned as it is.
                Regex r = new Regex( @"^[a-z]+$" );
                if( !r.Match( result ).Success )
                {
                    if( stepNumber > 15 )
                        return result;
                    else
                        return GenerateCode( usedText, result, stepNumber + 1 );
                }
                return result;
            }
            catch( Exception )
            { return null; }
        }
        #endregion

        #region images

        /// <summary>
        /// OnLoad reads the whole image during EndInit, so the source file is not held open
        /// afterwards, and IgnoreImageCache makes a repeated URI be read again instead of served
        /// from the WPF image cache.
        /// </summary>
        public static BitmapImage BitmapFromUri( Uri source )
        {
            try
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = source;
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                bitmap.EndInit();
                return bitmap;
            }
            catch( System.IO.FileNotFoundException )
            {
                // Only a missing file is handled: the user is shown the missing URI and the blank
                // plant image embedded in the application resources is returned; other loading
                // errors propagate.
                InterfaceTools.InteractionHelper.ShowErrorMessage( "Nie można odnaleźć pliku: " + source.AbsoluteUri );
                return new BitmapImage( new Uri( "pack://application:,,,/CalteNix.Addax;component/Images/plantBlank.png" ) );
            }
        }
        #endregion

        #region intervals

        /// <summary>
        /// The input is copied and sorted, so the caller's list is untouched, and -1 marks that no
        /// month has been seen yet. Example {3,4,5,8}: "III" is written, 4 and 5 extend the run,
        /// the gap before 8 adds "-V,VIII", giving "III-V,VIII". An empty list returns an empty
        /// string.
        /// </summary>
        public static string CreateIntervals( IList<int> list )
        {
            string result = "";
            List<int> mList = new List<int>( list );
            mList.Sort();

            int previous = -1;
            int begining = -1;
            for( int i = 0; i < mList.Count; i++ )
            {
                if( previous == -1 ) // first number
                {
                    result += MonthAsRoman( mList[i] );
                    begining = mList[i];
                }
                else
                {
                    // A gap closes the current run; a run of a single month gets no upper bound,
                    // only the comma and the next month. Repeated months fail this test and
                    // collapse into one.
                    if( previous < mList[i] - 1 ) // end of interval
                    {
                        if( begining == previous )
                        {
                            result += ("," + MonthAsRoman( mList[i] ));
                        }
                        else
                        {
                            result += ("-" + MonthAsRoman( previous ) + "," + MonthAsRoman( mList[i] ));
                        }
                        begining = mList[i]; // wskaż ponowny początek nowego przedziału
                    }
                }
                previous = mList[i];
            }
            // ostatnia liczba to końca jakiegoś przedziału
            if( previous > begining )
            {
                result += ("-" + MonthAsRoman( previous ));
            }
            // The following rewrites join a run ending in December with one starting in January.
            // Example {1,2,11,12}: "I-II,XI-XII" becomes ",XI-II", built from the last run's start
            // and the first run's end, and the leading comma is trimmed below, giving "XI-II".
            if( result.EndsWith( "-XII" ) && result.StartsWith( "I-" ) && result.Contains( "," ) )
            {
                var s = result.Substring( 1, result.Length - 1 );

                var pre = result.Substring( result.LastIndexOf( ',' ), result.LastIndexOf( '-' ) - result.LastIndexOf( ',' ) );

                result = (pre + s.Substring( 0, s.LastIndexOf( ',' ) ));
            }
            // Example {1,11,12}: "I,XI-XII" becomes "XI-I".
            if( result.EndsWith( "-XII" ) && result.StartsWith( "I," ) )
            {
                result = result.Substring( 2, result.Length - 2 ).Replace( "-XII", "-I" );
            }
            // Example {1,2,12}: "I-II,XII" becomes "XII-II".
            if( result.EndsWith( ",XII" ) && result.StartsWith( "I-" ) )
            {
                result = ("XII-" + result.Substring( 2, result.Length - 6 ));
            }
            // Example {1,12}: "I,XII" becomes "XII-I," and the trailing comma is removed below;
            // Math.Max keeps the substring length non-negative in this shortest case.
            if( result.EndsWith( ",XII" ) && result.StartsWith( "I," ) )
            {
                result = ("XII-I," + result.Substring( 2, Math.Max( 0, result.Length - 6 ) ));
            }
            result = result.Trim();
            // Strips a single stray comma left at either end by the rewrites above.
            if( result.EndsWith( "," ) )
                result = result.Substring( 0, result.Length - 1 );
            if( result.StartsWith( "," ) )
                result = result.Substring( 1, result.Length - 1 );
            return result;
        }
        #endregion

        /// <summary>
        /// Exports given canvas to png format image source.
        /// </summary>
        /// <param name="surface"></param>
        /// <returns></returns>
        public static BitmapSource ExportToPng( Canvas surface )
        {

            // Save current canvas transform
            var transform = surface.LayoutTransform;
            // Breset current transform (in case it is scaled or rotated)
            surface.LayoutTransform = null;

            // Get the size of canvas
            Size size = new Size( surface.Width, surface.Height );
            // Measure and arrange the surface
            // VERY IMPORTANT
            surface.Measure( size );
            // Measure and Arrange at the canvas's own Width and Height lay out its children at
            // that size so Render draws them in place; the transform was cleared first so scaling
            // or rotation does not change the captured size.
            surface.Arrange( new Rect( size ) );
            // Create a render bitmap and push the surface to it
            var renderBitmap = new RenderTargetBitmap( (int)size.Width, (int)size.Height, 96d, 96d, PixelFormats.Pbgra32 );
            // The bitmap is 96 dpi Pbgra32 with the size truncated to whole pixels; it is returned
            // after the original LayoutTransform is restored.
            renderBitmap.Render( surface );

            var pngEncoder = new PngBitmapEncoder();
            pngEncoder.Frames.Add( BitmapFrame.Create( renderBitmap ) );
            // Restore previously saved layout
            surface.LayoutTransform = transform;
            return renderBitmap;
        }

        /// <summary>
        /// Converts a System.Drawing image to a WPF image source by encoding it as BMP into a
        /// memory stream.
        /// </summary>
        public static ImageSource GetImageSourceFromDrawingImage( System.Drawing.Image encode )
        {
            BitmapImage im = new BitmapImage();
            im.BeginInit();
            System.IO.MemoryStream memory = new System.IO.MemoryStream();
            encode.Save( memory, System.Drawing.Imaging.ImageFormat.Bmp );
            // Save leaves the stream position at the end, so it is rewound for the BitmapImage to
            // read the BMP data from the start.
            memory.Seek( 0, System.IO.SeekOrigin.Begin );
            im.StreamSource = memory;
            im.EndInit();
            return im;
        }
    }
}
