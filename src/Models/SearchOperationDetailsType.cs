/*
 * Turns a search text with bracketed operators into a list of terms, each with an operator joining
 * it to the term before. InitOP parses text into that list, and InitSearchInput rebuilds the text
 * from a list. GetSQLQuery chains the terms into LIKE conditions against a [FIELD] placeholder.
 * The first term's operator is ignored by the rebuild and by the query. Only the four operators
 * [&&], [!&&], [||] and [!||] are recognised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace rensatro.Models
{
    public class SearchOperationDetailsType
    {
        public string SourceInput { get; set; }
        public List<SearchOperationType> SearchOperations { get; set; }

        /// <summary>
        /// Regex alternation of the four operators, with brackets and pipes escaped so they match
        /// literally. Both constructors set this same pattern.
        /// </summary>
        public string OPMatch { get; set; }

        public SearchOperationDetailsType()
        {
            this.OPMatch = @"\[&&\]|\[!&&\]|\[\|\|\]|\[!\|\|\]";
            this.SearchOperations = new List<SearchOperationType>();
        }

        public SearchOperationDetailsType(string input)
        {
            this.OPMatch = @"\[&&\]|\[!&&\]|\[\|\|\]|\[!\|\|\]";
            this.SearchOperations = new List<SearchOperationType>();

            this.InitOP(input);
        }

        /// <summary>
        /// Example: "red[&amp;&amp;]blue[!||]green" splits into red, blue and green. The operators
        /// found are [&amp;&amp;] and [!||], so the result is red, then blue with AND, then green
        /// with ORNOT.
        /// </summary>
        public void InitOP(string source)
        {
            try
            {
                this.SourceInput = source;
                this.SearchOperations.Clear();

                // Empty or whitespace input still yields one empty term, so the list is never left
                // empty.
                if (string.IsNullOrWhiteSpace(source))
                {
                    this.SearchOperations.Add(new SearchOperationType());
                    return;
                }

                var splits = Regex.Split(source, OPMatch).ToArray();

                // No operator was found, so the whole text becomes a single term.
                if (splits.Count() == 1)
                {
                    this.SearchOperations.Add(new SearchOperationType(source));
                    return;
                }

                var ops = Regex.Matches(source, OPMatch)
                    .Cast<Match>()
                    .Select(m => m.Value)
                    .ToArray();
                if (!ops.Any())
                {
                    this.SearchOperations.Add(new SearchOperationType(source));
                    return;
                }

                // Whenever the number of pieces is not one more than the number of operators, the
                // whole text falls back to a single term.
                if (splits.Count() - ops.Count() != 1)
                {
                    this.SearchOperations.Add(new SearchOperationType(source));
                    return;
                }

                for (int i = 0; i < splits.Count(); i++)
                {
                    var op = new SearchOperationType(splits[i]);

                    // The first piece is kept even when it is empty; "[&&]b" gives an empty term
                    // followed by b with AND.
                    if (i == 0)
                    {
                        this.SearchOperations.Add(op);
                    }
                    else
                    {
                        // An empty piece after an operator is dropped together with that operator,
                        // so "a[&&]" gives only a.
                        if (!string.IsNullOrEmpty(splits[i]))
                        {
                            switch (ops[i - 1])
                            {
                                case "[&&]":
                                    op.OP = SearchOperationCodeType.AND;
                                    break;
                                case "[!&&]":
                                    op.OP = SearchOperationCodeType.ANDNOT;
                                    break;
                                case "[||]":
                                    op.OP = SearchOperationCodeType.OR;
                                    break;
                                case "[!||]":
                                    op.OP = SearchOperationCodeType.ORNOT;
                                    break;
                            }

                            this.SearchOperations.Add(op);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                this.SearchOperations.Add(new SearchOperationType(source));
            }
        }

        /// <summary>
        /// Stores the given list itself rather than a copy, then rebuilds SourceInput from it. For
        /// example, red followed by blue with AND gives "red[&amp;&amp;]blue". A null list leaves
        /// SearchOperations null and SourceInput empty.
        /// </summary>
        public void InitSearchInput(
            List<SearchOperationType> ops)
        {
            try
            {
                this.SearchOperations = ops;
                this.SourceInput = string.Empty;

                if (this.SearchOperations == null ||
                    !this.SearchOperations.Any())
                {
                    return;
                }

                for (int i = 0; i < this.SearchOperations.Count(); i++)
                {
                    var op = this.SearchOperations[i];

                    if (i == 0)
                    {
                        this.SourceInput = op.Input;
                    }
                    else
                    {
                        // Terms after the first with empty input are skipped along with their
                        // operator, which mirrors how InitOP drops them.
                        if (!string.IsNullOrEmpty(op.Input))
                        {
                            switch (op.OP)
                            {
                                case SearchOperationCodeType.AND:
                                    this.SourceInput += "[&&]";
                                    break;
                                case SearchOperationCodeType.ANDNOT:
                                    this.SourceInput += "[!&&]";
                                    break;
                                case SearchOperationCodeType.OR:
                                    this.SourceInput += "[||]";
                                    break;
                                case SearchOperationCodeType.ORNOT:
                                    this.SourceInput += "[!||]";
                                    break;
                            }

                            this.SourceInput += op.Input;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        /// <summary>
        /// Returns an empty string for an empty list and throws if the list is null. The terms are
        /// joined left to right with no parentheses, so ordinary SQL precedence applies, where AND
        /// binds tighter than OR. Example: red followed by blue with OR gives "[FIELD] LIKE '%red%'
        /// OR [FIELD] LIKE '%blue%'".
        /// </summary>
        public string GetSQLQuery(string preInput = null)
        {
            string sqlStr = "";

            for (int i = 0; i < this.SearchOperations.Count(); i++)
            {
                var op = this.SearchOperations[i];

                // Single quotes in the term are doubled for the SQL string literal. A null Input
                // gives a null term, which concatenates as empty to give LIKE '%%'.
                var input = op.Input?.Replace("'", "''");
                // The optional template has its [INPUT] marker replaced by the escaped term before
                // the term is wrapped in %…%.
                if (preInput != null)
                    input = preInput.Replace("[INPUT]", input);

                if (i == 0)
                {
                    sqlStr = "[FIELD] LIKE '%" + input + "%'";
                }
                else
                {
                    switch (op.OP)
                    {
                        case SearchOperationCodeType.OR:
                            sqlStr += " OR [FIELD] LIKE '%" + input + "%'";
                            break;
                        case SearchOperationCodeType.AND:
                            sqlStr += " AND [FIELD] LIKE '%" + input + "%'";
                            break;
                        case SearchOperationCodeType.ORNOT:
                            sqlStr += " OR [FIELD] NOT LIKE '%" + input + "%'";
                            break;
                        case SearchOperationCodeType.ANDNOT:
                            sqlStr += " AND [FIELD] NOT LIKE '%" + input + "%'";
                            break;
                    }
                }
            }

            return sqlStr;
        }
    }

    /// <summary>
    /// One search term together with the operator that joins it to the previous term; OP keeps the
    /// enum's default value until it is set.
    /// </summary>
    public class SearchOperationType
    {
        public string Input { get; set; }
        public SearchOperationCodeType OP { get; set; }

        public SearchOperationType()
        {
        }

        public SearchOperationType(string input)
        {
            this.Input = input;
        }
    }
}
