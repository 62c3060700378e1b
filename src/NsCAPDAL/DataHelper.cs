/*
 * Gives the data classes one pattern for database work. Fill, FillSet, Scalar and Execute each
 * open their own connection from the configured "CAP" string, build a command with the given
 * parameters, run it, and dispose of command and connection before returning. Fill takes only the
 * first table of FillSet.
 */
using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace NsCAPDAL
{
    /// <summary>
    /// Opens connections to the CAP database (connection string "CAP") and runs parameterised SQL.
    /// A command of several statements fills a DataSet as Table, Table1, Table2, ...
    /// </summary>
    internal static class DataHelper
    {
        internal static NpgsqlConnection Open()
        {
            // The ConnectionStrings indexer gives null for a name that is not configured, so a
            // missing "CAP" entry fails on this line.
            NpgsqlConnection con = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CAP"].ConnectionString);
            // The connection is returned open, and the caller owns it and must dispose of it, as
            // the using blocks below do.
            con.Open();
            return con;
        }

        /// <summary>A parameter named as in the SQL without its '@'; null is sent as NULL.</summary>
        internal static NpgsqlParameter P(string name, object value)
        {
            // Npgsql infers the database type from the value's CLR type, so an int is sent as an
            // integer.
            return new NpgsqlParameter(name, value ?? DBNull.Value);
        }

        internal static NpgsqlCommand Command(NpgsqlConnection con, string sql, NpgsqlParameter[] parameters)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, con);
            cmd.Parameters.AddRange(parameters);
            return cmd;
        }

        internal static DataTable Fill(string sql, params NpgsqlParameter[] parameters)
        {
            // Tables[0] is the first result set, and any later result sets are dropped here.
            return FillSet(sql, parameters).Tables[0];
        }

        internal static DataSet FillSet(string sql, params NpgsqlParameter[] parameters)
        {
            // The using blocks dispose of the adapter, command and connection even when Fill
            // throws. The filled DataSet stays usable after they are gone.
            using (NpgsqlConnection con = Open())
            using (NpgsqlCommand cmd = Command(con, sql, parameters))
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(cmd))
            {
                DataSet ds = new DataSet();
                // The connection is already open, and the adapter adds one table per result set.
                da.Fill(ds);
                return ds;
            }
        }

        internal static object Scalar(string sql, params NpgsqlParameter[] parameters)
        {
            using (NpgsqlConnection con = Open())
            using (NpgsqlCommand cmd = Command(con, sql, parameters))
            {
                // ExecuteScalar gives the first column of the first row, null when no row comes
                // back, and DBNull when that value is SQL NULL.
                return cmd.ExecuteScalar();
            }
        }

        internal static int Execute(string sql, params NpgsqlParameter[] parameters)
        {
            using (NpgsqlConnection con = Open())
            using (NpgsqlCommand cmd = Command(con, sql, parameters))
            {
                // The result is the count of rows affected.
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
