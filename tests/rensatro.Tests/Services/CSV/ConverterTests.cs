using rensatro.Services.CSV;
using Xunit;

namespace rensatro.Tests.Services.CSV
{
    public class ConverterTests
    {
        [Fact]
        public void CompatibilityListSplitsKTypeFromNotesAtFirstSpace()
        {
            var list = (List<rensatro.Models.Ebay.ItemCompatibilityType>)new ItemCompatibilityListConverter()
                .ConvertFromString("12345 fits front axle|678", null, null);

            Assert.Equal(2, list.Count);
            Assert.Equal("KType", list[0].NameValueList[0].Name);
            Assert.Equal("12345", list[0].NameValueList[0].Value[0]);
            Assert.Equal("fits front axle", list[0].CompatibilityNotes);
            Assert.Equal("678", list[1].NameValueList[0].Value[0]);
            Assert.Null(list[1].CompatibilityNotes);
        }
    }
}
