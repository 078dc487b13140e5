/*
 * Lets the user pick an input folder and an output folder, lists the drawings found in the input
 * folder in a grid, and turns each ticked, complete row into a .xad archive. Load wires the grid
 * events, fills the FileMajor combo column and reads the upload settings from app config. Binding
 * a file list then fills each row's FileType choices, and picking a major in a row refills them
 * and guesses a type from the file name. The convert button walks the rows in order: for each row
 * it converts the DWG into a temp folder, copies both source files there, writes data.json with
 * codes looked up from the name-to-code tables, and compresses the folder. Rows typed "其他" go
 * straight to the output folder; other rows are uploaded, and their archive is moved to the output
 * folder only when the server answers SUCCESS. Each row's ConvertStatus cell records the outcome,
 * and cell formatting paints missing files and non-success statuses red.
 */
using Braletor.XadConvert;
using Braletor.XadEntities;
using Braletor.XadUtility;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using System.Drawing;

namespace Braletor.XadForms
{
    public partial class XadConvertForm : Form
    {
        public XadConvertForm()
        {
            // Creates the grid, its columns and toolTip1, so it must run before
            // XadConvertForm_Load attaches handlers to them.
            InitializeComponent();
        }

        /// <summary>
        /// POST target for non-"其他" archives, read from the RecognitionDrawingUploadUrl app setting
        /// in Load; the archive's MD5 is appended as a query string.
        /// </summary>
        private string recognitionDrawingUploadUrl;
        /// <summary>
        /// Milliseconds for HttpClient.Timeout. -1 becomes Timeout.InfiniteTimeSpan, which
        /// HttpClient accepts as no limit, and this value stays until Load reads the config value.
        /// </summary>
        private int recognitionDrawingUploadTimeout = -1;
        /// <summary>
        /// When this is false, the signature check and the PDF/DWG match check are both skipped,
        /// and every complete row goes to conversion.
        /// </summary>
        private bool isPdDwgMatch = true;
        /// <summary>
        /// Turns the free-text FileFloor cell into the FloorCodes written to data.json.
        /// </summary>
        private FileNameORC fileNameORC = new FileNameORC();

        #region 窗体加载时处理
        /// <summary>
        /// All setup is in one try, so the first step that throws skips every step after it. For
        /// example, a missing IsPdDwgMatch key makes ToLower throw, the message box shows the
        /// error, and isPdDwgMatch stays true.
        /// </summary>
        private void XadConvertForm_Load(object sender, EventArgs e)
        {
            try
            {
                //单元格格式化事件委托初始化
                dgv_Files.CellFormatting += Dgv_Files_CellFormatting;
                //给FileMajor和FileType两列赋值
                //如果某行数据中FileMajor有值，则联动加载该列的数据字典项
                this.dgv_Files.DataBindingComplete += Dgv_Files_DataBindingComplete;
                //传递数据判断开启编辑 并消除上次编辑
                dgv_Files.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(Dgv_Files_EditingControlShowing);
                //图纸信息单元格提示工具栏
                toolTip1.AutoPopDelay = 5000;
                // The delays are in milliseconds: 1 s before the floor-format tip appears, 5 s
                // before it hides, and 0.5 s between tips.
                toolTip1.InitialDelay = 1000;
                toolTip1.ReshowDelay = 500;
                toolTip1.ShowAlways = true;
                toolTip1.UseAnimation = true;

                toolTip1.UseFading = true;

                dgv_Files.CellMouseEnter += new DataGridViewCellEventHandler(Dgv_Files_CellMouseEnter);
                // Only FileMajor gets a fixed item list here. FileType items differ per row and
                // are filled per cell after binding or after a major is picked.
                DataGridViewComboBoxColumn comboboxColumn = (dgv_Files.Columns["FileMajor"] as DataGridViewComboBoxColumn);
                //需要先清除下原有数据，要不下面绑定的数据源的会追加到原有数据的后面，造成系统专业错误
                comboboxColumn.Items.Clear();
                // These five names must match the keys of FileTypeItems and FileTypeDataSource and
                // the Name column of FileMajorDataSource, or the later lookups find nothing.
                foreach (string item in FileMajorItems)
                {
                    comboboxColumn.Items.Add(item);
                }

                // Convert.ToInt32 turns a missing timeout key into 0.
                recognitionDrawingUploadUrl = System.Configuration.ConfigurationManager.AppSettings["RecognitionDrawingUploadUrl"];
                recognitionDrawingUploadTimeout = System.Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["RecognitionDrawingUploadTimeout"]);
                if (System.Configuration.ConfigurationManager.AppSettings["IsPdDwgMatch"].ToLower() != "true")
                {
                    isPdDwgMatch = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("发生错误：" + ex.Message);
            }
        }

