/*
 * Keeps CSV profiles and CSV export operations in two tables of the Data SQLite database, each row
 * holding an id and the whole object as JSON text. Every method opens its own connection through
 * Database.NewConnection, runs one statement, and disposes the connection and command on return,
 * so the class holds no state and needs no call order. Reads parse each row with
 * Utilities.JsonSerializerDefaultSettings, and writes store the output of
 * Utilities.ConvertObjectToJson with INSERT OR REPLACE. Exceptions never leave a method: readers
 * return an empty list and writers return nothing.
 */
using rensatro.Models.CSV;
using rensatro.Services.Utils;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;

namespace rensatro.Services.DB;

public class CSVStore
{
    /// <summary>
    /// Any read or parse error is reported and returns an empty list, so one bad row hides all
    /// profiles.
    /// </summary>
    public List<RensatroCSVProfileType> GetProfiles()
    {
        try
        {
            using SqliteConnection c = Database.NewConnection(DataBaseCodeType.Data);
            using SqliteCommand command = new SqliteCommand("SELECT profile_data FROM csv_profile", c);

            // Rows are parsed in the order the reader returns them; an empty table skips the loop
            // and returns this empty list.
            var res = new List<RensatroCSVProfileType>();
			using var reader = command.ExecuteReader();
			if (reader.HasRows)
			{
				while (reader.Read())
				{
					// Only the profile_data column is selected, so the profile_id column plays no
					// part in reading and the id comes from inside the JSON.
					res.Add(JsonConvert.DeserializeObject<RensatroCSVProfileType>(reader["profile_data"].ToString(), Utilities.JsonSerializerDefaultSettings));
				}
			}

			return res;
        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
            return new List<RensatroCSVProfileType>();
        }
    }

    public void UpsertProfile(RensatroCSVProfileType profile)
    {
        try
        {
            // With INSERT OR REPLACE, a row that clashes with a unique or primary key on
            // profile_id is deleted and written anew; without such a key each call adds a row.
            string query = "INSERT OR REPLACE INTO csv_profile (profile_id, profile_data) VALUES (@ID, @Data)";
            using SqliteConnection c = Database.NewConnection(DataBaseCodeType.Data);
            using SqliteCommand command = new SqliteCommand(query, c);
            // The key column gets ProfileID apart from the JSON, and that column is what
            // DeleteProfile matches on.
            command.Parameters.AddWithValue("@ID", profile.ProfileID);
            command.Parameters.AddWithValue("@Data", Utilities.ConvertObjectToJson(profile));
            command.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
        }
    }

    public void DeleteProfile(string id)
    {
        try
        {
            using SqliteConnection c = Database.NewConnection(DataBaseCodeType.Data);
            using SqliteCommand command = new SqliteCommand("DELETE FROM csv_profile WHERE profile_id = @ID", c);
            // An id that matches no row deletes nothing and raises no error.
            command.Parameters.AddWithValue("@ID", id);
            command.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
        }
    }

    /// <summary>
    /// Get the export operations from the db
    /// </summary>
    public List<CSVExportOperationType> GetExportOperations()
    {
        try
        {
            using SqliteConnection c = Database.NewConnection(DataBaseCodeType.Data);
            using SqliteCommand command = new SqliteCommand("SELECT data FROM csv_export_operation", c);

            var res = new List<CSVExportOperationType>();
            using var reader = command.ExecuteReader();
            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    res.Add(JsonConvert.DeserializeObject<CSVExportOperationType>(reader["data"].ToString(), Utilities.JsonSerializerDefaultSettings));
                }
            }

            return res;
        }
        catch (Exception)
        {
            return new List<CSVExportOperationType>();
        }
    }

    /// <summary>
    /// Save an operation to the database
    /// </summary>
    public void UpsertExportOperation(CSVExportOperationType op)
    {
        try
        {
            string query = "INSERT OR REPLACE INTO csv_export_operation (id, data) VALUES (@ID, @Data)";
            using SqliteConnection c = Database.NewConnection(DataBaseCodeType.Data);
            using SqliteCommand command = new SqliteCommand(query, c);
            // The operation is keyed on op.ID in the id column, the same column
            // DeleteExportOperation matches.
            command.Parameters.AddWithValue("@ID", op.ID);
            command.Parameters.AddWithValue("@Data", Utilities.ConvertObjectToJson(op));
            command.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
        }
    }

    /// <summary>
    /// Delete an export operation, wont remove the files attached
    /// </summary>
    public void DeleteExportOperation(string id)
    {
        try
        {
            using SqliteConnection c = Database.NewConnection(DataBaseCodeType.Data);
            using SqliteCommand command = new SqliteCommand("DELETE FROM csv_export_operation WHERE id = @ID", c);
            command.Parameters.AddWithValue("@ID", id);
            command.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
        }
    }
}
