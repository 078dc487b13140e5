namespace Braletor.XadForms
{
    partial class XadConvertForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XadConvertForm));
            this.gp_setting = new System.Windows.Forms.GroupBox();
            this.btn_outputdir = new System.Windows.Forms.Button();
            this.btn_inputdir = new System.Windows.Forms.Button();
            this.txt_output = new System.Windows.Forms.TextBox();
            this.txt_input = new System.Windows.Forms.TextBox();
            this.lb_output = new System.Windows.Forms.Label();
            this.lb_input = new System.Windows.Forms.Label();
            this.dgv_Files = new System.Windows.Forms.DataGridView();
            this.isTrans = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.OrderIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PdfState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DwgState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileMajor = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.FileType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.FileFloor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ConvertStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PdfFilePath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HasPdf = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DwgFilePath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HasDwg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lb_tip = new System.Windows.Forms.Label();
            this.btn_trans = new System.Windows.Forms.Button();
            this.gp_shoeFile = new System.Windows.Forms.GroupBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gp_setting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Files)).BeginInit();
            this.gp_shoeFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // gp_setting
            // 
            resources.ApplyResources(this.gp_setting, "gp_setting");
            this.gp_setting.Controls.Add(this.btn_outputdir);
            this.gp_setting.Controls.Add(this.btn_inputdir);
            this.gp_setting.Controls.Add(this.txt_output);
            this.gp_setting.Controls.Add(this.txt_input);
            this.gp_setting.Controls.Add(this.lb_output);
            this.gp_setting.Controls.Add(this.lb_input);
            this.gp_setting.Name = "gp_setting";
            this.gp_setting.TabStop = false;
            // 
            // btn_outputdir
            // 
            resources.ApplyResources(this.btn_outputdir, "btn_outputdir");
            this.btn_outputdir.Name = "btn_outputdir";
            this.btn_outputdir.UseVisualStyleBackColor = true;
            this.btn_outputdir.Click += new System.EventHandler(this.btn_outputdir_Click);
            // 
            // btn_inputdir
            // 
            resources.ApplyResources(this.btn_inputdir, "btn_inputdir");
            this.btn_inputdir.Name = "btn_inputdir";
            this.btn_inputdir.UseVisualStyleBackColor = true;
            this.btn_inputdir.Click += new System.EventHandler(this.btn_inputdir_Click);
            // 
            // txt_output
            // 
            resources.ApplyResources(this.txt_output, "txt_output");
            this.txt_output.Name = "txt_output";
            this.txt_output.ReadOnly = true;
            // 
            // txt_input
            // 
            resources.ApplyResources(this.txt_input, "txt_input");
            this.txt_input.Name = "txt_input";
            this.txt_input.ReadOnly = true;
            // 
            // lb_output
            // 
            resources.ApplyResources(this.lb_output, "lb_output");
            this.lb_output.Name = "lb_output";
            // 
            // lb_input
            // 
            resources.ApplyResources(this.lb_input, "lb_input");
            this.lb_input.Name = "lb_input";
            // 
            // dgv_Files
            // 
            this.dgv_Files.AllowUserToAddRows = false;
            this.dgv_Files.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dgv_Files, "dgv_Files");
            this.dgv_Files.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgv_Files.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Files.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.isTrans,
            this.OrderIndex,
            this.FileName,
            this.PdfState,
            this.DwgState,
            this.FileMajor,
            this.FileType,
            this.FileFloor,
            this.ConvertStatus,
            this.PdfFilePath,
            this.HasPdf,
            this.DwgFilePath,
            this.HasDwg});
            this.dgv_Files.Name = "dgv_Files";
            this.dgv_Files.RowHeadersVisible = false;
            this.dgv_Files.RowTemplate.Height = 23;
            // 
            // isTrans
            // 
            this.isTrans.FillWeight = 40F;
            resources.ApplyResources(this.isTrans, "isTrans");
            this.isTrans.Name = "isTrans";
            this.isTrans.TrueValue = "";
            // 
            // OrderIndex
            // 
            this.OrderIndex.DataPropertyName = "OrderIndex";
            this.OrderIndex.FillWeight = 55F;
            resources.ApplyResources(this.OrderIndex, "OrderIndex");
            this.OrderIndex.Name = "OrderIndex";
            this.OrderIndex.ReadOnly = true;
            // 
            // FileName
            // 
            this.FileName.DataPropertyName = "FileName";
            this.FileName.FillWeight = 370F;
            resources.ApplyResources(this.FileName, "FileName");
            this.FileName.Name = "FileName";
            this.FileName.ReadOnly = true;
            // 
            // PdfState
            // 
            this.PdfState.DataPropertyName = "PdfState";
            this.PdfState.FillWeight = 40F;
            resources.ApplyResources(this.PdfState, "PdfState");
            this.PdfState.Name = "PdfState";
            this.PdfState.ReadOnly = true;
            // 
            // DwgState
            // 
            this.DwgState.DataPropertyName = "DwgState";
            this.DwgState.FillWeight = 40F;
            resources.ApplyResources(this.DwgState, "DwgState");
            this.DwgState.Name = "DwgState";
            this.DwgState.ReadOnly = true;
            // 
            // FileMajor
            // 
            this.FileMajor.DataPropertyName = "FileMajor";
            resources.ApplyResources(this.FileMajor, "FileMajor");
            this.FileMajor.Name = "FileMajor";
            this.FileMajor.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // FileType
            // 
            this.FileType.DataPropertyName = "FileType";
            resources.ApplyResources(this.FileType, "FileType");
            this.FileType.Name = "FileType";
            this.FileType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.FileType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // FileFloor
            // 
            this.FileFloor.DataPropertyName = "FileFloor";
            resources.ApplyResources(this.FileFloor, "FileFloor");
            this.FileFloor.Name = "FileFloor";
            this.FileFloor.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // ConvertStatus
            // 
            this.ConvertStatus.DataPropertyName = "ConvertStatus";
            this.ConvertStatus.FillWeight = 150F;
            resources.ApplyResources(this.ConvertStatus, "ConvertStatus");
            this.ConvertStatus.Name = "ConvertStatus";
            this.ConvertStatus.ReadOnly = true;
            // 
            // PdfFilePath
            // 
            this.PdfFilePath.DataPropertyName = "PdfFilePath";
            resources.ApplyResources(this.PdfFilePath, "PdfFilePath");
            this.PdfFilePath.Name = "PdfFilePath";
            this.PdfFilePath.ReadOnly = true;
            // 
            // HasPdf
            // 
            this.HasPdf.DataPropertyName = "HasPdf";
            resources.ApplyResources(this.HasPdf, "HasPdf");
            this.HasPdf.Name = "HasPdf";
            this.HasPdf.ReadOnly = true;
            // 
            // DwgFilePath
            // 
            this.DwgFilePath.DataPropertyName = "DwgFilePath";
            resources.ApplyResources(this.DwgFilePath, "DwgFilePath");
            this.DwgFilePath.Name = "DwgFilePath";
            this.DwgFilePath.ReadOnly = true;
            // 
            // HasDwg
            // 
            this.HasDwg.DataPropertyName = "HasDwg";
            resources.ApplyResources(this.HasDwg, "HasDwg");
            this.HasDwg.Name = "HasDwg";
            this.HasDwg.ReadOnly = true;
            // 
            // lb_tip
            // 
            resources.ApplyResources(this.lb_tip, "lb_tip");
            this.lb_tip.Name = "lb_tip";
            // 
            // btn_trans
            // 
            resources.ApplyResources(this.btn_trans, "btn_trans");
            this.btn_trans.Name = "btn_trans";
            this.btn_trans.UseVisualStyleBackColor = true;
            this.btn_trans.Click += new System.EventHandler(this.btn_trans_Click);
            // 
            // gp_shoeFile
            // 
            resources.ApplyResources(this.gp_shoeFile, "gp_shoeFile");
            this.gp_shoeFile.Controls.Add(this.dgv_Files);
            this.gp_shoeFile.Name = "gp_shoeFile";
            this.gp_shoeFile.TabStop = false;
            // 
            // XadConvertForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gp_shoeFile);
            this.Controls.Add(this.btn_trans);
            this.Controls.Add(this.lb_tip);
            this.Controls.Add(this.gp_setting);
            this.Name = "XadConvertForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.XadConvertForm_Load);
            this.gp_setting.ResumeLayout(false);
            this.gp_setting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Files)).EndInit();
            this.gp_shoeFile.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gp_setting;
        private System.Windows.Forms.Button btn_outputdir;
        private System.Windows.Forms.Button btn_inputdir;
        private System.Windows.Forms.TextBox txt_output;
        private System.Windows.Forms.TextBox txt_input;
        private System.Windows.Forms.Label lb_output;
        private System.Windows.Forms.Label lb_input;
        private System.Windows.Forms.DataGridView dgv_Files;
        private System.Windows.Forms.Label lb_tip;
        private System.Windows.Forms.Button btn_trans;
        private System.Windows.Forms.GroupBox gp_shoeFile;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isTrans;
        private System.Windows.Forms.DataGridViewTextBoxColumn OrderIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn PdfState;
        private System.Windows.Forms.DataGridViewTextBoxColumn DwgState;
        private System.Windows.Forms.DataGridViewComboBoxColumn FileMajor;
        private System.Windows.Forms.DataGridViewComboBoxColumn FileType;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileFloor;
        private System.Windows.Forms.DataGridViewTextBoxColumn ConvertStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn PdfFilePath;
        private System.Windows.Forms.DataGridViewTextBoxColumn HasPdf;
        private System.Windows.Forms.DataGridViewTextBoxColumn DwgFilePath;
        private System.Windows.Forms.DataGridViewTextBoxColumn HasDwg;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
