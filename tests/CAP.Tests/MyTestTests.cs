/*
 * Tests MyTest.aspx against PostgreSQL. The Sql helper reuses the CAP connection string but
 * switches the database name, so the tests can reach cap, northwind and the capold database that
 * the page creates. Each test sets up rows or drops the database first, then undoes its changes in
 * finally so that reruns start from the same state.
 */
using System.Collections.Generic;
using System.Configuration;
using Npgsql;
using Xunit;

namespace CAP.Tests
{
    /// <summary>MyTest.aspx against the SQL Server stand-in (stubs/TdsServer) and PostgreSQL behind it.</summary>
    public class MyTestTests
    {
        /// <summary>
        /// ExecuteScalar returns the first column of the first row, or null when there are no rows.
        /// </summary>
        private static object Sql(string sql, string database = "cap")
        {
            var cs = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["CAP"].ConnectionString) { Database = database };
            using (var con = new NpgsqlConnection(cs.ConnectionString))
            using (var cmd = new NpgsqlCommand(sql, con))
            {
                con.Open();
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void FillOrdersListsTheOrdersWithTheirTextEncoded()
        {
            // Angle brackets and an ampersand in the name and address test the HTML encoding of
            // each cell.
            Sql("insert into orders values (99001, '<b>Bold</b> & Co', '1 <i>Main</i> St')", "northwind");
            try
            {
                var browser = new Browser();
                browser.Get("MyTest.aspx");
                string table = (string)browser.Ajax("MyTest", "FillOrders");
                // The apostrophe comes out as &#39;.
                Assert.Contains("<tr><td>10248</td><td>Vins et alcools Chevalier</td><td>59 rue de l&#39;Abbaye</td></tr>", table);
                // Non-ASCII letters come out as numeric entities, for example ç as &#231;.
                Assert.Contains("<tr><td>10250</td><td>Hanari Carnes</td><td>Rua do Pa&#231;o, 67</td></tr>", table);
                Assert.Contains("<tr><td>99001</td><td>&lt;b&gt;Bold&lt;/b&gt; &amp; Co</td><td>1 &lt;i&gt;Main&lt;/i&gt; St</td></tr>", table);
            }
            finally
            {
                Sql("delete from orders where orderid = 99001", "northwind");
            }
        }

        [Fact]
        public void BtlClickCreatesCAPOldThenWritesThatItExists()
        {
            // The database is dropped first so that the first click has to create it.
            Sql("drop database if exists capold");
            try
            {
                var browser = new Browser();
                browser.Get("MyTest.aspx");
                var click = new Dictionary<string, string> { { "btlClick", "Create database" } };
                browser.Post("MyTest.aspx", click);
                // count(*) is a bigint, so the scalar is a long.
                Assert.Equal(1L, Sql("select count(*) from pg_database where datname = 'capold'"));
                Assert.DoesNotContain("already exists", browser.Html);
                // The second click fails in PostgreSQL, and the page writes that error message
                // into its HTML.
                browser.Post("MyTest.aspx", click);
                Assert.Contains("database \"capold\" already exists", browser.Html);
            }
            finally
            {
                Sql("drop database if exists capold");
            }
        }
    }
}
