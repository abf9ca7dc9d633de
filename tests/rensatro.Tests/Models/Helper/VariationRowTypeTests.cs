using rensatro.Models.Helper;
using Xunit;

namespace rensatro.Tests.Models.Helper
{
    /// <summary>
    /// Variations: a row is identified by its values, whatever order the specifics were added in,
    /// so a combination is never listed twice.
    /// </summary>
    public class VariationRowTypeTests
    {
        [Fact]
        public void RowsWithTheSameValuesGetTheSameId()
        {
            var first = new VariationRowType();
            first.VariationValues.Add("Size", "M");
            first.VariationValues.Add("Color", "Red");
            first.InitID();

            var second = new VariationRowType();
            second.VariationValues.Add("Color", "Red");
            second.VariationValues.Add("Size", "M");
            second.InitID();

            Assert.Equal("Color:Red|Size:M", first.ID);
            Assert.Equal(first.ID, second.ID);
        }
    }
}
