using System.Collections.Generic;
using System.Configuration;
using Npgsql;
using Xunit;

namespace CAP.Tests
{
    /// <summary>MyTest.aspx against the SQL Server stand-in (stubs/TdsServer) and PostgreSQL behind it.</summary>
    public class MyTestTests
    {
        private static object Sql(string sql)
        {
            using (var con = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CAP"].ConnectionString))
            using (var cmd = new NpgsqlCommand(sql, con))
            {
                con.Open();
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void FillOrdersListsTheOrders()
        {
            var browser = new Browser();
            browser.Get("MyTest.aspx");
            string table = (string)browser.Ajax("MyTest", "FillOrders");
            Assert.Contains("<tr><td>10248</td><td>Vins et alcools Chevalier</td><td>59 rue de l'Abbaye</td></tr>", table);
            Assert.Contains("<tr><td>10250</td><td>Hanari Carnes</td><td>Rua do Paço, 67</td></tr>", table);
        }

        [Fact]
        public void BtlClickCreatesCAPOldThenWritesThatItExists()
        {
            Sql("drop database if exists capold");
            try
            {
                var browser = new Browser();
                browser.Get("MyTest.aspx");
                var click = new Dictionary<string, string> { { "btlClick", "Create database" } };
                browser.Post("MyTest.aspx", click);
                Assert.Equal(1L, Sql("select count(*) from pg_database where datname = 'capold'"));
                Assert.DoesNotContain("already exists", browser.Html);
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
