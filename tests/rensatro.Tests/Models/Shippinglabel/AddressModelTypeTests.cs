/*
 * Checks AddressModelType in two roles. ValidateInput fails when a required field is missing and
 * writes an empty string into each missing one. SetEbayAddress splits an eBay street line into
 * street and house number, including a leading French number and a station line.
 */
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Shippinglabel;
using Xunit;

namespace rensatro.Tests.Models.Shippinglabel
{
    public class AddressModelTypeTests
    {
        private static AddressModelType Address(string company = null, string firstName = "Ann", string lastName = null)
        {
            return new AddressModelType { Company = company, FirstName = firstName, LastName = lastName, City = "Köln", PostalCode = "50667", Country = CountryCodeType.DE };
        }

        [Fact]
        public void LastNameIsRequiredPerCarrier()
        {
            var dpd = Address();
            var dhl = Address();

            // CarrierCodeType.DPD requires the last name and DHL does not: only the DPD copy fails
            // and gets an empty LastName, while the DHL copy keeps null.
            Assert.False(dpd.ValidateInput(CarrierCodeType.DPD));
            Assert.Equal("", dpd.LastName);
            Assert.True(dhl.ValidateInput(CarrierCodeType.DHL));
            Assert.Null(dhl.LastName);
        }

        [Fact]
        public void DhlExpressNeedsCompanyFirstNameAndPhone()
        {
            var address = Address(firstName: null);

            // DHL_EXPRESS needs company, first name and phone, and all three missing ones are
            // marked, not just the first.
            Assert.False(address.ValidateInput(CarrierCodeType.DHL_EXPRESS));
            Assert.Equal("", address.Company);
            Assert.Equal("", address.FirstName);
            Assert.Equal("", address.Phone);
        }

        [Fact]
        public void MissingNameCityPostalCodeCountryOrStreetIsFlagged()
        {
            var address = new AddressModelType { Street = "" };

            // With streetRequired and validateMail on, each missing field checked below becomes
            // empty in the same call. Country, a nullable code, stays null.
            Assert.False(address.ValidateInput(streetRequired: true, validateMail: true));
            Assert.Equal("", address.Company);
            Assert.Equal("", address.City);
            Assert.Equal("", address.PostalCode);
            Assert.Equal("", address.Street);
            Assert.Equal("", address.StreetNumber);
            Assert.Equal("", address.Mail);
            Assert.Null(address.Country);

            var optionalStreet = Address(company: "Shop");
            optionalStreet.Street = "";
            // When the street is not required, an empty Street passes and is cleared to null.
            Assert.True(optionalStreet.ValidateInput());
            Assert.Null(optionalStreet.Street);
        }

        [Fact]
        public void SplitsTheHouseNumberOffTheStreet()
        {
            var address = new AddressModelType();

            // The number is cut from the end of Street1, so the 17 inside the street name stays,
            // and Street2 becomes the address addition.
            address.SetEbayAddress(new AddressType { Street1 = "Straße des 17. Juni 17", Street2 = "Hinterhaus", Country = "DE" }, true);

            Assert.Equal("Straße des 17. Juni", address.Street);
            Assert.Equal("17", address.StreetNumber);
            Assert.Equal("Hinterhaus", address.AddressAddition);
        }

        [Fact]
        public void FrenchHouseNumberLeads()
        {
            var address = new AddressModelType();

            // For FR the number is taken from the start of the line instead.
            address.SetEbayAddress(new AddressType { Street1 = "12 rue de la Paix", Country = "FR" }, true);

            Assert.Equal("rue de la Paix", address.Street);
            Assert.Equal("12", address.StreetNumber);
        }

        [Fact]
        public void PackstationTakesThePostNumberAsFirstName()
        {
            var address = new AddressModelType();

            // A numeric Street1 paired with a station line in Street2 is read as a post number. It
            // goes into FirstName, and the station's number becomes the house number.
            address.SetEbayAddress(new AddressType { Street1 = "12345678", Street2 = "Packstation 123", Country = "DE" }, false);

            Assert.Equal("12345678", address.FirstName);
            Assert.Equal("Packstation", address.Street);
            Assert.Equal("123", address.StreetNumber);
        }

        [Fact]
        public void WithoutHouseNumberTheLinesStayAndTheNameIsKept()
        {
            var address = new AddressModelType { FirstName = "Ann" };

            // With no house number found, Street1 is kept whole, StreetNumber stays null, and the
            // first name set before is kept.
            address.SetEbayAddress(new AddressType { Street1 = "Hauptstraße", Country = "DE" }, false);

            Assert.Equal("Hauptstraße", address.Street);
            Assert.Null(address.StreetNumber);
            Assert.Equal("Ann", address.FirstName);
        }
    }
}
