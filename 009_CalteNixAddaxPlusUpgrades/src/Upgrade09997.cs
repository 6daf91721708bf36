/*
 * Seeds the label tables with ready-made designs: four PAGE_PROJECT rows holding page designs and
 * six LABEL_PROJECT rows whose XML places fields on a label. Each label is tied to a page by the
 * page's name. Ids are hard-coded, and after each group the matching generator is moved past them.
 * Page rows go in before the label rows that name them, and each statement runs as soon as it is
 * built, so an exception stops everything after it. Inside the verbatim strings a doubled quote
 * becomes one double quote in the SQL, and the line breaks stay in the stored XML.
 */
using System;
using System.Transactions;
using CalteNix.Addax.Upgrades;
using NHibernate;
using CalteNix.MainUpgrades.Upgrades.Entities;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Config;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Users.Entities;

namespace CalteNix.Addax.Plus.Upgrades {
	[UpgradeClass(Enabled = true, UpgradeNumber = 9997, Version = 1)]
	public class Upgrade09997 : PlusUpgradeBase
	{
      public override void Execute(ISession session)
      {
          // PAGE_PROJECT is filled by position with no column list, so the values must follow the
          // table's column order: an id, a name, then the XML design. Row 101 lays out 6 columns
          // by 1 row of labels in Horizontal orientation, with only a left margin of 0.3 set.
          ISQLQuery query = session.CreateSQLQuery
            (@"INSERT INTO PAGE_PROJECT VALUES (101,'Etykiety paskowe 17x200',
'<PageDesign><Margins Top=""0"" Down=""0"" Left=""0.3"" Right=""0"" Horizontal=""0"" Vertical=""0"" />
<Size Height=""20"" Width=""10.5"" /><NumberOfLabels Columns=""6"" Rows=""1"" /><Orientation>Horizontal</Orientation>
<ContractorsPage>False</ContractorsPage><ThermalTransferPage>True</ThermalTransferPage></PageDesign>')");

          // Each insert runs right after it is built and before the query variable is reused, so
          // rows reach the database in the order written here.
          query.UniqueResult();

          // Row 102 differs from 101 in having a single 1 by 1 label and Vertical orientation. Its
          // name is the one Paszporty wersja 2 refers to below.
          query = session.CreateSQLQuery
            (@"INSERT INTO PAGE_PROJECT VALUES (102,'Etykiety samoprzylepne 40x40mm',
'<PageDesign><Margins Top=""0"" Down=""0"" Left=""0.2"" Right=""0"" Horizontal=""0"" Vertical=""0"" /><Size Height=""4"" 
Width=""4.2"" /><NumberOfLabels Columns=""1"" Rows=""1"" /><Orientation>Vertical</Orientation><ContractorsPage>False</ContractorsPage>
<ThermalTransferPage>True</ThermalTransferPage></PageDesign>')");

          query.UniqueResult();

          // Row 103 holds 4 columns by 1 row in Horizontal orientation. It is the page named by
          // Paszporty wersja 3.
          query = session.CreateSQLQuery
            (@"INSERT INTO PAGE_PROJECT VALUES (103,'Etykiety paskowe 25x250mm',
'<PageDesign><Margins Top=""0"" Down=""0"" Left=""0.2"" Right=""0"" Horizontal=""0"" Vertical=""0"" /><Size Height=""25""
Width=""10.2"" /><NumberOfLabels Columns=""4"" Rows=""1"" /><Orientation>Horizontal</Orientation><ContractorsPage>False</ContractorsPage>
<ThermalTransferPage>True</ThermalTransferPage></PageDesign>')");
          query.UniqueResult();

          // Row 104 is a single Vertical label, the page named by Paszporty wersja 4. Like every
          // page row here, it has ThermalTransferPage True and ContractorsPage False.
          query = session.CreateSQLQuery
            (@"INSERT INTO PAGE_PROJECT VALUES (104,'Etykiety samoprzylepne 90x50mm',
'<PageDesign><Margins Top=""0"" Down=""0"" Left=""0.2"" Right=""0"" Horizontal=""0"" Vertical=""0"" /><Size Height=""5"" Width=""9"" /><NumberOfLabels Columns=""1"" Rows=""1"" />
<Orientation>Vertical</Orientation><ContractorsPage>False</ContractorsPage><ThermalTransferPage>True</ThermalTransferPage></PageDesign>')");
          query.UniqueResult();

          // Moves the page generator to 205, above the hard-coded ids 101 to 104, so later values
          // drawn from it with a positive step start beyond these rows. Firebird fails this
          // statement if PAGE_PROJECTS_ID_SEQ does not exist.
          query = session.CreateSQLQuery
          (@"SET GENERATOR PAGE_PROJECTS_ID_SEQ TO 205;");

          // Runs before any label row, so a failure here leaves no label designs inserted.
          query.UniqueResult();
          
          // LABEL_PROJECT lists its columns, so the value order NAME, ID, XML does not depend on
          // the table layout. NAME is quoted, which in Firebird makes it a case-sensitive
          // identifier. The PageProject attribute ties the design to a page by name, not id, so
          // its text must match a PAGE_PROJECT name exactly, here row 101. Each field element
          // carries a Position (Left, Top) and a Size (Width, Height). Text fields also carry Text
          // styling, while image fields such as CompanyLogo carry Stretch and Number instead.
          query = session.CreateSQLQuery
           (@"INSERT INTO LABEL_PROJECT(""NAME"", ID, XML ) VALUES ('Przykladowe1',101 ,'<ProjectDesign PageProject=""Etykiety paskowe 17x200""><LatinName><Position><Left>9</Left><Top>8</Top>
</Position><Size><Width>339</Width><Height>31</Height></Size><Text FontSize=""17"" Italic=""Normal"" Bold=""Bold"" 
FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></LatinName><PolishName><Position><Left>9</Left>
<Top>33</Top></Position><Size><Width>337</Width><Height>28</Height></Size><Text FontSize=""15"" Italic=""Normal"" 
Bold=""Normal"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></PolishName>
<CompanyLogo Stretch=""Uniform"" Number=""1""><Position><Left>356</Left><Top>-5</Top></Position><Size><Width>137</Width>
<Height>81</Height></Size></CompanyLogo></ProjectDesign>')");

          // Przykladowe1 puts LatinName in bold size 17 above PolishName in size 15, both at Left
          // 9 with Tops 8 and 33. The logo sits to their right at Left 356, and its Top of -5 is
          // stored as is.
          query.UniqueResult();

          // Z cena detal reuses page 101 and adds RetailNetPrice at Left 415, right-aligned in a
          // box 94 wide. The price therefore starts just past the name fields, whose right edge is
          // 9 + 403 = 412.
          query = session.CreateSQLQuery
           (@"INSERT INTO LABEL_PROJECT(""NAME"", ID, XML ) VALUES ('Z cena detal',102,'<ProjectDesign PageProject=""Etykiety paskowe 17x200"">
<LatinName><Position><Left>9</Left><Top>8</Top></Position><Size><Width>403</Width><Height>31</Height></Size><Text FontSize=""17"" 
Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></LatinName><PolishName><Position>
<Left>9</Left><Top>33</Top></Position><Size><Width>399</Width><Height>28</Height></Size><Text FontSize=""15"" Italic=""Normal"" Bold=""Normal"" 
FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></PolishName><RetailNetPrice><Position><Left>415</Left><Top>6</Top>
</Position><Size><Width>94</Width><Height>51</Height></Size><Text FontSize=""25"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Right"" 
FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></RetailNetPrice></ProjectDesign>')");

          query.UniqueResult();

          // In Paszporty wersja 1, each CustomText box with content A, B, C or D sits just left of
          // a field on the same line. A is at 17 before LatinName at 30, B at 260 before
          // SellerRegistryNumber at 273, C at 368 before SerialNumber at 381, and D at 483 before
          // SourceCountry at 497.
          query = session.CreateSQLQuery
           (@"INSERT INTO LABEL_PROJECT(""NAME"", ID, XML ) VALUES ('Paszporty wersja 1',103,'<ProjectDesign PageProject=""Etykiety paskowe 17x200""><LatinName><Position><Left>30</Left>
<Top>27</Top></Position><Size><Width>228</Width><Height>38</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Normal"" FontAlign=""Left"" 
FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></LatinName><EuropeanFlag Stretch=""Uniform"" Number=""1""><Position><Left>17</Left><Top>-3</Top></Position>
<Size><Width>51</Width><Height>31</Height></Size></EuropeanFlag><SellerRegistryNumber><Position><Left>273</Left><Top>27</Top></Position><Size><Width>96</Width>
<Height>39</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Normal"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" />
</SellerRegistryNumber><PassportTitle><Position><Left>296</Left><Top>2</Top></Position><Size><Width>223</Width><Height>24</Height></Size><Text FontSize=""14"" 
Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></PassportTitle><SourceCountry><Position><Left>497</Left>
<Top>27</Top></Position><Size><Width>22</Width><Height>23</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Normal"" FontAlign=""Left"" 
FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></SourceCountry><SerialNumber><Position><Left>381</Left><Top>27</Top></Position><Size><Width>101</Width>
<Height>40</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Normal"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" />
</SerialNumber><CustomText><Position><Left>17</Left><Top>26</Top></Position><Size><Width>14</Width><Height>25</Height></Size><Text FontSize=""12"" 
Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" CustomContent=""A"" /></CustomText><CustomText><Position>
<Left>260</Left><Top>27</Top></Position><Size><Width>13</Width><Height>23</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" 
FontColor=""#FF000000"" FontFamily=""Segoe UI"" CustomContent=""B"" /></CustomText><CustomText><Position><Left>368</Left><Top>27</Top></Position><Size>
<Width>16</Width><Height>25</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" 
FontFamily=""Segoe UI"" CustomContent=""C"" /></CustomText><CustomText><Position><Left>483</Left><Top>27</Top></Position><Size><Width>15</Width>
<Height>25</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" CustomContent=""D"" />
</CustomText></ProjectDesign>')");

          query.UniqueResult();

          // Paszporty wersja 2 uses page 102 and stacks the same fields vertically, pairing each
          // letter box with a field by Top. A 34 pairs with LatinName 34, B 80 with
          // SellerRegistryNumber 81, C 102 with SerialNumber 102, and D 125 with SourceCountry
          // 126. Left values such as 24.0000000000001 are stored as written, decimals included.
          query = session.CreateSQLQuery
           (@"INSERT INTO LABEL_PROJECT(""NAME"", ID, XML ) VALUES ('Paszporty wersja 2',104,'<ProjectDesign PageProject=""Etykiety samoprzylepne 40x40mm""><LatinName><Position>
<Left>24</Left><Top>34</Top></Position><Size><Width>124</Width><Height>47</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Normal"" 
FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></LatinName><EuropeanFlag Stretch=""Uniform"" Number=""1""><Position>
<Left>2</Left><Top>1</Top></Position><Size><Width>51</Width><Height>31</Height></Size></EuropeanFlag><SellerRegistryNumber><Position>
<Left>24.0000000000001</Left><Top>81</Top></Position><Size><Width>124</Width><Height>21</Height></Size><Text FontSize=""12"" Italic=""Normal"" 
Bold=""Normal"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></SellerRegistryNumber><PassportTitle><Position>
<Left>55.9999999999999</Left><Top>0</Top></Position><Size><Width>94</Width><Height>39</Height></Size><Text FontSize=""12"" Italic=""Normal"" 
Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></PassportTitle><SourceCountry><Position>
<Left>24.0000000000001</Left><Top>126</Top></Position><Size><Width>22</Width><Height>23</Height></Size><Text FontSize=""12"" Italic=""Normal"" 
Bold=""Normal"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></SourceCountry><SerialNumber><Position>
<Left>24.0000000000001</Left><Top>102</Top></Position><Size><Width>126</Width><Height>25</Height></Size><Text FontSize=""12"" Italic=""Normal"" 
Bold=""Normal"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></SerialNumber><CustomText><Position><Left>7</Left>
<Top>34</Top></Position><Size><Width>14</Width><Height>25</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" 
FontColor=""#FF000000"" FontFamily=""Segoe UI"" CustomContent=""A"" /></CustomText><CustomText><Position><Left>8.00000000000006</Left><Top>80</Top>
</Position><Size><Width>13</Width><Height>23</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" 
FontColor=""#FF000000"" FontFamily=""Segoe UI"" CustomContent=""B"" /></CustomText><CustomText><Position><Left>8.00000000000006</Left><Top>102</Top>
</Position><Size><Width>13</Width><Height>25</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" 
FontFamily=""Segoe UI"" CustomContent=""C"" /></CustomText><CustomText><Position><Left>8.00000000000006</Left><Top>125</Top></Position><Size><Width>15</Width>
<Height>25</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" 
CustomContent=""D"" /></CustomText></ProjectDesign>')");

          query.UniqueResult();

          // Paszporty wersja 3 on page 103 keeps all fields on one line at Top 30 with font size
          // 14. Each letter sits before its field: A 7 before 22, B 146 before 161, C 247 before
          // 264, and D 331 before 345.
          query = session.CreateSQLQuery
            (@"INSERT INTO LABEL_PROJECT(""NAME"", ID, XML ) VALUES ('Paszporty wersja 3',105,'<ProjectDesign PageProject=""Etykiety paskowe 25x250mm""><LatinName>
<Position><Left>22</Left><Top>30</Top></Position><Size><Width>124</Width><Height>65</Height></Size><Text FontSize=""14"" Italic=""Normal"" Bold=""Normal"" 
FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></LatinName><EuropeanFlag Stretch=""Uniform"" Number=""1""><Position><Left>6</Left>
<Top>-1</Top></Position><Size><Width>51</Width><Height>31</Height></Size></EuropeanFlag><SellerRegistryNumber><Position><Left>161</Left><Top>30</Top></Position>
<Size><Width>85</Width><Height>62</Height></Size><Text FontSize=""14"" Italic=""Normal"" Bold=""Normal"" FontAlign=""Left"" FontColor=""#FF000000"" 
FontFamily=""Segoe UI"" /></SellerRegistryNumber><PassportTitle><Position><Left>153</Left><Top>3</Top></Position><Size><Width>211</Width><Height>24</Height>
</Size><Text FontSize=""14"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></PassportTitle><SourceCountry>
<Position><Left>345</Left><Top>30</Top></Position><Size><Width>22</Width><Height>23</Height></Size><Text FontSize=""14"" Italic=""Normal"" Bold=""Normal"" 
FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></SourceCountry><SerialNumber><Position><Left>264</Left><Top>30</Top></Position><Size>
<Width>67</Width><Height>62</Height></Size><Text FontSize=""14"" Italic=""Normal"" Bold=""Normal"" FontAlign=""Left"" FontColor=""#FF000000"" 
FontFamily=""Segoe UI"" /></SerialNumber><CustomText><Position><Left>7</Left><Top>30</Top></Position><Size><Width>14</Width><Height>25</Height></Size>
<Text FontSize=""14"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" CustomContent=""A"" />
</CustomText><CustomText><Position><Left>146</Left><Top>30</Top></Position><Size><Width>13</Width><Height>23</Height></Size><Text FontSize=""14"" 
Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" CustomContent=""B"" /></CustomText><CustomText>
<Position><Left>247</Left><Top>30</Top></Position><Size><Width>16</Width><Height>25</Height></Size><Text FontSize=""14"" Italic=""Normal"" Bold=""Bold"" 
FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" CustomContent=""C"" /></CustomText><CustomText><Position><Left>331</Left><Top>30</Top>
</Position><Size><Width>15</Width><Height>25</Height></Size><Text FontSize=""14"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" 
FontFamily=""Segoe UI"" CustomContent=""D"" /></CustomText></ProjectDesign>')");

          query.UniqueResult();

          // Paszporty wersja 4 on page 104 stacks the fields as version 2 does, but with boxes
          // about 295 wide. Letters pair with fields by Top: A 49 with 47, B 95 with 93, C 125
          // with 125, and D 160 with 158.
          query = session.CreateSQLQuery
           (@"INSERT INTO LABEL_PROJECT(""NAME"", ID, XML ) VALUES ('Paszporty wersja 4',106,'<ProjectDesign PageProject=""Etykiety samoprzylepne 90x50mm"">
<LatinName><Position><Left>25</Left><Top>47</Top></Position><Size><Width>295</Width><Height>42</Height></Size>
<Text FontSize=""14"" Italic=""Normal"" Bold=""Normal"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" />
</LatinName><EuropeanFlag Stretch=""Uniform"" Number=""1""><Position><Left>3</Left><Top>-3</Top></Position><Size><Width>51</Width>
<Height>31</Height></Size></EuropeanFlag><SellerRegistryNumber><Position><Left>26.0000000000001</Left><Top>93</Top></Position><Size>
<Width>296</Width><Height>30</Height></Size><Text FontSize=""14"" Italic=""Normal"" Bold=""Normal"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></SellerRegistryNumber><PassportTitle><Position><Left>140</Left><Top>0</Top></Position><Size><Width>183</Width><Height>39</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></PassportTitle><SourceCountry><Position><Left>27.0000000000001</Left><Top>158</Top></Position><Size><Width>22</Width><Height>23</Height></Size><Text FontSize=""14"" Italic=""Normal"" Bold=""Normal"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></SourceCountry><SerialNumber><Position><Left>24.0000000000001</Left><Top>125</Top></Position><Size><Width>293</Width><Height>28</Height></Size><Text FontSize=""14"" Italic=""Normal"" Bold=""Normal"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" /></SerialNumber><CustomText><Position><Left>8</Left><Top>49</Top></Position><Size><Width>14</Width><Height>25</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" CustomContent=""A"" /></CustomText><CustomText><Position><Left>9.00000000000006</Left><Top>95</Top></Position><Size><Width>13</Width><Height>23</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" CustomContent=""B"" /></CustomText><CustomText><Position><Left>8.00000000000006</Left><Top>125</Top></Position><Size><Width>13</Width><Height>25</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" CustomContent=""C"" /></CustomText><CustomText><Position><Left>8.00000000000006</Left><Top>160</Top></Position><Size><Width>15</Width><Height>25</Height></Size><Text FontSize=""12"" Italic=""Normal"" Bold=""Bold"" FontAlign=""Left"" FontColor=""#FF000000"" FontFamily=""Segoe UI"" CustomContent=""D"" /></CustomText></ProjectDesign>')");
          query.UniqueResult();

          // Moves the label generator to 210, past the ids 101 to 106 used above, for the same
          // reason as the page generator. LABEL_PROJECTS_ID_SEQ must already exist under exactly
          // this name.
          query = session.CreateSQLQuery
          (@"SET GENERATOR LABEL_PROJECTS_ID_SEQ TO 210;");

          query.UniqueResult();
          
      }
	}

}
