namespace FileRestoreTree {
    partial class FileRestoreTree {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null)
                    components.Dispose();
                if (images != null)
                    images.Dispose();
                if (boldFont != null)
                    boldFont.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.tree = new TreeViewThreeState.ThreeStateTreeView();
            this.infoLabel = new System.Windows.Forms.Label();
            this.searchRow = new System.Windows.Forms.FlowLayoutPanel();
            this.searchBox = new System.Windows.Forms.TextBox();
            this.searchButton = new System.Windows.Forms.Button();
            this.searchRow.SuspendLayout();
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.CheckBoxes = true;
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.HideSelection = false;
            this.tree.Name = "tree";
            this.tree.ShowNodeToolTips = true;
            this.tree.TabIndex = 2;
            this.tree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterCheck);
            // 
            // infoLabel
            // 
            this.infoLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Padding = new System.Windows.Forms.Padding(2);
            this.infoLabel.TabIndex = 1;
            this.infoLabel.Visible = false;
            // 
            // searchRow
            // 
            this.searchRow.AutoSize = true;
            this.searchRow.Controls.Add(this.searchBox);
            this.searchRow.Controls.Add(this.searchButton);
            this.searchRow.Dock = System.Windows.Forms.DockStyle.Top;
            this.searchRow.Name = "searchRow";
            this.searchRow.TabIndex = 0;
            this.searchRow.WrapContents = false;
            // 
            // searchBox
            // 
            this.searchBox.Name = "searchBox";
            this.searchBox.Size = new System.Drawing.Size(200, 20);
            this.searchBox.TabIndex = 0;
            this.searchBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchBox_KeyDown);
            // 
            // searchButton
            // 
            this.searchButton.AutoSize = true;
            this.searchButton.Name = "searchButton";
            this.searchButton.TabIndex = 1;
            this.searchButton.UseVisualStyleBackColor = true;
            this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
            // 
            // FileRestoreTree
            // 
            this.Controls.Add(this.tree);
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.searchRow);
            this.Name = "FileRestoreTree";
            this.Size = new System.Drawing.Size(400, 300);
            this.searchRow.ResumeLayout(false);
            this.searchRow.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private TreeViewThreeState.ThreeStateTreeView tree;
        private System.Windows.Forms.Label infoLabel;
        private System.Windows.Forms.FlowLayoutPanel searchRow;
        private System.Windows.Forms.TextBox searchBox;
        private System.Windows.Forms.Button searchButton;
    }
}
