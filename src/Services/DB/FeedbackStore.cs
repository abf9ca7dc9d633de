using rensatro.Models;
using rensatro.Services.Data;
using rensatro.Services.Utils;
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;

namespace rensatro.Services.DB;

/// <summary>
/// Reads, upserts and deletes eBay feedback rows in the feedback table of the Rensatro SQLite
/// database, scoped to the signed-in account from UserData.AccountInformation.
/// </summary>
public class FeedbackStore
{
    /// <summary>
    /// Writes every item in one transaction and returns true only after the commit; if any row
    /// fails, none of them are kept and false is returned. An empty list commits nothing and still
    /// returns true.
    /// </summary>
    public bool StoreFeedbackList(List<Models.Ebay.FeedbackDetailType> feedbackList)
    {
        using (SqliteConnection conn = Database.NewConnection(DataBaseCodeType.Rensatro))
        using (SqliteTransaction transaction = conn.BeginTransaction())
        {
            try
            {
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    // INSERT OR REPLACE overwrites a stored row whenever the new values collide
                    // with one of the table's unique keys, so re-importing the same feedback
                    // refreshes it instead of failing.
                    cmd.CommandText = @"INSERT OR REPLACE INTO feedback (feedback_id, account_id, comment_type, comment_text, item_title, commenting_user, commenting_user_score, item_price_value, item_price_currency_id, comment_time, feedback_data)
                                        VALUES (@FeedbackID, @AccountID, @CommentType, @CommentText, @ItemTitle, @CommentingUser, @CommentingUserScore, @ItemPriceValue, @ItemPriceCurrencyID, @CommentTime, @FeedbackData)";

                    // The parameters are declared once with their types and then reused for every
                    // row, with only their values reassigned inside the loop.
                    cmd.Parameters.Add("@FeedbackID", SqliteType.Text);
                    cmd.Parameters.Add("@AccountID", SqliteType.Integer);
                    cmd.Parameters.Add("@CommentType", SqliteType.Text);
                    cmd.Parameters.Add("@CommentText", SqliteType.Text);
                    cmd.Parameters.Add("@ItemTitle", SqliteType.Text);
                    cmd.Parameters.Add("@CommentingUser", SqliteType.Text);
                    cmd.Parameters.Add("@CommentingUserScore", SqliteType.Integer);
                    cmd.Parameters.Add("@ItemPriceValue", SqliteType.Real);
                    cmd.Parameters.Add("@ItemPriceCurrencyID", SqliteType.Text);
                    cmd.Parameters.Add("@CommentTime", SqliteType.Text);
                    cmd.Parameters.Add("@FeedbackData", SqliteType.Text);

                    foreach (var feedback in feedbackList)
                    {
                        cmd.Parameters["@FeedbackID"].Value = feedback.FeedbackID ?? (object)DBNull.Value;
                        // The account comes from the current user rather than from the feedback
                        // item, and GetFeedbackList filters on this same value.
                        cmd.Parameters["@AccountID"].Value = UserData.AccountInformation.AccountID;
                        cmd.Parameters["@CommentType"].Value = feedback.CommentType.ToString() ?? (object)DBNull.Value;
                        cmd.Parameters["@CommentText"].Value = feedback.CommentText ?? (object)DBNull.Value;
                        cmd.Parameters["@ItemTitle"].Value = feedback.ItemTitle ?? (object)DBNull.Value;
                        cmd.Parameters["@CommentingUser"].Value = feedback.CommentingUser ?? (object)DBNull.Value;
                        cmd.Parameters["@CommentingUserScore"].Value = feedback.CommentingUserScore;
                        // A missing ItemPrice stores a price of 0.00 rather than NULL but leaves
                        // the currency NULL, so a row with no price reads back as 0 with an empty
                        // currency string.
                        cmd.Parameters["@ItemPriceValue"].Value = feedback.ItemPrice?.Value ?? 0.00;
                        cmd.Parameters["@ItemPriceCurrencyID"].Value = feedback.ItemPrice?.CurrencyID.ToString() ?? (object)DBNull.Value;
                        // The time is stored in whatever text form the provider gives the value;
                        // GetFeedbackList parses it back with DateTime.Parse and converts it to
                        // local time.
                        cmd.Parameters["@CommentTime"].Value = feedback.CommentTime;
                        // The whole feedback object is also kept as JSON, so fields that have no
                        // column of their own still survive.
                        cmd.Parameters["@FeedbackData"].Value = Utilities.ConvertObjectToJson(feedback, "FeedbackID: " + feedback.FeedbackID) ?? (object)DBNull.Value;

                        cmd.ExecuteNonQuery();
                    }

                    // The commit runs only after every row has executed, which makes the batch
                    // all-or-nothing.
                    transaction.Commit();
                    return true;
                }
            }
            catch (Exception)
            {
                // The exception is swallowed here, so the caller learns only that the batch
                // failed.
                transaction.Rollback();
                return false;
            }
        }
    }

    /// <summary>
    /// Returns only the current account's rows. On any error it reports the exception through
    /// App.CaptureException and returns an empty list, which looks the same to the caller as having
    /// no feedback.
    /// </summary>
    public List<FeedbackRowType> GetFeedbackList()
    {
        try
        {
            using (SqliteConnection conn = Database.NewConnection(DataBaseCodeType.Rensatro))
            using (SqliteCommand cmd = new("SELECT feedback_id, comment_type, comment_text, item_title, commenting_user, commenting_user_score, item_price_value, item_price_currency_id, comment_time FROM feedback WHERE account_id = @AccountId", conn))
            {
                cmd.Parameters.AddWithValue("@AccountId", UserData.AccountInformation.AccountID);
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    var rows = new List<FeedbackRowType>();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // Each column is read as a string and then parsed. A NULL score or
                            // price becomes an empty string, and Parse throws on it, so the whole
                            // call falls through to the empty list. Comment times come back
                            // converted to local time.
                            rows.Add(new FeedbackRowType()
                            {
                                FeedbackID = reader["feedback_id"].ToString(),
                                CommentType = reader["comment_type"].ToString(),
                                CommentText = reader["comment_text"].ToString(),
                                ItemTitle = reader["item_title"].ToString(),
                                CommentingUser = reader["commenting_user"].ToString(),
                                CommentingUserScore = int.Parse(reader["commenting_user_score"].ToString()),
                                ItemPriceValue = double.Parse(reader["item_price_value"].ToString()),
                                ItemPriceCurrencyID = reader["item_price_currency_id"].ToString(),
                                CommentTime = DateTime.Parse(reader["comment_time"].ToString()).ToLocalTime(),
                            });
                        }

                    }
                    return rows;
                }
            }
        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
            return new List<FeedbackRowType>();
        }
    }

    /// <summary>
    /// Deletes by feedback_id alone, with no account filter. An id that matches no row deletes
    /// nothing and is not an error. All deletions commit together or are rolled back together.
    /// </summary>
    public bool DeleteFeedback(List<string> ids)
    {
        using (SqliteConnection conn = Database.NewConnection(DataBaseCodeType.Rensatro))
        using (SqliteTransaction transaction = conn.BeginTransaction())
        {
            try
            {
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "DELETE FROM feedback WHERE feedback_id = @ID";
                    cmd.Parameters.Add("@ID", SqliteType.Text);

                    foreach (var id in ids)
                    {
                        cmd.Parameters["@ID"].Value = id;
                        // The command is executed once per id inside the same transaction, so a
                        // failure on any id undoes the deletions already made.
                        cmd.ExecuteNonQuery();
                    }

                    transaction.Commit();
                    return true;
                }

            }
            catch (Exception)
            {
                transaction.Rollback();
                return false;
            }
        }
    }
}
