namespace Vector.CANalyzer.NetworkBrowser
{
    partial class NodeFilterForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NodeFilterForm));
            this.mButtonOk = new System.Windows.Forms.Button();
            this.mButtonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.mHelpButton = new System.Windows.Forms.Button();
            this.mContextMenuStripSelect = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mSelectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unselectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.invertSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.mCheckBoxFilterUnrecognized = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.mContextMenuStripSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // mButtonOk
            // 
            resources.ApplyResources(this.mButtonOk, "mButtonOk");
            this.mButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mButtonOk.Name = "mButtonOk";
            this.mButtonOk.UseVisualStyleBackColor = true;
            // 
            // mButtonCancel
            // 
            resources.ApplyResources(this.mButtonCancel, "mButtonCancel");
            this.mButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mButtonCancel.Name = "mButtonCancel";
            this.mButtonCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // mHelpButton
            // 
            resources.ApplyResources(this.mHelpButton, "mHelpButton");
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.NodeFilterForm_HelpRequested);
            this.mHelpButton.MouseClick += new System.Windows.Forms.MouseEventHandler(this.HelpButton_MouseClick);
            // 
            // mContextMenuStripSelect
            // 
            resources.ApplyResources(this.mContextMenuStripSelect, "mContextMenuStripSelect");
            this.mContextMenuStripSelect.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mSelectAllToolStripMenuItem,
            this.unselectToolStripMenuItem,
            this.invertSelectionToolStripMenuItem});
            this.mContextMenuStripSelect.Name = "mContextMenuStripSelect";
            // 
            // mSelectAllToolStripMenuItem
            // 
            resources.ApplyResources(this.mSelectAllToolStripMenuItem, "mSelectAllToolStripMenuItem");
            this.mSelectAllToolStripMenuItem.Name = "mSelectAllToolStripMenuItem";
            this.mSelectAllToolStripMenuItem.Click += new System.EventHandler(this.mSelectAllToolStripMenuItem_Click);
            // 
            // unselectToolStripMenuItem
            // 
            resources.ApplyResources(this.unselectToolStripMenuItem, "unselectToolStripMenuItem");
            this.unselectToolStripMenuItem.Name = "unselectToolStripMenuItem";
            this.unselectToolStripMenuItem.Click += new System.EventHandler(this.unselectToolStripMenuItem_Click);
            // 
            // invertSelectionToolStripMenuItem
            // 
            resources.ApplyResources(this.invertSelectionToolStripMenuItem, "invertSelectionToolStripMenuItem");
            this.invertSelectionToolStripMenuItem.Name = "invertSelectionToolStripMenuItem";
            this.invertSelectionToolStripMenuItem.Click += new System.EventHandler(this.invertSelectionToolStripMenuItem_Click);
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listView1.ContextMenuStrip = this.mContextMenuStripSelect;
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView1_ItemChecked);
            this.listView1.ClientSizeChanged += new System.EventHandler(this.listView1_SizeChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // mCheckBoxFilterUnrecognized
            // 
            resources.ApplyResources(this.mCheckBoxFilterUnrecognized, "mCheckBoxFilterUnrecognized");
            this.mCheckBoxFilterUnrecognized.Name = "mCheckBoxFilterUnrecognized";
            this.mCheckBoxFilterUnrecognized.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // NodeFilterForm
            // 
            this.AcceptButton = this.mButtonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mButtonCancel;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.mCheckBoxFilterUnrecognized);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mButtonCancel);
            this.Controls.Add(this.mButtonOk);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NodeFilterForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.NodeFilterForm_HelpRequested);
            this.mContextMenuStripSelect.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button mButtonOk;
        private System.Windows.Forms.Button mButtonCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button mHelpButton;
        private System.Windows.Forms.ContextMenuStrip mContextMenuStripSelect;
        private System.Windows.Forms.ToolStripMenuItem mSelectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unselectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem invertSelectionToolStripMenuItem;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.CheckBox mCheckBoxFilterUnrecognized;
        private System.Windows.Forms.Label label2;
    }
}
