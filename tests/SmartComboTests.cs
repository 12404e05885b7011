/*
 * Tests SmartCombo on its own, outside frmApp. Bind hosts a new combo in an unshown Form, sets its
 * connection, table, key column, text column and filter, and then calls SetDataSource with the
 * provider type. One test uses an ODBC connection to a temporary SQLite file that it builds
 * itself. The others go through the SQL Server fixture shared with FrmAppTests to check bracket
 * quoting of names and that a missing table surfaces as a SqlException.
 */
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CustomComboDataBinding.Tests
{
    [Collection("SQL Server stand-in")]
    public class SmartComboTests
    {
        readonly SqlServerStandIn _server;

        public SmartComboTests(SqlServerStandIn server)
        {
            _server = server;
        }

        static SmartCombo Bind(IDbConnection cn, ProviderType pType, string table, string id, string text, string where)
        {
            SmartCombo combo = new SmartCombo();
            // Gives the combo a parent Form so that it has a BindingContext; without one, a
            // data-bound ComboBox's Items stay empty.
            new Form().Controls.Add(combo);
            combo.SetConnection = cn;
            combo.TableName = table;
            combo.ValueID = id;
            combo.ValueText = text;
            combo.WhereCondition = where;
            combo.SetDataSource(pType);
            return combo;
        }

        [Fact]
        public void Odbc_ListsRowsMatchingWhereCondition()
        {
            // GetTempFileName creates an empty file, which SQLite opens as a new database. The
            // finally block deletes it even when an assertion fails.
            string file = Path.GetTempFileName();
            try
            {
                using (OdbcConnection cn = new OdbcConnection("Driver=SQLite3;Database=" + file))
                {
                    cn.Open();
                    new OdbcCommand("create table tblCode (Code int, Label text)", cn).ExecuteNonQuery();
                    for (int code = 1; code <= 3; code++)
                    {
                        // ODBC binds positional ? markers, so the @code and @label names are
                        // ignored and the values bind in the order they are added.
                        OdbcCommand insert = new OdbcCommand("insert into tblCode values (?, ?)", cn);
                        insert.Parameters.AddWithValue("@code", code);
                        insert.Parameters.AddWithValue("@label", "Code " + code);
                        insert.ExecuteNonQuery();
                    }

                    // With codes 1 to 3 and the filter Code > 1, only the labels Code 2 and Code 3
                    // should appear, in insertion order.
                    SmartCombo combo = Bind(cn, ProviderType.Odbc, "tblCode", "Code", "Label", "Code > 1");

                    Assert.Equal(new[] { "Code 2", "Code 3" }, FrmAppTests.Names(combo));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SqlServer_QuotesNamesHoldingClosingBrackets()
        {
            // Inside T-SQL brackets a closing bracket is written twice, so [tbl]]Odd] names the
            // table tbl]Odd. Bind receives the raw names, and the row is listed only if the
            // combo's query escapes them the same way.
            _server.Execute("create table [tbl]]Odd] ([ID]]x] int, [Name]]x] nvarchar(50))");
            _server.Execute("insert into [tbl]]Odd] values (@p0, @p1)", 1, "Odd");

            SmartCombo combo = Bind(new SqlConnection(SqlServerStandIn.ConnectionString), ProviderType.SqlServer, "tbl]Odd", "ID]x", "Name]x", "");

            Assert.Equal(new[] { "Odd" }, FrmAppTests.Names(combo));
        }

        [Fact]
        public void SqlServer_MissingTableThrowsServerError()
        {
            // No tblMissing table is created. Assert.Throws requires exactly SqlException, so the
            // server's error must leave Bind without being caught or wrapped.
            Assert.Throws<SqlException>(() => Bind(new SqlConnection(SqlServerStandIn.ConnectionString), ProviderType.SqlServer, "tblMissing", "ID", "Name", ""));
        }
    }
}
