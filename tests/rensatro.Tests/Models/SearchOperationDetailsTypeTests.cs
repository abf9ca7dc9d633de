using rensatro.Models;
using Xunit;

namespace rensatro.Tests.Models
{
    public class SearchOperationDetailsTypeTests
    {
        [Fact]
        public void TermsBecomeLikeClausesJoinedByTheirOperators()
        {
            var details = new SearchOperationDetailsType();
            details.SearchOperations.Add(new SearchOperationType { Input = "a" });
            details.SearchOperations.Add(new SearchOperationType { Input = "b", OP = SearchOperationCodeType.ANDNOT });
            details.SearchOperations.Add(new SearchOperationType { Input = "c", OP = SearchOperationCodeType.OR });
            details.SearchOperations.Add(new SearchOperationType { Input = "d", OP = SearchOperationCodeType.ORNOT });

            Assert.Equal("[FIELD] LIKE '%a%' AND [FIELD] NOT LIKE '%b%' OR [FIELD] LIKE '%c%' OR [FIELD] NOT LIKE '%d%'",
                details.GetSQLQuery());
        }

        [Fact]
        public void QuotesAreDoubledBeforeTheTemplateIsApplied()
        {
            var details = new SearchOperationDetailsType();
            details.SearchOperations.Add(new SearchOperationType { Input = "o'k" });

            Assert.Equal("[FIELD] LIKE '%x'o''k%'", details.GetSQLQuery("x'[INPUT]"));
            Assert.Equal("", new SearchOperationDetailsType().GetSQLQuery());
        }
    }
}
