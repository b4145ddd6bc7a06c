namespace FileTree
{
    partial class FileTree
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileTree));
            this.Ft_dirs_temp = new System.Windows.Forms.TreeView();
            this.lb1 = new System.Windows.Forms.ListBox();
            this.listView_files = new System.Windows.Forms.ListView();
            this.column_name = new System.Windows.Forms.ColumnHeader("(none)");
            this.column_size = new System.Windows.Forms.ColumnHeader();
            this.ListView_imageList = new System.Windows.Forms.ImageList(this.components);
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.Ft1_customstate = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.listView_ikony = new System.Windows.Forms.ListView();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.Ft_dirs = new TreeViewThreeState.ThreeStateTreeView();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panel_noFiles = new System.Windows.Forms.Panel();
            this.label_noFiles = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer_gui_update = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel_noFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // Ft_dirs_temp
            // 
            this.Ft_dirs_temp.LineColor = System.Drawing.Color.Empty;
            this.Ft_dirs_temp.Location = new System.Drawing.Point(0, 0);
            this.Ft_dirs_temp.Name = "Ft_dirs_temp";
            this.Ft_dirs_temp.Size = new System.Drawing.Size(1, 1);
            this.Ft_dirs_temp.TabIndex = 0;
            this.Ft_dirs_temp.Visible = false;
            // 
            // lb1
            // 
            this.lb1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lb1.FormattingEnabled = true;
            this.lb1.HorizontalScrollbar = true;
            this.lb1.Location = new System.Drawing.Point(252, 365);
            this.lb1.Name = "lb1";
            this.lb1.ScrollAlwaysVisible = true;
            this.lb1.Size = new System.Drawing.Size(200, 199);
            this.lb1.TabIndex = 1;
            this.lb1.Visible = false;
            // 
            // listView_files
            // 
            this.listView_files.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_files.CheckBoxes = true;
            this.listView_files.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.column_name,
            this.column_size});
            this.listView_files.Enabled = false;
            this.listView_files.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.listView_files.LabelWrap = false;
            this.listView_files.Location = new System.Drawing.Point(0, 0);
            this.listView_files.MultiSelect = false;
            this.listView_files.Name = "listView_files";
            this.listView_files.Size = new System.Drawing.Size(475, 586);
            this.listView_files.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView_files.StateImageList = this.ListView_imageList;
            this.listView_files.TabIndex = 3;
            this.listView_files.UseCompatibleStateImageBehavior = false;
            this.listView_files.View = System.Windows.Forms.View.Details;
            this.listView_files.SizeChanged += new System.EventHandler(this.listView_files_SizeChanged);
            this.listView_files.DoubleClick += new System.EventHandler(this.listView_files_DoubleClick);
            this.listView_files.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView_files_ItemCheck);
            this.listView_files.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_files_ColumnClick);
            this.listView_files.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView_files_MouseMove);
            // 
            // column_name
            // 
            this.column_name.Text = "      Nazwa";
            this.column_name.Width = 200;
            // 
            // column_size
            // 
            this.column_size.Text = "Rozmiar";
            this.column_size.Width = 70;
            // 
            // ListView_imageList
            // 
            this.ListView_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ListView_imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.ListView_imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.Items.AddRange(new object[] {
            "a"});
            this.listBox1.Location = new System.Drawing.Point(255, 135);
            this.listBox1.Name = "listBox1";
            this.listBox1.ScrollAlwaysVisible = true;
            this.listBox1.Size = new System.Drawing.Size(200, 199);
            this.listBox1.TabIndex = 4;
            this.listBox1.Visible = false;
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            this.listBox2.HorizontalScrollbar = true;
            this.listBox2.Location = new System.Drawing.Point(176, 271);
            this.listBox2.Name = "listBox2";
            this.listBox2.ScrollAlwaysVisible = true;
            this.listBox2.Size = new System.Drawing.Size(1, 4);
            this.listBox2.TabIndex = 5;
            this.listBox2.Visible = false;
            // 
            // Ft1_customstate
            // 
            this.Ft1_customstate.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.Ft1_customstate.ImageSize = new System.Drawing.Size(16, 16);
            this.Ft1_customstate.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 10000;
            this.toolTip1.InitialDelay = 1000;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ShowAlways = true;
            // 
            // listView_ikony
            // 
            this.listView_ikony.Location = new System.Drawing.Point(1, 1);
            this.listView_ikony.Name = "listView_ikony";
            this.listView_ikony.Size = new System.Drawing.Size(1, 1);
            this.listView_ikony.TabIndex = 7;
            this.listView_ikony.UseCompatibleStateImageBehavior = false;
            this.listView_ikony.View = System.Windows.Forms.View.List;
            this.listView_ikony.Visible = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.Ft_dirs);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.progressBar1);
            this.splitContainer1.Panel2.Controls.Add(this.listBox1);
            this.splitContainer1.Panel2.Controls.Add(this.lb1);
            this.splitContainer1.Panel2.Controls.Add(this.panel_noFiles);
            this.splitContainer1.Panel2.Controls.Add(this.listView_files);
            this.splitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.splitContainer1.Size = new System.Drawing.Size(800, 600);
            this.splitContainer1.SplitterDistance = 316;
            this.splitContainer1.TabIndex = 8;
            // 
            // Ft_dirs
            // 
            this.Ft_dirs.CheckBoxes = true;
            this.Ft_dirs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Ft_dirs.HideSelection = false;
            this.Ft_dirs.Indent = 19;
            this.Ft_dirs.ItemHeight = 19;
            this.Ft_dirs.Location = new System.Drawing.Point(0, 0);
            this.Ft_dirs.Name = "Ft_dirs";
            this.Ft_dirs.Size = new System.Drawing.Size(316, 600);
            this.Ft_dirs.StateImageList = this.Ft1_customstate;
            this.Ft_dirs.TabIndex = 0;
            this.Ft_dirs.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.Ft_dirs_AfterCheck);
            this.Ft_dirs.SizeChanged += new System.EventHandler(this.Ft_dirs_SizeChanged);
            this.Ft_dirs.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.Ft1_BeforeExpand);
            this.Ft_dirs.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.Ft_dirs_NodeMouseHover);
            this.Ft_dirs.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.Ft_dirs_AfterSelect);
            this.Ft_dirs.DoubleClick += new System.EventHandler(this.Ft_dirs_DoubleClick);
            this.Ft_dirs.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.Ft1_NodeMouseClick);
            this.Ft_dirs.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.Ft_dirs_BeforeCheck);
            this.Ft_dirs.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.Ft_dirs_BeforeSelect);
            this.Ft_dirs.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.Ft1_AfterExpand);
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 588);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.progressBar1.Size = new System.Drawing.Size(475, 12);
            this.progressBar1.Step = 1;
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 10;
            // 
            // panel_noFiles
            // 
            this.panel_noFiles.BackColor = System.Drawing.Color.OldLace;
            this.panel_noFiles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_noFiles.Controls.Add(this.label_noFiles);
            this.panel_noFiles.Controls.Add(this.pictureBox1);
            this.panel_noFiles.Location = new System.Drawing.Point(77, 131);
            this.panel_noFiles.Name = "panel_noFiles";
            this.panel_noFiles.Size = new System.Drawing.Size(150, 40);
            this.panel_noFiles.TabIndex = 9;
            this.panel_noFiles.Visible = false;
            // 
            // label_noFiles
            // 
            this.label_noFiles.Location = new System.Drawing.Point(41, 3);
            this.label_noFiles.Name = "label_noFiles";
            this.label_noFiles.Size = new System.Drawing.Size(104, 32);
            this.label_noFiles.TabIndex = 1;
            this.label_noFiles.Text = "No files found in selected Folder.";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // timer_gui_update
            // 
            this.timer_gui_update.Enabled = true;
            this.timer_gui_update.Interval = 1;
            this.timer_gui_update.Tick += new System.EventHandler(this.timer_gui_update_Tick);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick_1);
            // 
            // FileTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.listView_ikony);
            this.Controls.Add(this.listBox2);
            this.Name = "FileTree";
            this.Size = new System.Drawing.Size(800, 600);
            this.VisibleChanged += new System.EventHandler(this.FileTree_VisibleChanged);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel_noFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TreeView Ft_dirs_temp;
        private System.Windows.Forms.ListBox lb1;
        private System.Windows.Forms.ListView listView_files;
        private System.Windows.Forms.ColumnHeader column_name;
        private System.Windows.Forms.ColumnHeader column_size;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.ListBox listBox2;
        private TreeViewThreeState.ThreeStateTreeView Ft_dirs;
        private System.Windows.Forms.ImageList Ft1_customstate;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ImageList ListView_imageList;
        private System.Windows.Forms.ListView listView_ikony;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel_noFiles;
        private System.Windows.Forms.Label label_noFiles;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Timer timer_gui_update;
        private System.Windows.Forms.Timer timer1;
    }
}
