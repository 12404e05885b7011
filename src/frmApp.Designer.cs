namespace CustomComboDataBinding
{
    partial class frmApp
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                cn.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnLoadData = new System.Windows.Forms.Button();
            this.btnGetData = new System.Windows.Forms.Button();
            this.smartCombo2 = new CustomComboDataBinding.SmartCombo();
            this.smartCombo1 = new CustomComboDataBinding.SmartCombo();
            this.SuspendLayout();
            // 
            // btnLoadData
            // 
            this.btnLoadData.Location = new System.Drawing.Point(52, 79);
            this.btnLoadData.Name = "btnLoadData";
            this.btnLoadData.Size = new System.Drawing.Size(75, 23);
            this.btnLoadData.TabIndex = 1;
            this.btnLoadData.Text = "Load Data";
            this.btnLoadData.UseVisualStyleBackColor = true;
            this.btnLoadData.Click += new System.EventHandler(this.btnLoadData_Click);
            // 
            // btnGetData
            // 
            this.btnGetData.Location = new System.Drawing.Point(133, 79);
            this.btnGetData.Name = "btnGetData";
            this.btnGetData.Size = new System.Drawing.Size(75, 23);
            this.btnGetData.TabIndex = 2;
            this.btnGetData.Text = "Get Data";
            this.btnGetData.UseVisualStyleBackColor = true;
            this.btnGetData.Click += new System.EventHandler(this.btnGetData_Click);
            // 
            // smartCombo2
            // 
            this.smartCombo2.FormattingEnabled = true;
            this.smartCombo2.Location = new System.Drawing.Point(296, 31);
            this.smartCombo2.Name = "smartCombo2";
            this.smartCombo2.SetConnection = null;
            this.smartCombo2.Size = new System.Drawing.Size(121, 21);
            this.smartCombo2.TabIndex = 3;
            this.smartCombo2.TableName = "tblBank";
            this.smartCombo2.ValueID = "BankID";
            this.smartCombo2.ValueText = "BankName";
            this.smartCombo2.WhereCondition = "";
            // 
            // smartCombo1
            // 
            this.smartCombo1.FormattingEnabled = true;
            this.smartCombo1.Location = new System.Drawing.Point(52, 31);
            this.smartCombo1.Name = "smartCombo1";
            this.smartCombo1.SetConnection = null;
            this.smartCombo1.Size = new System.Drawing.Size(121, 21);
            this.smartCombo1.TabIndex = 0;
            this.smartCombo1.TableName = null;
            this.smartCombo1.ValueID = null;
            this.smartCombo1.ValueText = null;
            this.smartCombo1.WhereCondition = "";
            // 
            // frmApp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(529, 123);
            this.Controls.Add(this.smartCombo2);
            this.Controls.Add(this.btnGetData);
            this.Controls.Add(this.btnLoadData);
            this.Controls.Add(this.smartCombo1);
            this.Name = "Form1";
            this.Text = "Smart Combo Example";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private SmartCombo smartCombo1;
        private  System.Windows.Forms.Button btnLoadData;
        private System.Windows.Forms.Button btnGetData;
        private SmartCombo smartCombo2;


    }
}
