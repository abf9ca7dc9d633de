/*
 * Tests the CSV converters that write and read list, compatibility and date fields, with | as the
 * list separator.
 */
using System.Globalization;
using rensatro.Models.Ebay.Trading;
using rensatro.Services.CSV;
using Xunit;

namespace rensatro.Tests.Services.CSV
{
    public class ConverterTests
    {
        [Fact]
        public void CompatibilityListSplitsKTypeFromNotesAtFirstSpace()
        {
            // Entries are split on |. In each one, the text before the first space becomes the
            // KType value and the rest becomes the notes, which stay null when there is no space.
            var list = (List<rensatro.Models.Ebay.ItemCompatibilityType>)new ItemCompatibilityListConverter()
                .ConvertFromString("12345 fits front axle|678", null, null);

            Assert.Equal(2, list.Count);
            Assert.Equal("KType", list[0].NameValueList[0].Name);
            Assert.Equal("12345", list[0].NameValueList[0].Value[0]);
            Assert.Equal("fits front axle", list[0].CompatibilityNotes);
            Assert.Equal("678", list[1].NameValueList[0].Value[0]);
            Assert.Null(list[1].CompatibilityNotes);
        }

        [Fact]
        public void ListsWrittenByTheExportReadBackTheSame()
        {
            var urls = new StringListConverter("|");
            var methods = new PaymentMethodListConverter("|");

            // The text each converter writes must read back into the same items in the same order.
            var urlText = urls.ConvertToString(new List<string> { "http://a/1.jpg", "http://a/2.jpg" }, null, null);
            var methodText = methods.ConvertToString(new List<BuyerPaymentMethodCodeType> { BuyerPaymentMethodCodeType.PayPal, BuyerPaymentMethodCodeType.COD }, null, null);

            Assert.Equal(new[] { "http://a/1.jpg", "http://a/2.jpg" }, (List<string>)urls.ConvertFromString(urlText, null, null));
            Assert.Equal(new[] { BuyerPaymentMethodCodeType.PayPal, BuyerPaymentMethodCodeType.COD }, (List<BuyerPaymentMethodCodeType>)methods.ConvertFromString(methodText, null, null));
        }

        [Fact]
        public void UnknownPaymentMethodsAndEmptyFieldsAreLeftOut()
        {
            var methods = new PaymentMethodListConverter("|");

            // Barter is dropped and the known method kept, and an empty field gives null rather
            // than an empty list.
            Assert.Equal(new[] { BuyerPaymentMethodCodeType.PayPal }, (List<BuyerPaymentMethodCodeType>)methods.ConvertFromString("PayPal|Barter", null, null));
            Assert.Null(methods.ConvertFromString("", null, null));
            Assert.Null(new StringListConverter("|").ConvertFromString("", null, null));
        }

        [Fact]
        public void DateWrittenInTheProfileFormatReadsBackOnAnotherCulture()
        {
            var converter = new DateTimeConverter("dd.MM.yyyy HH:mm:ss");
            var date = new DateTime(2024, 4, 3, 10, 30, 0);
            var culture = CultureInfo.CurrentCulture;
            // Under en-US the date must still round-trip, so both directions use the given format
            // rather than the current culture. The finally block puts the old culture back so
            // other tests on this thread keep it.
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            try
            {
                Assert.Equal(date, converter.ConvertFromString(converter.ConvertToString(date, null, null), null, null));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
