/*
 * Tests Combine7613, which reads three semicolon-separated files (item data, item specifics and
 * compatibility parts) and joins them into items on the Artikelnummer3 column.
 */
using System.IO;
using rensatro.Services.CSV;
using Xunit;

namespace rensatro.Tests.Services.CSV
{
    public class CustomParserTests
    {
        private static string TempFile(string content)
        {
            // A fresh GUID per file keeps the inputs of different tests apart in the shared temp
            // folder.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void SupplierFilesAreJoinedOnTheArticleNumber()
        {
            // Columns are found by header name, the blanks around A1 are trimmed, and empty
            // picture columns are left out of PictureURL.
            var itemData = TempFile("Artikelnummer3;Artikelname2;EAN;Hersteller;Artikelnummer;Bild1;Bild2;Bild3\n" +
                                    " A1 ;Brake pad;4001;Acme;AC-9;http://p/1.jpg;;\n" +
                                    "B2;Filter;4002;Acme;AC-7;;;\n");
            var specifics = TempFile("Artikelnummer3;Merkmalname;Merkmalwertname 1\n" +
                                     "A1;Farbe;rot\n" +
                                     "A1;Farbe;blau\n" +
                                     "Z9;Farbe;grün\n");
            var parts = TempFile("Artikelnummer3;Attributwert\n" +
                                 "A1;12345 front axle\n" +
                                 "A1;678\n");

            // Each item gets Hersteller and Hersteller-Artikelnummer first, from its own row, and
            // then the specifics file's values grouped by name, with rot and blau under Farbe. The
            // Z9 row matches no item and is dropped.
            var items = CustomParser.Combine7613(itemData, specifics, parts);

            Assert.Equal(2, items.Count);
            var first = items[0];
            // ItemID stays null and the article number becomes the SKU.
            Assert.Null(first.ItemID);
            Assert.Equal("A1", first.SKU);
            Assert.Equal("Brake pad", first.Title);
            Assert.Equal("4001", first.EAN);
            Assert.Equal(new[] { "http://p/1.jpg" }, first.PictureURL);
            Assert.Equal(new[] { "Hersteller", "Hersteller-Artikelnummer", "Farbe" }, first.ItemSpecifics.Select(x => x.Name));
            Assert.Equal(new[] { "rot", "blau" }, first.ItemSpecifics[2].Value);
            Assert.Equal(2, first.KTypes.Count);
            Assert.Equal("12345", first.KTypes[0].NameValueList[0].Value[0]);
            Assert.Equal("front axle", first.KTypes[0].CompatibilityNotes);
            Assert.Equal("678", first.KTypes[1].NameValueList[0].Value[0]);

            Assert.Equal("B2", items[1].SKU);
            Assert.Equal(2, items[1].ItemSpecifics.Count);
            // B2 has no specifics or parts rows, so it keeps just the two maker specifics, and its
            // KTypes and PictureURL stay null rather than empty.
            Assert.Null(items[1].KTypes);
            Assert.Null(items[1].PictureURL);
        }

        [Fact]
        public void SpecificsRowWithoutArticleNumberIsSkipped()
        {
            var itemData = TempFile("Artikelnummer3;Artikelname2\nA1;Brake pad\n");
            // The first data row has no value for the Artikelnummer3 column, so it is skipped,
            // leaving only blau.
            var specifics = TempFile("Merkmalname;Merkmalwertname 1;Artikelnummer3\n" +
                                     "Farbe;rot\n" +
                                     "Farbe;blau;A1\n");
            var parts = TempFile("Artikelnummer3;Attributwert\n");

            var items = CustomParser.Combine7613(itemData, specifics, parts);

            Assert.Equal(new[] { "blau" }, items[0].ItemSpecifics[2].Value);
        }
    }
}
