namespace Vector.CANalyzer.NetworkBrowser
{
    partial class BrowserForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserForm));
            this.mLabelFile = new System.Windows.Forms.Label();
            this.mLabelDB = new System.Windows.Forms.Label();
            this.mButtonOK = new System.Windows.Forms.Button();
            this.mButtonCancel = new System.Windows.Forms.Button();
            this.mListView = new System.Windows.Forms.ListView();
            this.mColumnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.mColumnHeaderBusType = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // mLabelFile
            // 
            resources.ApplyResources(this.mLabelFile, "mLabelFile");
            this.mLabelFile.AutoEllipsis = true;
            this.mLabelFile.Name = "mLabelFile";
            // 
            // mLabelDB
            // 
            resources.ApplyResources(this.mLabelDB, "mLabelDB");
            this.mLabelDB.Name = "mLabelDB";
            // 
            // mButtonOK
            // 
            resources.ApplyResources(this.mButtonOK, "mButtonOK");
            this.mButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mButtonOK.Name = "mButtonOK";
            this.mButtonOK.UseVisualStyleBackColor = true;
            // 
            // mButtonCancel
            // 
            resources.ApplyResources(this.mButtonCancel, "mButtonCancel");
            this.mButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mButtonCancel.Name = "mButtonCancel";
            this.mButtonCancel.UseVisualStyleBackColor = true;
            // 
            // mListView
            // 
            resources.ApplyResources(this.mListView, "mListView");
            this.mListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.mColumnHeaderName,
            this.mColumnHeaderBusType});
            this.mListView.FullRowSelect = true;
            this.mListView.HideSelection = false;
            this.mListView.MultiSelect = false;
            this.mListView.Name = "mListView";
            this.mListView.UseCompatibleStateImageBehavior = false;
            this.mListView.View = System.Windows.Forms.View.Details;
            this.mListView.SelectedIndexChanged += new System.EventHandler(this.mListView_SelectedIndexChanged);
            // 
            // mColumnHeaderName
            // 
            resources.ApplyResources(this.mColumnHeaderName, "mColumnHeaderName");
            // 
            // mColumnHeaderBusType
            // 
            resources.ApplyResources(this.mColumnHeaderBusType, "mColumnHeaderBusType");
            // 
            // BrowserForm
            // 
            this.AcceptButton = this.mButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mButtonCancel;
            this.Controls.Add(this.mLabelFile);
            this.Controls.Add(this.mLabelDB);
            this.Controls.Add(this.mButtonOK);
            this.Controls.Add(this.mButtonCancel);
            this.Controls.Add(this.mListView);
            this.DoubleBuffered = true;
            this.Name = "BrowserForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BrowserForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label mLabelFile;
        private System.Windows.Forms.Label mLabelDB;
        private System.Windows.Forms.Button mButtonOK;
        private System.Windows.Forms.Button mButtonCancel;
        private System.Windows.Forms.ListView mListView;
        private System.Windows.Forms.ColumnHeader mColumnHeaderName;
        private System.Windows.Forms.ColumnHeader mColumnHeaderBusType;
    }
}
