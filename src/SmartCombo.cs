/*
 * A ComboBox that fills itself from one database table. The caller sets the connection, table
 * name, id column, text column and an optional WHERE condition, then calls SetDataSource with a
 * provider kind. SetDataSource builds a two-column SELECT, gets a matching command and adapter
 * from GetCommand and GetAdapter, fills a DataSet and binds the first table's default view. Value
 * and Text then return the selected row's id and shown text.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace CustomComboDataBinding
{
    public enum ProviderType
    {
        SqlServer,
        Oledb,
        Odbc
    }
    
    class SmartCombo : ComboBox
    {
        IDbConnection _iConnection;
        public IDbConnection SetConnection
        {
            get { return _iConnection; }
            set { _iConnection = value;}
        }

        string _TableName;
        public string TableName
        {
            get { return _TableName; }
            set { _TableName = value; }
        }

        string _valueID;
        public string ValueID
        {
            get { return _valueID; }
            set { _valueID = value; }
        }

        string _valueText;
        public string ValueText
        {
            get { return _valueText; }
            set { _valueText = value; }
        }

        /// <summary>
        /// The selected item's ValueID, or "" when nothing is bound or selected.
        /// </summary>
        public string Value
        {
            get { return Convert.ToString(this.SelectedValue);}
        }

        /// <summary>
        /// Hides the base Text with a getter only, so code holding a SmartCombo reference cannot
        /// assign Text, while a ComboBox reference still can.
        /// </summary>
        new public string Text
        {
            get { return base.Text; }
        }

        string _whereCond = "";
        public string WhereCondition
        {
            get { return _whereCond; }
            set { _whereCond = value; }
        }

        public void SetDataSource(ProviderType pType)
        {
            try
            {
                string sQuery;

                // An empty WhereCondition leaves out the WHERE clause; otherwise the condition is
                // added as raw SQL text. With the designer values BankID, BankName and tblBank,
                // the query is "Select [BankID], [BankName] FROM [tblBank] ".
                if (WhereCondition == "")
                    sQuery = "Select [" + QuoteName(ValueID) + "], [" + QuoteName(ValueText) + "] FROM [" + QuoteName(TableName) + "] ";
                else
                    sQuery = "Select [" + QuoteName(ValueID) + "], [" + QuoteName(ValueText) + "] FROM [" + QuoteName(TableName) + "] WHERE " + WhereCondition;


                IDbCommand cmd = GetCommand(pType);
                cmd.Connection = SetConnection;
                cmd.CommandText = sQuery;

                IDbDataAdapter sqlAdap = GetAdapter(pType);
                sqlAdap.SelectCommand = cmd;

                DataSet ds = new DataSet();
                sqlAdap.Fill(ds);

                DataTable dt = MakeTable();
                // The first table the adapter filled holds the two selected columns.
                dt = ds.Tables[0];

                // The member names must match the selected column names, or the items will not
                // show the table's values.
                this.DisplayMember = ValueText;
                this.ValueMember = ValueID;

                 base.DataSource = dt.DefaultView;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Doubles each closing bracket so a name such as a]b becomes a]]b and stays a single
        /// bracketed identifier; null is returned unchanged and then adds nothing to the query.
        /// </summary>
        private static string QuoteName(string name)
        {
            if (name == null)
                return null;
            return name.Replace("]", "]]");
        }

        private DataTable MakeTable()
        {
            DataTable dt = new DataTable("Source");
            dt.Columns.Add(ValueID);
            dt.Columns.Add(ValueText);
            return dt;
        }
        
        /// <summary>
        /// Any other ProviderType value, such as one cast from an int, returns null.
        /// </summary>
        private IDbDataAdapter GetAdapter(ProviderType pType)
        {
            if (pType == ProviderType.SqlServer)
            {
                return new System.Data.SqlClient.SqlDataAdapter();
            }
            if (pType == ProviderType.Oledb)
            {
                return new System.Data.OleDb.OleDbDataAdapter();
            }
            if (pType == ProviderType.Odbc)
            {
                return new System.Data.Odbc.OdbcDataAdapter();
            }
            return null;

        }

        /// <summary>
        /// Any other ProviderType value returns null, and SetDataSource then fails when it sets
        /// cmd.Connection.
        /// </summary>
        private IDbCommand GetCommand(ProviderType pType)
        {
            if (pType == ProviderType.SqlServer)
            {
                return new System.Data.SqlClient.SqlCommand();
            }
            if (pType == ProviderType.Oledb)
            {
                return new System.Data.OleDb.OleDbCommand();
            }
            if (pType == ProviderType.Odbc)
            {
                return new System.Data.Odbc.OdbcCommand();
            }
            return null;
        }
    }
}
