/*
 * Drives frmApp through xUnit against the database behind SqlServerStandIn. Each test seeds
 * tblBank or tblAccountInfo with SQL, shows the form so that it loads, and then finds controls by
 * name to check the combo boxes' displayed items and values. The shared fixture arrives through
 * the constructor. The collection attribute places these tests in one collection with
 * SmartComboTests, so xUnit runs them one at a time against the same server process.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CustomComboDataBinding.Tests
{
    [Collection("SQL Server stand-in")]
    public class FrmAppTests
    {
        readonly SqlServerStandIn _server;

        public FrmAppTests(SqlServerStandIn server)
        {
            _server = server;
        }

        /// <summary>
        /// Reads each item's displayed text through GetItemText, so the result follows the combo's
        /// display binding rather than the raw item objects. SmartComboTests reuses this helper.
        /// </summary>
        internal static string[] Names(ComboBox combo)
        {
            return combo.Items.Cast<object>().Select(combo.GetItemText).ToArray();
        }

        [Fact]
        public void Load_ListsEveryBank()
        {
            _server.Execute("insert into tblBank values (@p0, @p1), (@p2, @p3)", 7, "Alpha", 8, "Beta");

            using (frmApp form = new frmApp())
            {
                form.Show();
                ComboBox combo = (ComboBox)form.Controls["smartCombo2"];

                Assert.Equal(new[] { "Alpha", "Beta" }, Names(combo));
                // SelectedValue is converted because its runtime type depends on the bound column.
                // The test expects 7, the first bank inserted above, to be selected after loading.
                Assert.Equal(7, Convert.ToInt32(combo.SelectedValue));
            }
        }

        /// <summary>
        /// Replaces the contents of tblAccountInfo with three accounts. The form is shown before
        /// the click because PerformClick raises Click only when the button can be selected, which
        /// needs it to be visible.
        /// </summary>
        SmartCombo ClickLoadData(frmApp form)
        {
            _server.Execute("delete from tblAccountInfo");
            _server.Execute("insert into tblAccountInfo values (@p0, @p1), (@p2, @p3), (@p4, @p5)",
                "0000000111", "Bank", "0000000112", "Cash", "0000000113", "Sales");
            form.Show();
            ((Button)form.Controls["btnLoadData"]).PerformClick();
            return (SmartCombo)form.Controls["smartCombo1"];
        }

        [Fact]
        public void LoadData_ListsAccount112Only()
        {
            using (frmApp form = new frmApp())
                Assert.Equal(new[] { "Cash" }, Names(ClickLoadData(form)));
        }

        [Fact]
        public void GetData_ReadsSelectedAccountNumberAndName()
        {
            using (frmApp form = new frmApp())
            {
                SmartCombo combo = ClickLoadData(form);

                // In the seeded rows, 0000000112 pairs with Cash, so Value and Text must come from
                // the same row.
                Assert.Equal("0000000112", combo.Value);
                Assert.Equal("Cash", combo.Text);
            }
        }

        [Fact]
        public void GetData_BeforeLoadDataReadsNoAccount()
        {
            using (frmApp form = new frmApp())
            {
                form.Show();
                // Before btnLoadData is clicked, the combo is expected to report an empty string
                // as its Value, not null.
                Assert.Equal("", ((SmartCombo)form.Controls["smartCombo1"]).Value);
            }
        }
    }
}
