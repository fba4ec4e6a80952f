namespace MigViewer
{
    partial class ErrorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.lstReports = new System.Windows.Forms.ListView();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colText = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lstReports
            // 
            this.lstReports.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colType,
            this.colText});
            this.lstReports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstReports.FullRowSelect = true;
            this.lstReports.Name = "lstReports";
            this.lstReports.View = System.Windows.Forms.View.Details;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 60;
            // 
            // colText
            // 
            this.colText.Text = "Text";
            this.colText.Width = 700;
            // 
            // ErrorForm
            // 
            this.ClientSize = new System.Drawing.Size(640, 300);
            this.Controls.Add(this.lstReports);
            this.Name = "ErrorForm";
            this.ShowInTaskbar = false;
            this.Text = "Log and errors";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ErrorForm_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lstReports;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colText;
    }
}
