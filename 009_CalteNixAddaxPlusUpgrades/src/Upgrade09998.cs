/*
 * Loads a fixed set of sample plant products and their related rows through raw SQL. It first
 * moves four ID generators past the highest IDs written by hand. It then inserts products and
 * their flowering and fruiting rows, offer items, pictures, positions and soil rows. Every row
 * after PRODUCT points back to one of the product IDs 1 to 5 and 7 to 9; ID 6 is never used. Each
 * INSERT lists values by position with no column list, so the values must keep matching the
 * table's column order.
 */
using System;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
using CalteNix.Addax.Helpers;
using System.Threading;

namespace CalteNix.Addax.Plus.Upgrades
{
    [UpgradeClass(UpgradeNumber = 9998, Version = 1, Enabled = true)]
    public class Upgrade09998 : PlusUpgradeBase
    {
        public override void Execute(ISession session)
        {
            // Each generator is set above the largest explicit ID inserted for its table. Offer
            // items reach 18 and the generator is set to 19; pictures reach 22 and it is set to
            // 28; products reach 9 and it is set to 11; stock rows reach 8 in Upgrade09999 and it
            // is set to 9. The inserts below give their IDs directly and do not advance these
            // generators.
            ISQLQuery query = session.CreateSQLQuery(@"SET GENERATOR OFFER_ITEMS_ID_SEQ TO 19");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"SET GENERATOR PLANT_PICTURES_ID_SEQ TO 28");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"SET GENERATOR PRODUCT_ID_SEQ TO 11");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"SET GENERATOR STOCK_ID_SEQ TO 9");
            query.UniqueResult();
            // Product 1. Every product row shares the same layout: a fixed second-column string,
            // 'roślina', a description, 'Piece' units, 'Vat8Perc', a short code and the trailing
            // 1,1. The short code ('abbn' here) is reused in offer-item codes further down.
            query = session.CreateSQLQuery(@"INSERT INTO PRODUCT
VALUES(1, 'lS5AuilGFzdDzyQT6xxdmUT57e2gOjoA', NULL, 'roślina', 'Karłowy krzew o płaskokulistym pokroju. Igły krótkie, ciemnozielone, od spodu srebrzystozielone. W ciągu 10 lat dorasta do: 0,5m wys. i 1m szer. Preferuje stanowiska słoneczne i półcieniste. Optymalne pH gleby: lekko kwaśne. Lubi wilgotne gleby.', NULL, NULL, 'Piece', 'Piece', 0, 'Vat8Perc', NULL, NULL, NULL, NULL, NULL, NULL, 'abbn', NULL,1,1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PRODUCT
VALUES(2, 'gj/4i1UHj4OdJ87guSrSTgqRNRaQIpOSjuiba/yMqqQ=', NULL, 'roślina', 'Azalia dorastająca w ciągu 10 lat do: 0,4m wys. i 0,8m szer. Liście błyszczące, ciemnozielone, na zimę uzyskują odcień brązowawy. Kwiaty karminowoczerwone(V). Bardzo obfite kwitnienie! Preferuje stanowiska słoneczne do półcienistych. pH gleby: kwaśne. Lubi gleby próchnicze, umiarkowanie wilgotne. Należy okrywać w mroźniejsze zimy.', NULL, NULL, 'Piece', 'Piece', 0, 'Vat8Perc', NULL, NULL, NULL, NULL, NULL, NULL, 'azjm', NULL,1,1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PRODUCT
VALUES(3, 'OYz+j8iyHxd4avyLXIIUZ8ZutA71s6y4/M+KPiXcJGRORkoeYWCS4A==', NULL, 'roślina', 'Krzew o pokroju kopulastym dorastający do 2m wys. i szer. Liście purpurowoczerwone, jesienią jaskrawo czerwone. Opadają na zimę. Kwiaty drobne, żółte (V). Owoce czerwone (VIII-IX). Preferuje stanowiska słoneczne i półcieniste. pH gleby: tolerancja.', NULL, NULL, 'Piece', 'Piece', 0, 'Vat8Perc', NULL, NULL, NULL, NULL, NULL, NULL, 'beta', NULL,1,1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PRODUCT
VALUES(4, 'MHUe01slYCnHZK87WP6+hqcumhOwdSM4XI61KdmQNlc=', NULL, 'roślina', 'Krzew do 3 m wys. Liście ciemnozielone, lancetowate. Kwiaty purpurowoczerwone, pachnące, zebrane w długie kwiatostany(VII - X). Roślina miododajna, nazywana krzewem motyli. Kwitnie na tegorocznych pędach, wymaga cięcia wiosną. Preferuje stanowiska słoneczne. pH gleby: obojętne.', NULL, NULL, 'Piece', 'Piece', 0, 'Vat8Perc', NULL, NULL, NULL, NULL, NULL, NULL, 'budrr', NULL,1,1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PRODUCT
VALUES(5, 'GCJKDXCg6jHVV6IFXF++9P9Cm4C2+9B3y1y+4j4ShlYGKEIgA0/hOg==', NULL, 'roślina', 'Odmiana o pokroju wąskostożkowym dorastająca w ciągu 10 lat do: 2,5m wys. i 1m szer. Kolor złotozielony, również zimą. Pędy skierowane w górę. Preferuje stanowiska słoneczne, osłonięte. Lubi gleby umiarkowanie wilgotne, przepuszczalne i żyzne. pH gleby: kwaśne, lekko kwaśne.', NULL, NULL, 'Piece', 'Piece', 0, 'Vat8Perc', NULL, NULL, NULL, NULL, NULL, NULL, 'chli', NULL,1,1)");
            query.UniqueResult();
            // Product IDs jump from 5 to 7. Any row below that refers to a product uses only IDs
            // that exist in this list.
            query = session.CreateSQLQuery(@"INSERT INTO PRODUCT
VALUES(7, 'UYaR14Sv83k77y3zu6X12A==', NULL, 'roślina', 'Odmiana o wąskostożkowym pokroju dorastająca w ciągu 10 lat do: 3m wys. i 1m szer. Igły ciemnozielone, od spodu srebrnoniebieskie z dwoma białymi paskami. Młode szyszki fioletowe, później przebarwiają się na brązowo. Preferuje stanowiska słoneczne i półcieniste. Optymalne pH gleby: lekko kwaśne.', NULL, NULL, 'Piece', 'Piece', 0, 'Vat8Perc', NULL, NULL, NULL, NULL, NULL, NULL, 'pio', NULL,1,1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PRODUCT
VALUES(8, 'QrPXA7hturWWhvaeCXI3KOz56gcA9GqLlmWC4k0fzC8JVu+XIqfBig==', NULL, 'roślina', 'Gęsty krzew dorastający do 0,5m wys. i 1m szer. Liście zielone. Kwiaty czerwone (VI-IX). Kwitnienie obfite. Preferuje stanowiska słoneczne. Ma małe wymagania glebowe jednak najlepiej rośnie na glebach lekkich, suchych. Odporny na zanieczyszczenie powietrza.', NULL, NULL, 'Piece', 'Piece', 0, 'Vat8Perc', NULL, NULL, NULL, NULL, NULL, NULL, 'pofrr', NULL,1,1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PRODUCT
VALUES(9, 'M+2xMu9xKkmVtveo/kqLM9m+Js8cRGb6', NULL, 'roślina', 'Drzewo o ażurowej koronie i szerokostożkowym pokroju dorastające do 20 m wys. Liście ma zielone, jesienią brązowo-czerwone. Owocami są żołędzie (IX-X). Preferuje stanowiska słoneczne. Optymalne pH gleby: lekko kwaśne. Lubi gleby żyzne, wilgotne do podmokłych.', NULL, NULL, 'Piece', 'Piece', 0, 'Vat8Perc', NULL, NULL, NULL, NULL, NULL, NULL, 'qup', NULL,1,1)");
            query.UniqueResult();

            // Blocks the calling thread for 100 ms. The data written does not depend on the pause.
            Thread.Sleep(100);
            // Each FLOWER_TIME row pairs a product ID with a number from 5 to 10, and a product
            // can have several rows. The numbers line up with the Roman-numeral ranges in the
            // descriptions. For example, product 4's text gives VII - X and it gets rows 7, 8, 9
            // and 10, while product 8's VI-IX gives 6 to 9.
            query = session.CreateSQLQuery(@"INSERT INTO FLOWER_TIME
VALUES(2, 5)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO FLOWER_TIME
VALUES(2, 6)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO FLOWER_TIME
VALUES(3, 5)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO FLOWER_TIME
VALUES(4, 7)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO FLOWER_TIME
VALUES(4, 8)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO FLOWER_TIME
VALUES(4, 9)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO FLOWER_TIME
VALUES(4, 10)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO FLOWER_TIME
VALUES(8, 6)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO FLOWER_TIME
VALUES(8, 7)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO FLOWER_TIME
VALUES(8, 8)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO FLOWER_TIME
VALUES(8, 9)");
            query.UniqueResult();
            // FRUIT_TIME uses the same pairing. Product 3's text gives VIII-IX and it gets 8 and
            // 9; product 9's text gives IX-X and it gets 9 and 10.
            query = session.CreateSQLQuery(@"INSERT INTO FRUIT_TIME
VALUES(3, 8)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO FRUIT_TIME
VALUES(3, 9)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO FRUIT_TIME
VALUES(9, 9)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO FRUIT_TIME
VALUES(9, 10)");
            query.UniqueResult();

            Thread.Sleep(100);
            // One 'Unknown' offer item per product, with the item ID equal to the product ID and
            // zero numeric fields, so the IDs match the product list and 6 is skipped.
            query = session.CreateSQLQuery(@"INSERT INTO OFFER_ITEM
VALUES(1, 1, NULL, NULL, 0, 0, NULL, 'Unknown', 0, 0, NULL, NULL, NULL, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO OFFER_ITEM
VALUES(2, 2, NULL, NULL, 0, 0, NULL, 'Unknown', 0, 0, NULL, NULL, NULL, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO OFFER_ITEM
VALUES(3, 3, NULL, NULL, 0, 0, NULL, 'Unknown', 0, 0, NULL, NULL, NULL, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO OFFER_ITEM
VALUES(4, 4, NULL, NULL, 0, 0, NULL, 'Unknown', 0, 0, NULL, NULL, NULL, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO OFFER_ITEM
VALUES(5, 5, NULL, NULL, 0, 0, NULL, 'Unknown', 0, 0, NULL, NULL, NULL, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO OFFER_ITEM
VALUES(7, 7, NULL, NULL, 0, 0, NULL, 'Unknown', 0, 0, NULL, NULL, NULL, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO OFFER_ITEM
VALUES(8, 8, NULL, NULL, 0, 0, NULL, 'Unknown', 0, 0, NULL, NULL, NULL, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO OFFER_ITEM
VALUES(9, 9, NULL, NULL, 0, 0, NULL, 'Unknown', 0, 0, NULL, NULL, NULL, 1)");
            query.UniqueResult();
            
            // These active items use IDs 12, 16, 17 and 18, all below the generator value 19 set
            // above. The second value is a product ID, and the code joins that product's short
            // code with the first price: product 8 'pofrr' with 8 gives 'pofrr8'. The four prices
            // follow one pattern: the second is 80% of the first, and the last two are those two
            // times 1.08, rounded to cents. For item 16, 12 gives 9.6, then 9.6 × 1.08 = 10.368,
            // shown as 10.37, and 12 × 1.08 = 12.96.
            query = session.CreateSQLQuery(@"INSERT INTO OFFER_ITEM
VALUES(12, 8, 'C2', NULL, 8, 6.4, 'pofrr8', 'Active', 6.91, 8.64, NULL, '1/1/2019', 'PL', 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO OFFER_ITEM
VALUES(16, 1, 'C2', '10-20', 12, 9.6, 'abbn12', 'Active', 10.37, 12.96, NULL, '2/1/2019', 'PL', 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO OFFER_ITEM
VALUES(17, 4, 'C3', '20-30', 10, 8, 'budrr10', 'Active', 8.64, 10.8, NULL, '3/1/2019', 'PL', 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO OFFER_ITEM
VALUES(18, 1, 'C4', '30-40', 25, 20, 'abbn25', 'Active', 21.6, 27, NULL, '4/1/2019', 'PL', 1)");
            query.UniqueResult();

            // Picture IDs are not consecutive (1, 3, 6, 9, 12, 17, 20, 22), and the largest, 22,
            // stays below the generator value 28. The second value is the product ID, and the file
            // name is built from the plant name followed by 1.png.
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_PICTURE
VALUES(1, 1, 1, 'AbiesbalsameaNana1.png', 'CalteNix', 'True')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_PICTURE
VALUES(3, 2, 1, 'AzaleajaponicaMaruschka1.png', 'CalteNix', 'True')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_PICTURE
VALUES(6, 3, 6, 'BerberisthunbergiiAtropurpurea1.png', 'CalteNix', 'True')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_PICTURE
VALUES(9, 4, 1, 'BuddlejadavidiiRoyalRed1.png', 'CalteNix', 'True')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_PICTURE
VALUES(12, 5, 1, 'ChamaecyparislawsonianaIvonne1.png', 'CalteNix', 'True')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_PICTURE
VALUES(17, 7, 1, 'Piceaomorika1.png', 'CalteNix', 'True')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_PICTURE
VALUES(20, 8, 1, 'PotentillafruticosaRedRobin1.png', 'CalteNix', 'True')");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_PICTURE
VALUES(22, 9, 1, 'Quercuspalustris1.png', 'CalteNix', 'True')");
            query.UniqueResult();
            

            // Each product gets one or two position rows with values 1 or 2. Products 1, 2, 3 and
            // 7 get both.
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_POSITION
VALUES(1, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_POSITION
VALUES(1, 2)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_POSITION
VALUES(2, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_POSITION
VALUES(2, 2)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_POSITION
VALUES(3, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_POSITION
VALUES(3, 2)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_POSITION
VALUES(4, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_POSITION
VALUES(5, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_POSITION
VALUES(7, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_POSITION
VALUES(7, 2)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_POSITION
VALUES(8, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_POSITION
VALUES(9, 1)");
            query.UniqueResult();
           
            // Writes pending changes tracked by the session. The raw statements above were already
            // sent to the database when UniqueResult ran.
            session.Flush();

            // Soil rows pair a product ID with a value from 1 to 5. Product 5 is the only product
            // with two rows.
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_SOIL
VALUES(1, 2)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_SOIL
VALUES(2, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_SOIL
VALUES(3, 5)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_SOIL
VALUES(4, 3)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_SOIL
VALUES(5, 1)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_SOIL
VALUES(5, 2)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_SOIL
VALUES(7, 2)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_SOIL
VALUES(8, 5)");
            query.UniqueResult();
            query = session.CreateSQLQuery(@"INSERT INTO PLANT_SOIL
VALUES(9, 2)");
            query.UniqueResult();
        }
    }
}
