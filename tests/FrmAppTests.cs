using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CustomComboDataBinding.Tests
{
    public class FrmAppTests : IClassFixture<SqlServerStandIn>
    {
        readonly SqlServerStandIn _server;

        public FrmAppTests(SqlServerStandIn server)
        {
            _server = server;
        }

        [Fact]
        public void Load_ListsEveryBank()
        {
            _server.Execute("insert into tblBank values (@p0, @p1), (@p2, @p3)", 7, "Alpha", 8, "Beta");

            using (frmApp form = new frmApp())
            {
                form.Show();
                ComboBox combo = (ComboBox)form.Controls["smartCombo2"];

                Assert.Equal(new[] { "Alpha", "Beta" }, combo.Items.Cast<object>().Select(combo.GetItemText));
                Assert.Equal(7, Convert.ToInt32(combo.SelectedValue));
            }
        }
    }
}
