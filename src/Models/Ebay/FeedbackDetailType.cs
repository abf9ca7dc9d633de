/*
 * Serializable feedback entry whose GetConvertedColumnType copies its fields onto a
 * FeedbackRowType, turning enums into strings and splitting the price into value and currency.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class FeedbackDetailType
    {
        public string CommentingUser { get; set; }
        public int CommentingUserScore { get; set; }
        public string CommentText { get; set; }
        public DateTime CommentTime { get; set; }
        public Trading.CommentTypeCodeType CommentType { get; set; }
        public string ItemTitle { get; set; }

        public AmountType ItemPrice { get; set; }
        public string FeedbackID { get; set; }

        /// <summary>
        /// Writes into the passed row and returns that same object; an exception midway is
        /// swallowed, leaving earlier fields set, and a null row makes the first assignment throw
        /// so null comes back.
        /// </summary>
        public FeedbackRowType GetConvertedColumnType(FeedbackRowType row)
        {
            try
            {
                row.FeedbackID = this.FeedbackID;
                row.CommentType = this.CommentType.ToString();
                row.CommentText = this.CommentText;
                row.ItemTitle = this.ItemTitle;
                row.CommentingUser = this.CommentingUser;
                row.CommentingUserScore = this.CommentingUserScore;
                // With no ItemPrice the value becomes 0 and the currency, on the next line, null.
                row.ItemPriceValue = this.ItemPrice?.Value ?? 0;
                row.ItemPriceCurrencyID = this.ItemPrice?.CurrencyID.ToString();
                row.CommentTime = this.CommentTime;
            }
            catch (Exception)
            {
            }

            return row;
        }
    }
}