        /// <summary>
        /// Hit-tests the current cursor position instead of using the event arguments, so the
        /// tooltip appears only over the FileFloor column header and is cleared everywhere else.
        /// </summary>
        private void Dgv_Files_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            Point position = dgv_Files.PointToClient(Cursor.Position);
            // HitTest runs twice, once for the type and once for the column.
            DataGridViewHitTestType hitTestType = dgv_Files.HitTest(position.X, position.Y).Type;
            int columnIndex = dgv_Files.HitTest(position.X, position.Y).ColumnIndex;
            // The && keeps Columns[columnIndex] from being read unless the hit is a column header,
            // so data cells and blank areas never index a column.
            if (hitTestType == DataGridViewHitTestType.ColumnHeader &&
               dgv_Files.Columns[columnIndex].Name == "FileFloor")
            {
                string content = "为保证更准确的审查，平面图楼层信息建议按照以下方式填写（非平面图无需填写）：\n" +
                    "1、地上地下各层—（\"地下 / 负\"）+楼层号+“层”，如一层、2层、地下三层；\n2、夹层—在地上地下各层后注明夹层，如一层夹层；";
                content += "3、屋顶层—“屋顶层”\n" +
                    "4、标准层—按包含的具体楼层填写；若对应多个楼层，以“、”“,”“;”间隔，\n" +
                    "5、单张图纸对应多个楼层—需注明全部楼层，如一层、六层,八层;12层；对于楼层连续情况，按“起始层号”+“~”+“终止层号”+“层”注明，如一~二十六层、3~7层。";
                toolTip1.SetToolTip(dgv_Files, content);
            }
            else
            {
                // The tooltip belongs to the whole grid, not to a cell, so it must be reset to
                // empty, or the floor text would keep showing over every other cell.
                toolTip1.SetToolTip(dgv_Files, string.Empty);
            }
        }

