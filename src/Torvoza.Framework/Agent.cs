/*
 * Reads and writes the program's PostgreSQL data through Npgsql. Database opens a new connection
 * for each call from the connection string "Torvoza" and binds positional arguments as @p0, @p1
 * and so on, and Query and Execute dispose that connection before they return. Generic and
 * Customer run single lookups. SortingByPartRulesDetail takes its size columns S1..Sn from the
 * sysparameter MaxSizeCount, reads the rules joined with their customer, and on Save replaces the
 * whole table in one transaction.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using Npgsql;
using Torvoza.Core;

namespace Torvoza.Fgs.Agent
{
    /// <summary>The data agent's access to PostgreSQL; the connection string "Torvoza" is a setting of the program.</summary>
    internal static class Database
    {
        internal static NpgsqlConnection Open()
        {
            // When the configuration has no "Torvoza" entry, the indexer gives null and this line
            // throws.
            var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Torvoza"].ConnectionString);
            connection.Open();
            return connection;
        }

        internal static NpgsqlCommand Command(NpgsqlConnection connection, string sql, params object[] args)
        {
            var command = new NpgsqlCommand(sql, connection);
            for (int i = 0; i < args.Length; i++)
                command.Parameters.AddWithValue("p" + i, args[i] ?? System.DBNull.Value);
            return command;
        }

        /// <summary>The quoted, comma-separated column names.</summary>
        internal static string Columns(IEnumerable<string> fields)
        {
            // Each name is trimmed and double-quoted so that PostgreSQL keeps its case; for
            // example, "Abbrev, Name" split on commas gives "Abbrev","Name".
            return string.Join(",", fields.Select(f => "\"" + f.Trim() + "\""));
        }

        internal static DataSet Query(string sql, params object[] args)
        {
            var dataSet = new DataSet();
            using (NpgsqlConnection connection = Open())
                new NpgsqlDataAdapter(Command(connection, sql, args)).Fill(dataSet);
            return dataSet;
        }

        internal static void Execute(string sql, params object[] args)
        {
            using (NpgsqlConnection connection = Open())
                Command(connection, sql, args).ExecuteNonQuery();
        }
    }

    public static class Generic
    {
        /// <summary>All rows of a table, by its name.</summary>
        public static DataTable GetTableData(string tableName)
        {
            return Database.Query("SELECT * FROM " + tableName).Tables[0];
        }

        /// <summary>The number of size columns, a system parameter.</summary>
        public static int GetMaxSizeCount()
        {
            // The value is parsed as a decimal and truncated, so "12" gives 12 and a non-numeric
            // value gives 0; when there is no such row, Rows[0] throws.
            return ConvertService.ConvertToInt(Database.Query("SELECT \"Value\" FROM sysparameter WHERE \"Name\" = 'MaxSizeCount'").Tables[0].Rows[0][0]);
        }
    }

    public static class Customer
    {
        /// <summary>The given comma-separated fields of one customer; no row when it is unknown.</summary>
        public static DataTable SelectData(string customerId, string fields)
        {
            return Database.Query("SELECT " + Database.Columns(fields.Split(',')) + " FROM customer WHERE \"Customer_ID\" = @p0", customerId).Tables[0];
        }
    }

    public static class SortingByPartRulesDetail
    {
        /// <summary>S1..Sn, n being the number of size columns.</summary>
        private static IEnumerable<string> SizeFields()
        {
            // The count is queried again on each call. A count of 3 gives S1, S2 and S3, 0 gives
            // none, and a negative count makes Range throw.
            return Enumerable.Range(1, Generic.GetMaxSizeCount()).Select(i => "S" + i);
        }

        /// <summary>Tables[0]: every rule with its customer's abbreviation.</summary>
        public static DataSet SelectAll()
        {
            return Database.Query("SELECT r.\"Customer_ID\", c.\"Abbrev\" AS \"CustomerAbbrev\", r.\"Brand\", r.\"Category\", r.\"Size_Class\", " + Database.Columns(SizeFields()) +
                " FROM sortingbypartrulesdetail r LEFT JOIN customer c ON c.\"Customer_ID\" = r.\"Customer_ID\"" +
                " ORDER BY r.\"Customer_ID\", r.\"Brand\", r.\"Category\", r.\"Size_Class\"");
        }

        /// <summary>In one transaction the stored rules become the rows of ds.Tables[0] that are not deleted.</summary>
        public static void Save(DataSet ds, string userId)
        {
            string[] fields = new[] { "Customer_ID", "Brand", "Category", "Size_Class" }.Concat(SizeFields()).ToArray();
            // With two size columns, the six field names bind to @p0..@p5, the user binds to @p6
            // as Modifier, and ModifyTime takes the server's now().
            string insert = "INSERT INTO sortingbypartrulesdetail (" + Database.Columns(fields) +
                ", \"Modifier\", \"ModifyTime\") VALUES (" + string.Join(",", fields.Select((f, i) => "@p" + i)) + ", @p" + fields.Length + ", now())";
            using (NpgsqlConnection connection = Database.Open())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                // Deleting everything first leaves the table holding exactly the saved rows. If
                // any insert throws, the transaction is disposed without a commit and rolls back,
                // so the old rules stay.
                Database.Command(connection, "DELETE FROM sortingbypartrulesdetail").ExecuteNonQuery();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Reading a deleted row's fields would throw, and the DELETE above has already
                    // removed it.
                    if (row.RowState == DataRowState.Deleted)
                        continue;
                    // The order of values follows fields, and so the parameter numbers. The four
                    // keys go as strings, with null becoming "", and the sizes go as ints, with
                    // blank or non-numeric values becoming 0.
                    object[] values = fields.Select((f, i) => i < 4 ? (object)ConvertService.ConvertToString(row[f]) : ConvertService.ConvertToInt(row[f]))
                        .Concat(new object[] { userId }).ToArray();
                    Database.Command(connection, insert, values).ExecuteNonQuery();
                }
                transaction.Commit();
            }
        }
    }
}
