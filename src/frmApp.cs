/*
 * The form opens one SQL Server connection on load and shares it with both SmartCombos.
 * smartCombo2 binds on load using its designer settings, smartCombo1 is set up and bound only when
 * Load Data is clicked, and Get Data shows its selected id and text.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace CustomComboDataBinding
{
    public partial class frmApp: Form
    {

        SqlConnection cn = new SqlConnection("Integrated Security=SSPI;Persist Security Info=False;Initial Catalog=Accounting;Data Source=.\\sqlexpress");

        public frmApp()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Opened here, before the first SmartCombo binds.
            cn.Open();

            smartCombo2.SetConnection = cn;
            smartCombo2.SetDataSource(ProviderType.SqlServer);
        }

        private void btnLoadData_Click(object sender, EventArgs e)
        {
            smartCombo1.SetConnection = cn;
            smartCombo1.ValueID = "AccountNo";
            smartCombo1.ValueText = "AccountName";
            smartCombo1.TableName = "tblAccountInfo";
            smartCombo1.WhereCondition = "AccountNo = '0000000112'"; 
            smartCombo1.SetDataSource(ProviderType.SqlServer);
        }

        private void btnGetData_Click(object sender, EventArgs e)
        {

            // Before Load Data runs, nothing is bound, so Value is "".
            string sElementNo = smartCombo1.Value;
            string sElementName = smartCombo1.Text;
            MessageBox.Show(sElementNo + " - " + sElementName);

        }
    }
}