        //绑定下拉框数据字典
        private void Dgv_Files_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // A combo cell whose Value is not among its Items makes the grid raise DataError.
            // After each bind, every row that already has a major gets its FileType cell's item
            // list rebuilt from that major's list.
            try
            {
                foreach (DataGridViewRow row in dgv_Files.Rows)
                {
                    if (!row.IsNewRow && row.Cells["FileMajor"].Value != null)
                    {
                        //获取文件的系统专业
                        string strFileMajor = row.Cells["FileMajor"].Value.ToString();
                        DataGridViewComboBoxCell cb = (row.Cells["FileType"] as DataGridViewComboBoxCell);
                        // Cleared first because Items.Add appends; a second bind would otherwise
                        // list each type twice.
                        cb.Items.Clear();
                        //获取系统专业数据字典明细数据
                        if (FileTypeItems[strFileMajor] != null)
                        {
                            foreach (string item in FileTypeItems[strFileMajor])
                            {
                                cb.Items.Add(item);
                            }
                        }
                    }
                }
            }
            catch (NotImplementedException ex)
            {
                Logger.Error(ex.ToString());
            }
        }

        //开启编辑状态
        private void Dgv_Files_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Attaches the index-change handler only when editing starts in a FileMajor cell;
            // FileType edits get no handler here.
            if (dgv_Files.CurrentCell.OwningColumn.Name == "FileMajor")
            {
                if (e.Control is ComboBox)
                {
                    ((ComboBox)e.Control).SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
                }
            }
        }

        /// <summary>
        /// Refills the current row's FileType choices when a major is picked, then presets a type
        /// from keywords in FileName.
        /// </summary>
        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Checked again because the grid can show the same editing ComboBox for FileType cells
            // as well.
            if (dgv_Files.CurrentCell.OwningColumn.Name == "FileMajor")
            {
                if (sender is ComboBox)
                {
                    ComboBox cb = ((ComboBox)sender);
                    if (cb.SelectedItem != null)
                    {
                        // Reads Text, the display string of the selected item, which is also the
                        // key used in FileTypeItems.
                        string strFileSystemMajor = cb.Text;
                        //获取系统专业数据字典明细数据
                        if (FileTypeItems.ContainsKey(strFileSystemMajor))
                        {
                            if (dgv_Files.CurrentRow.Cells["FileType"] is DataGridViewComboBoxCell)
                            {
                                DataGridViewComboBoxCell comboBoxCell = (dgv_Files.CurrentRow.Cells["FileType"] as DataGridViewComboBoxCell);
                                //如果切换系统专业，则清空系统行业的值
                                comboBoxCell.Value = "";
                                comboBoxCell.Items.Clear();
                                foreach (string item in FileTypeItems[strFileSystemMajor])
                                {
                                    comboBoxCell.Items.Add(item);
                                }
                                // Requires a non-null FileName in the bound row; ToString is
                                // called without a check.
                                string fileName = dgv_Files.CurrentRow.Cells["FileName"].Value.ToString();
                                switch (strFileSystemMajor)
                                {
                                    case "建筑":
                                        // The keyword tests run in order, and the first hit wins.
                                        // For example, "楼梯平面详图" contains "平面", so it becomes "平面图"
                                        // before the "楼梯"+"详图" test is reached.
                                        if (fileName.Contains("平面")) { comboBoxCell.Value = "平面图"; }
                                        else if (fileName.Contains("门窗")) { comboBoxCell.Value = "门窗详图"; }
                                        else if (fileName.Contains("说明")) { comboBoxCell.Value = "总说明"; }
                                        else if (fileName.Contains("楼梯") && fileName.Contains("详图")) { comboBoxCell.Value = "楼梯详图"; }
                                        else comboBoxCell.Value = "其他";
                                        break;
                                    case "结构":
                                        // "平面"+"配筋" is tested before "平面" alone. For example,
                                        // "二层平面配筋图" becomes "平面配筋图", while "二层平面图" falls through
                                        // to "结构平面图".
                                        if (fileName.Contains("平面") && fileName.Contains("配筋")) { comboBoxCell.Value = "平面配筋图"; }
                                        else if (fileName.Contains("大样")) { comboBoxCell.Value = "大样图"; }
                                        else if (fileName.Contains("平面")) { comboBoxCell.Value = "结构平面图"; }
                                        else comboBoxCell.Value = "其他";
                                        break;
                                    case "给排水":
                                        if (fileName.Contains("平面")) { comboBoxCell.Value = "平面图"; }
                                        else comboBoxCell.Value = "其他";
                                        break;
                                    case "暖通":
                                        if (fileName.Contains("平面")) { comboBoxCell.Value = "平面图"; }
                                        else comboBoxCell.Value = "其他";
                                        break;
                                    case "电气":
                                        if (fileName.Contains("平面")) { comboBoxCell.Value = "平面图"; }
                                        else comboBoxCell.Value = "其他";
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        //项目名称，项目ID 专业类型，专业代码 图纸类型，图纸ID
        public System.Collections.Generic.List<string> FileMajorItems
        {
            // Returns a new list on each read; its order sets the order of items in the FileMajor
            // drop-down.
            get
            {
                return new System.Collections.Generic.List<string>
                { "建筑", "结构", "给排水", "暖通", "电气" };
            }
        }

        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> FileTypeItems
        {
            // Builds a new dictionary on every read, so callers that use it twice, such as the
            // DataBindingComplete handler, build it twice. Each type name must also appear in the
            // Name column of the matching FileTypeDataSource table for CreateDataFileToTemp to
            // find its code.
            get
            {
                System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> dicFileType = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>() { };
                System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>() { };
                list.Add("总说明");
                list.Add("平面图");
                list.Add("门窗详图");
                list.Add("楼梯详图");
                list.Add("其他");
                dicFileType.Add("建筑", list);

                list = new System.Collections.Generic.List<string>() { };
                list.Add("结构平面图");
                list.Add("平面配筋图");
                list.Add("大样图");
                list.Add("其他");
                dicFileType.Add("结构", list);

                list = new System.Collections.Generic.List<string>() { };
                list.Add("平面图");
                list.Add("其他");
                dicFileType.Add("给排水", list);

                list = new System.Collections.Generic.List<string>() { };
                list.Add("平面图");
                list.Add("其他");
                dicFileType.Add("暖通", list);

                list = new System.Collections.Generic.List<string>() { };
                list.Add("平面图");
                list.Add("其他");
                dicFileType.Add("电气", list);
                return dicFileType;
            }
        }

        public DataTable FileMajorDataSource
        {
            // Maps a major's display name (Name) to the code (ID) stored as MajorCode in
            // data.json. For example, "结构" gives "JG".
            get
            {
                DataTable table = new DataTable();
                table.Columns.Add("ID", typeof(string));
                table.Columns.Add("Name", typeof(string));
                table.Rows.Add(new object[] { "JZ", "建筑" });
                table.Rows.Add(new object[] { "JG", "结构" });
                table.Rows.Add(new object[] { "GPS", "给排水" });
                table.Rows.Add(new object[] { "NT", "暖通" });
                table.Rows.Add(new object[] { "DQ", "电气" });
                return table;
            }
        }

        public System.Collections.Generic.Dictionary<string, DataTable> FileTypeDataSource
        {
            // One ID/Name table per major, keyed by the same names as FileTypeItems. The same name
            // maps to a different code per major: "其他" gives W9 under "建筑" and P9 under "给排水", and
            // "结构" with "大样图" gives W10004.
            get
            {
                System.Collections.Generic.Dictionary<string, DataTable> dicFileType = new System.Collections.Generic.Dictionary<string, DataTable>() { };
                DataTable table = new DataTable();
                table.Columns.Add("ID", typeof(string));
                table.Columns.Add("Name", typeof(string));
                table.Rows.Add(new object[] { "W1", "总说明" });
                table.Rows.Add(new object[] { "W3", "平面图" });
                table.Rows.Add(new object[] { "W7", "门窗详图" });
                table.Rows.Add(new object[] { "W6", "楼梯详图" });
                table.Rows.Add(new object[] { "W9", "其他" });
                dicFileType.Add("建筑", table);

                table = new DataTable();
                table.Columns.Add("ID", typeof(string));
                table.Columns.Add("Name", typeof(string));

                table.Rows.Add(new object[] { "W10002", "结构平面图" });
                table.Rows.Add(new object[] { "W10003", "平面配筋图" });
                table.Rows.Add(new object[] { "W10004", "大样图" });
                table.Rows.Add(new object[] { "W10009", "其他" });
                dicFileType.Add("结构", table);

                table = new DataTable();
                table.Columns.Add("ID", typeof(string));
                table.Columns.Add("Name", typeof(string));

                table.Rows.Add(new object[] { "P5", "平面图" });
                table.Rows.Add(new object[] { "P9", "其他" });
                dicFileType.Add("给排水", table);

                table = new DataTable();
                table.Columns.Add("ID", typeof(string));
                table.Columns.Add("Name", typeof(string));
                table.Rows.Add(new object[] { "M5", "平面图" });
                table.Rows.Add(new object[] { "M8", "其他" });
                dicFileType.Add("暖通", table);

                table = new DataTable();
                table.Columns.Add("ID", typeof(string));
                table.Columns.Add("Name", typeof(string));
                table.Rows.Add(new object[] { "E5", "平面图" });
                table.Rows.Add(new object[] { "E8", "其他" });
                dicFileType.Add("电气", table);

                return dicFileType;
            }
        }
        #endregion

        /// <summary>
        /// Decides colour from the column name and the cell text. A null value leaves the style
        /// untouched.
        /// </summary>
        private void Dgv_Files_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
        {
            System.String strColumnName = dgv_Files.Columns[e.ColumnIndex].Name;
            if (e.Value != null)
            {
                // "无" in the PDF or DWG column marks that file as missing for the row, and it is
                // shown red.
                if ((strColumnName == "PdfState" || strColumnName == "DwgState") && e.Value.ToString() == "无")
                {
                    e.CellStyle.ForeColor = System.Drawing.Color.Red;
                }
                else if (strColumnName == "ConvertStatus" && e.Value.ToString() != EnumUtility.GetEnumDesc(TransStatusEnum.Success) && e.Value.ToString() != EnumUtility.GetEnumDesc(TransStatusEnum.inProgress))
                {
                    e.CellStyle.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    // Puts back the default colour, since the red ForeColor set by the branches
                    // above is set per formatting pass.
                    e.CellStyle.ForeColor = dgv_Files.DefaultCellStyle.ForeColor;
                }
            }
        }

        #region 选择文件夹
        /// <summary>
        /// Remembers the last chosen folder in the per-user application registry under "InputPath".
        /// After a choice, it reloads the grid and ticks every row.
        /// </summary>
        private void btn_inputdir_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                folderBrowserDialog.Description = "请选择输入文件目录";
                // A missing value reads as null through "as string", so the dialog then opens at
                // its default location.
                string selectPath = Application.UserAppDataRegistry.GetValue("InputPath") as string;
                if (!System.String.IsNullOrEmpty(selectPath))
                {
                    folderBrowserDialog.SelectedPath = selectPath;
                }
                // Cancel leaves the current folder, grid and registry value unchanged.
                if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                string strPath = folderBrowserDialog.SelectedPath;
                Application.UserAppDataRegistry.SetValue("InputPath", strPath);

                txt_input.Text = strPath;
                GridViewDataBind(strPath);
                // Runs after the bind, because ticking writes to the rows the bind has just
                // created.
                SelectAllFiles();
            }
            catch (Exception exc)
            {
                MessageBox.Show("出现错误：" + exc.Message);
            }

        }

        /// <summary>
        /// Rows come from FileInfoBus.GetFileInfos; each column's DataPropertyName picks the
        /// matching entity property. Setting DataSource raises DataBindingComplete, which fills
        /// each row's FileType items.
        /// </summary>
        private void GridViewDataBind(string folderPath)
        {
            BindingList<FileInfoEntity> bindFileList = new BindingList<FileInfoEntity>(FileInfoBus.GetFileInfos(folderPath));
            dgv_Files.DataSource = bindFileList;
        }

        /// <summary>
        /// Same flow as the input button but stored under "OutPutPath"; it only sets the text box,
        /// which btn_trans_Click later checks with Directory.Exists.
        /// </summary>
        private void btn_outputdir_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                folderBrowserDialog.Description = "请选择输出文件目录";
                string selectPath = Application.UserAppDataRegistry.GetValue("OutPutPath") as string;
                if (!System.String.IsNullOrEmpty(selectPath))
                {
                    folderBrowserDialog.SelectedPath = selectPath;
                }
                if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                string strPath = folderBrowserDialog.SelectedPath;
                Application.UserAppDataRegistry.SetValue("OutPutPath", strPath);

                txt_output.Text = strPath;
            }
            catch (Exception exc)
            {
                MessageBox.Show("出现错误：" + exc.Message);
            }
        }
        #endregion

        #region 转换
        /// <summary>
        /// Checks the input and output folders and the ticks, clears old statuses, locks the UI,
        /// and awaits the row-by-row conversion. The await resumes on the UI thread, so later grid
        /// writes stay on that thread.
        /// </summary>
        private async void btn_trans_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Directory.Exists(txt_input.Text))
                {
                    MessageBox.Show("请选择输入目录！", "提示", MessageBoxButtons.OK);
                    return;
                }
                if (!Directory.Exists(txt_output.Text))
                {
                    MessageBox.Show("请选择输出目录！", "提示", MessageBoxButtons.OK);
                    return;
                }

                // IsSelectFile reads EditedFormattedValue, so a tick still being edited counts
                // even though it is not yet committed to Value.
                if (dgv_Files.RowCount <= 0 || !IsSelectFile())
                {
                    MessageBox.Show("请选择待转换文件！", "提示", MessageBoxButtons.OK);
                    return;
                }

                //清空上次的转换状态
                ClearColumnStatus();

                //转换时，界面不允许操作
                UpdateUI(false);

                //PDF和DWG验证及转换
                await FileVerificationAndConversion();

                // Inside the try, so it runs only when the awaited loop completes without
                // throwing.
                UpdateUI(true);

            }
            catch (Exception exc)
            {
                MessageBox.Show("出现错误：" + exc.Message);
            }
        }



        /// <summary>
        /// Locks or unlocks the three buttons and the grid together, so folders and rows cannot
        /// change during a run.
        /// </summary>
        private void UpdateUI(bool isEnabled)
        {
            btn_inputdir.Enabled = isEnabled;
            btn_outputdir.Enabled = isEnabled;
            btn_trans.Enabled = isEnabled;
            dgv_Files.Enabled = isEnabled;
        }

        //判断dgv_Files选中
        bool IsSelectFile()
        {
            // Returns true at the first ticked row, and false for an empty grid.
            for (int i = 0; i < dgv_Files.Rows.Count; i++)
            {
                if ((bool)dgv_Files.Rows[i].Cells["isTrans"].EditedFormattedValue)
                {
                    return true;
                }
            }
            return false;
        }

        void SelectAllFiles()
        {
            // Writes true to each row's Value; IsSelectFile and the conversion loop read the tick
            // back through EditedFormattedValue.
            for (int i = 0; i < dgv_Files.Rows.Count; i++)
            {
                dgv_Files.Rows[i].Cells["isTrans"].Value = true;
            }
        }

        //清空转换状态以及错误信息
        void ClearColumnStatus()
        {
            // Only ConvertStatus is reset. Unticked rows are then left blank, because the loop
            // writes no status for them.
            for (int i = 0; i < dgv_Files.Rows.Count; i++)
            {
                dgv_Files.Rows[i].Cells["ConvertStatus"].Value = string.Empty;
            }
        }

        //PDF和DWG图文件验证和转换
        async Task FileVerificationAndConversion()
        {
            // Rows run one after another, and each upload is awaited before the next row starts. A
            // ticked row that is not complete gets exactly one Lack* status, checked in this
            // order: major, type, DWG, PDF. For example, a ticked row with a major, no type and no
            // DWG shows LackFileType only. Unticked rows are skipped.
            for (int i = 0; i < dgv_Files.Rows.Count; i++)
            {
                bool bChecked = (bool)dgv_Files.Rows[i].Cells["isTrans"].EditedFormattedValue;
                // Convert.ToBoolean reads null as false, so a row with no flag counts as missing
                // that file.
                bool bHasPdf = System.Convert.ToBoolean(dgv_Files.Rows[i].Cells["HasPdf"].Value);
                bool bHasDwg = System.Convert.ToBoolean(dgv_Files.Rows[i].Cells["HasDwg"].Value);
                bool bHasMajor = !string.IsNullOrEmpty(System.Convert.ToString(dgv_Files.Rows[i].Cells["FileMajor"].Value));
                bool bHasType = !string.IsNullOrEmpty(System.Convert.ToString(dgv_Files.Rows[i].Cells["FileType"].Value));
                if (bChecked && bHasMajor && bHasType && bHasPdf && bHasDwg)
                {
                    string strPdfPath = dgv_Files.Rows[i].Cells["PdfFilePath"].Value.ToString();
                    string strDwgPath = dgv_Files.Rows[i].Cells["DwgFilePath"].Value.ToString();

                    bool bIsPdfSigned = true;
                    bool bIsPdDwgMatch = true;
                    // With the setting on, a PDF that is not signed or does not match its DWG
                    // marks the row VersionInconsistency; the flags only come from
                    // PrineVan.PrineVan.
                    if (this.isPdDwgMatch)
                    {
                        bIsPdfSigned = PrineVan.PrineVan.IsPdfSigned(strPdfPath);
                        bIsPdDwgMatch = PrineVan.PrineVan.IsPdDwgMatch(strPdfPath, strDwgPath);
                    }
                    if (bIsPdfSigned && bIsPdDwgMatch)
                    {
                        // Stays null if CreateTempPath throws, so the finally block deletes only a
                        // folder that was created.
                        string strTempPath = null;
                        try
                        {
                            //开始转换，修改状态
                            dgv_Files.Rows[i].Cells["ConvertStatus"].Value = EnumUtility.GetEnumDesc(TransStatusEnum.inProgress);

                            //创建临时目录
                            strTempPath = CreateTempPath();
                            //转换DWG
                            DwgTransToGad(strDwgPath, strTempPath);
                            //复制Dwg和Pdf文件到Temp
                            CopyInitFilesToTemp(strPdfPath, strDwgPath, strTempPath);
                            //创建信息文件
                            string strFileName = System.IO.Path.GetFileNameWithoutExtension(strPdfPath);
                            // Must come after the DWG conversion because it hashes the .gad file
                            // in the temp folder for data.json.
                            CreateDataFileToTemp(strFileName, i, strTempPath);

                            // 如果是非平面图文件保存至输出目录
                            if (dgv_Files.Rows[i].Cells["FileType"].Value.ToString() == "其他")
                            {
                                // Named after the PDF, so a second row with the same PDF name
                                // writes to the same output path.
                                string strTargetPath = Path.Combine(txt_output.Text, strFileName + ".xad");
                                XadHelper.CompressDirectory(strTempPath, strTargetPath, 6, true, "YOUR_XAD_ARCHIVE_PASSWORD", Logger.Info);
                                dgv_Files.Rows[i].Cells["ConvertStatus"].Value = EnumUtility.GetEnumDesc(TransStatusEnum.Success);
                            }
                            else
                            {
                                //新增每张图纸后，立即上传到图纸服务器存储
                                await IntegrationRecognitionDrawingUpload(strTempPath, strFileName + ".xad", dgv_Files.Rows[i]);
                            }

                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex.ToString());
                            dgv_Files.Rows[i].Cells["ConvertStatus"].Value = EnumUtility.GetEnumDesc(TransStatusEnum.Failed);
                        }
                        finally
                        {
                            //删除临时目录
                            if (strTempPath != null)
                            {
                                // Recursive delete of the row's temp folder, run on success and on
                                // failure.
                                Directory.Delete(strTempPath, true);
                            }
                        }
                    }
                    else
                    {
                        dgv_Files.Rows[i].Cells["ConvertStatus"].Value = EnumUtility.GetEnumDesc(TransStatusEnum.VersionInconsistency);
                    }

                }
                else if (bChecked && !bHasMajor)
                {
                    dgv_Files.Rows[i].Cells["ConvertStatus"].Value = EnumUtility.GetEnumDesc(TransStatusEnum.LackFileMajor);
                }
                else if (bChecked && !bHasType)
                {
                    dgv_Files.Rows[i].Cells["ConvertStatus"].Value = EnumUtility.GetEnumDesc(TransStatusEnum.LackFileType);
                }
                else if (bChecked && !bHasDwg)
                {
                    dgv_Files.Rows[i].Cells["ConvertStatus"].Value = EnumUtility.GetEnumDesc(TransStatusEnum.LackDwg);

                }
                else if (bChecked && !bHasPdf)
                {
                    dgv_Files.Rows[i].Cells["ConvertStatus"].Value = EnumUtility.GetEnumDesc(TransStatusEnum.LackPdf);
                }
            }

        }

        //异步上传图纸数据到图纸服务器
        private async Task IntegrationRecognitionDrawingUpload(string tempPath, string filename, DataGridViewRow viewRow = null)
        {
            string xadTempPath = CreateTempPath();
            string xadTargetPath = Path.Combine(xadTempPath, filename);
            // Runs before the try, so a compression exception reaches the caller's catch, which
            // marks the row Failed.
            XadHelper.CompressDirectory(tempPath, xadTargetPath, 6, true, "YOUR_XAD_ARCHIVE_PASSWORD", Logger.Info);
            using (HttpClient client = new HttpClient())
            {
                using (var formData = new MultipartFormDataContent())
                {
                    // 添加文件内容，使用FileStream打开文件
                    var fileStream = new FileStream(xadTargetPath, FileMode.Open);
                    formData.Add(new StreamContent(fileStream), "file", System.IO.Path.GetFileName(xadTargetPath));

                    try
                    {
                        //设置请求的超时时间（配置项，毫秒）
                        client.Timeout = System.TimeSpan.FromMilliseconds(recognitionDrawingUploadTimeout);
                        string fileMD5 = Security.GetFileMD5(xadTargetPath);
                        HttpResponseMessage response = await client.PostAsync(recognitionDrawingUploadUrl + "?md5=" + fileMD5, formData);
                        // A non-2xx reply throws HttpRequestException, which gives NetworkError. A
                        // reply that is 2xx but not "SUCCESS" gives Failed.
                        response.EnsureSuccessStatusCode();
                        dynamic result = JsonConvert.DeserializeObject<dynamic>(await response.Content.ReadAsStringAsync());
                        if (result.code == "SUCCESS")
                        {
                            string xadPath = Path.Combine(this.txt_output.Text, filename);
                            // An existing output archive with the same name is replaced, because
                            // File.Move will not overwrite.
                            if (File.Exists(xadPath))
                            {
                                File.Delete(xadPath);
                            }
                            File.Move(xadTargetPath, xadPath);
                            if (viewRow != null)
                            {
                                viewRow.Cells["ConvertStatus"].Value = EnumUtility.GetEnumDesc(TransStatusEnum.Success);
                            }
                            Logger.Info("filename:" + filename + "上传转换成功");
                        }
                        else
                        {
                            if (viewRow != null)
                            {
                                viewRow.Cells["ConvertStatus"].Value = EnumUtility.GetEnumDesc(TransStatusEnum.Failed);
                            }
                            // Reads the response body a second time only to log why the upload
                            // failed.
                            Logger.Info("filename:" + filename + "上传转换失败：" + await response.Content.ReadAsStringAsync());
                        }
                    }
                    catch (HttpRequestException e)
                    {
                        if (viewRow != null)
                        {
                            viewRow.Cells["ConvertStatus"].Value = EnumUtility.GetEnumDesc(TransStatusEnum.NetworkError);
                        }
                        Logger.Error("ErrorMessage:" + e.Message);
                    }
                    catch (Exception e)
                    {
                        if (viewRow != null)
                        {
                            viewRow.Cells["ConvertStatus"].Value = EnumUtility.GetEnumDesc(TransStatusEnum.Failed);
                        }
                        Logger.Error("ErrorMessage:" + e.Message);
                    }
                    finally
                    {
                        // Removes the archive's temp folder whether the upload succeeded or not;
                        // on success the archive has already been moved out.
                        Directory.Delete(xadTempPath, true);
                    }
                }
            }
        }

        //把Dwg文件和PDF文件复制到Temp目录下
        void CopyInitFilesToTemp(string strPdfPath, string strDwgPath, string strTempPath)
        {
            // The copies keep their source file names, and File.Copy overwrites any file already
            // at the target.
            string fileNameDwg = Path.GetFileName(strDwgPath);
            string fileNamePdf = Path.GetFileName(strPdfPath);

            string targetPathDwg = Path.Combine(strTempPath, fileNameDwg);
            string targetPathPdf = Path.Combine(strTempPath, fileNamePdf);
            File.Copy(strDwgPath, targetPathDwg, true);
            File.Copy(strPdfPath, targetPathPdf, true);
        }

        //生成数据文件，存放在Temp目录下
        void CreateDataFileToTemp(string strFileName, int i, string strTempPath)
        {
            // Reads the row's major, type and floor text and writes them as data.json into the
            // temp folder that is compressed next.
            DataGridViewRow row = dgv_Files.Rows[i];
            string filePathGad = Path.Combine(strTempPath, strFileName + ".gad");
            string strFileMajor = System.Convert.ToString(row.Cells["FileMajor"].Value);
            string strFileType = System.Convert.ToString(row.Cells["FileType"].Value);
            //自定义楼层格式
            string[] FloorCodes = fileNameORC.GetCodesByFloor(System.Convert.ToString(row.Cells["FileFloor"].Value));

            //图纸信息
            FileDataEntity fileData = new FileDataEntity();
            fileData.FileName = strFileName + ".gad";
            //库中特有的字段
            //转会同时拷贝文档时，如果文档名称有修改，导入之后会无法存储到平台自动创建图纸目录，
            //所以保证uuid的唯一性，以及dwg和pdf对应图纸文件不能改
            fileData.UuId = Security.GenerateStringID();
            fileData.Md5 = Security.GetFileMD5(filePathGad);
            fileData.FloorCodes = FloorCodes;
            // Quotes are doubled so a name containing ' still forms a valid DataTable filter
            // expression.
            var majorRow = this.FileMajorDataSource.Select("Name ='" + strFileMajor.Replace("'", "''") + "'");
            if (majorRow != null && majorRow.Length > 0)
            {
                fileData.MajorCode = majorRow[0]["ID"].ToString();
                // Reached only when the major matched FileMajorDataSource, whose five names are
                // also the keys here, so the indexer finds an entry.
                DataTable tb = FileTypeDataSource[strFileMajor];
                if (tb != null && tb.Rows != null)
                {
                    var typeRow = FileTypeDataSource[strFileMajor].Select("Name ='" + strFileType.Replace("'", "''") + "'");
                    // If the type name is not in that major's table, FileTypeCode and FileTypeName
                    // stay unset while MajorCode is still written. For example, "结构" with "大样图"
                    // gives MajorCode JG and FileTypeCode W10004.
                    if (typeRow != null && typeRow.Length > 0)
                    {
                        fileData.FileTypeCode = typeRow[0]["ID"].ToString();
                        fileData.FileTypeName = strFileType;
                    }
                }
            }
 
            string strJson = JsonConvert.SerializeObject(fileData);
            string fileDataPath = Path.Combine(strTempPath, "data.json");
            if (System.IO.File.Exists(fileDataPath))
            {
                File.Delete(fileDataPath);
            }
            File.WriteAllText(fileDataPath, strJson);
        }

        //创建临时目录
        string CreateTempPath()
        {
            // Uses the parent of the user temp folder. For example, ...\AppData\Local\Temp\ gives
            // ...\AppData\Local\ExportXadTemp\ plus a 32-hex-digit GUID with no hyphens.
            DirectoryInfo currentDi = new DirectoryInfo(Path.GetTempPath());
            string tempDir = Path.Combine(currentDi.Parent.FullName, string.Format("ExportXadTemp\\{0:N}", System.Guid.NewGuid()));
            if (!Directory.Exists(tempDir))
            {
                // CreateDirectory also creates ExportXadTemp on first use.
                Directory.CreateDirectory(tempDir);
            }
            return tempDir;
        }



        /// <summary>
        /// Runs GDWGToGAD.exe from the GDWGToGAD subfolder beside this assembly, writing &lt;DWG
        /// base name&gt;.gad into the temp folder. It waits on the calling thread until the tool
        /// exits.
        /// </summary>
        void DwgTransToGad(string strDwgPath, string strTemp)
        {
            string toolPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"GDWGToGAD\GDWGToGAD.exe");

            // Quoted so a path containing spaces stays a single argument.
            string dwgPath = "\"" + strDwgPath + "\"";
            string gadName = Path.GetFileNameWithoutExtension(strDwgPath);
            string gadPath = "\"" + Path.Combine(strTemp, gadName + ".gad") + "\"";
            string strArgument = $"--i {dwgPath} --o {gadPath} --r";

            ProcessStartInfo processStartInfo = new ProcessStartInfo(toolPath, strArgument)
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using (Process processDTG = new Process
            {
                StartInfo = processStartInfo
            })
            {
                processDTG.Start();
                processDTG.WaitForExit();
                // A non-zero exit code is turned into an exception, which
                // FileVerificationAndConversion catches to mark the row Failed.
                if (processDTG.ExitCode != 0)
                {
                    throw new Exception("GDWGToGAD转换失败，退出码：" + processDTG.ExitCode);
                }
            }
        }
        #endregion




    }
}
