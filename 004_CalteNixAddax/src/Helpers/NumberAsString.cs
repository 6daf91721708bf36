/*
 * Spells a non-negative int out in Polish words and picks the grammatical form of a currency name
 * for an amount. StringNumberBase builds the words right to left from groups of three digits,
 * inserting each piece at the front. ConvertNumberToString then collapses the doubled spaces left
 * by the padded word tables and trims the result. CurrencyString applies the same Polish plural
 * rule to choose one of three forms.
 */
using System.Collections.Generic;
using System.Text;


namespace CalteNix.Addax.Helpers
{
	public class NumberAsString
	{
		public static string ConvertNumberToString(int liczba)
		{
			// Example: 1234 builds " tysiąc  dwieście  trzydzieści  cztery ", which becomes
			// "tysiąc dwieście trzydzieści cztery".
			return StringNumberBase(liczba).Replace("  ", " ").Trim();
		}

		public static string CurrencyString(int liczba, string kodWaluty)
		{
			// An unknown currency code makes the dictionary indexer throw KeyNotFoundException.
			var waluta = Waluty[kodWaluty];
			return waluta[CurrencyIndex(liczba)];
		}

		static string zero = "zero";
		static string[] jednosci = new string[]{"", " jeden ", " dwa ", " trzy ", " cztery ", " pięć ", " sześć ", " siedem ", " osiem ", " dziewięć "};
		static string[] dziesiatki = new string[] { "", " dziesięć ", " dwadzieścia ", " trzydzieści ", " czterdzieści ", " pięćdziesiąt ", " sześćdziesiąt ", " siedemdziesiąt ", " osiemdziesiąt ", " dziewięćdziesiąt " };
		static string[] nascie = new string[] { "dziesięć", " jedenaście ", " dwanaście ", " trzynaście ", " czternaście ", " piętnaście ", " szesnaście ", " siedemnaście ", " osiemnaście ", " dziewiętnaście " };
		static string[] setki = new string[] { "", " sto ", " dwieście ", " trzysta ", " czterysta ", " pięćset ", " sześćset ", " siedemset ", " osiemset ", " dziewięćset " };
		/// <summary>
		/// Rows are thousand, million and billion; columns are the forms for 1, for 2-4 and for
		/// everything else. Three rows cover the whole int range.
		/// </summary>
		static string[,] rzedy = new string[,] { 
										{" tysiąc ", " tysiące ", " tysięcy "}, 
										{" milion ", " miliony ", " milionów "}, 
										{" miliard ", " miliardy ", " miliardów "} };
		static Dictionary<string, string[]> Waluty = new Dictionary<string, string[]>{
			{ "PLN", new string[]{"złoty", "złote", "złotych"}}, 
			{ "RUB", new string[] {"rubel", "ruble", "rubli"}},
			{ "USD", new string[] {"dolar", "dolary", "dolarów"}},
			{ "EUR", new string[] { "euro", "euro", "euro"}}
		};

		static string StringNumberBase(int wartosc)
		{
			StringBuilder tekst = new StringBuilder();
			if (wartosc == 0) return zero;

			int jed = wartosc % 10;
			int dzi = wartosc % 100;
			int setk = (wartosc % 1000) / 100;

			// Values 11-19 use the single -naście words, while 10 falls through to dziesiatki[1].
			if (dzi > 10 && dzi < 20) tekst.Insert(0, nascie[jed]);
			else
			{
				tekst.Insert(0, jednosci[jed]);
				tekst.Insert(0, dziesiatki[dzi / 10]);
			}
			tekst.Insert(0, setki[setk]);
			wartosc /= 1000;
			int rz = 0;
			while (wartosc > 0)
			{
				jed = wartosc % 10;
				dzi = wartosc % 100;
				setk = (wartosc % 1000) / 100;
				// A group below 10 gets the bare rank word for 1 ("tysiąc", not "jeden tysiąc"),
				// the digit plus the plural form for 2-9, and nothing for 0, so 1000000 yields
				// only "milion".
				if ((wartosc % 1000) / 10 == 0)
				{
					if (jed == 1) tekst.Insert(0, rzedy[rz, 0]);
					else if (jed >= 2 && jed <= 4) tekst.Insert(0, rzedy[rz, 1]);
					else if (jed > 0) tekst.Insert(0, rzedy[rz, 2]);
					if (jed > 1)
						tekst.Insert(0, jednosci[jed]);

					rz++;
					wartosc /= 1000;
					continue;
				}
				// In the higher groups, teens take the genitive plural; for example 15000 gives
				// "piętnaście tysięcy".
				if (dzi >= 10 && dzi < 20) { tekst.Insert(0, rzedy[rz, 2]); tekst.Insert(0, nascie[dzi % 10]); }
				else
				{
					if (jed >= 2 && jed <= 4) tekst.Insert(0, rzedy[rz, 1]);
					else tekst.Insert(0, rzedy[rz, 2]);
					tekst.Insert(0, jednosci[jed]);
					tekst.Insert(0, dziesiatki[dzi / 10]);
				}
				tekst.Insert(0, setki[setk]);
				rz++;
				wartosc /= 1000;
			}
			return tekst.ToString();
		}

		private static int CurrencyIndex(int liczba)
		{
			//1 złoty, 10 złotych, 2 złote
			if (liczba == 1) return 0;
			int dzi = liczba % 100;
			if (dzi >= 10 && dzi < 20) return 2;
			int jed = liczba % 10;
			return (jed >= 2 && jed <= 4) ? 1 : 2;
		}
	}
}
