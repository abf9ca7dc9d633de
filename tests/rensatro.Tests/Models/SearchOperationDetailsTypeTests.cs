/*
 * Checks how GetSQLQuery turns search terms into a SQL condition on a [FIELD] placeholder, each
 * term becoming a LIKE clause with percent signs around it.
 */
using rensatro.Models;
using Xunit;

namespace rensatro.Tests.Models
{
    // InitOP (the string parser) names App in its catch block, so it cannot load in the test host;
    // the terms are set up as InitOP leaves them.
    public class SearchOperationDetailsTypeTests
    {
        [Fact]
        public void TermsBecomeLikeClausesJoinedByTheirOperators()
        {
            var details = new SearchOperationDetailsType();
            details.SearchOperations.Add(new SearchOperationType { Input = "a" });
            details.SearchOperations.Add(new SearchOperationType { Input = "b", OP = SearchOperationCodeType.AND });
            // ANDNOT and ORNOT join with AND or OR and turn the clause into NOT LIKE; the first
            // term gets no joiner.
            details.SearchOperations.Add(new SearchOperationType { Input = "c", OP = SearchOperationCodeType.ANDNOT });
            details.SearchOperations.Add(new SearchOperationType { Input = "d", OP = SearchOperationCodeType.OR });
            details.SearchOperations.Add(new SearchOperationType { Input = "e", OP = SearchOperationCodeType.ORNOT });

            Assert.Equal("[FIELD] LIKE '%a%' AND [FIELD] LIKE '%b%' AND [FIELD] NOT LIKE '%c%' OR [FIELD] LIKE '%d%' OR [FIELD] NOT LIKE '%e%'",
                details.GetSQLQuery());
        }

        [Fact]
        public void QuotesAreDoubledBeforeTheTemplateIsApplied()
        {
            var details = new SearchOperationDetailsType();
            details.SearchOperations.Add(new SearchOperationType { Input = "o'k" });

            // The term, with its quote doubled, replaces [INPUT] in the template, giving '%x
            // o''k%'. A list with no terms gives an empty string.
            Assert.Equal("[FIELD] LIKE '%x o''k%'", details.GetSQLQuery("x [INPUT]"));
            Assert.Equal("", new SearchOperationDetailsType().GetSQLQuery());
        }
    }
}
