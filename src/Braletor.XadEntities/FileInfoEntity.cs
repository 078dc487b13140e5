namespace Braletor.XadEntities
{
    /// <summary>
    /// 文件信息实体
    /// </summary>
    public class FileInfoEntity
    {
        /// <summary>
        /// 序号
        /// </summary>
        public string OrderIndex { get; set; }
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// Pdf文件路径
        /// </summary>
        public string PdfFilePath { get; set; }
        /// <summary>
        /// 是否拥有pdf文件
        /// </summary>
        public bool HasPdf
        {
            get
            {
                // Checked against the disk on every read, so the result can change between calls.
                // A null or empty path gives false rather than throwing.
                return System.IO.File.Exists(PdfFilePath);
            }
        }
        /// <summary>
        /// 是否拥有pdf文件的文字显示
        /// </summary>
        public string PdfState
        {
            get
            {
                // Derived from HasPdf, so each read repeats the disk check.
                return HasPdf ? "有" : "无";
            }
        }
        /// <summary>
        /// Dwg文件路径
        /// </summary>
        public string DwgFilePath { get; set; }
        /// <summary>
        /// 是否拥有dwg文件
        /// </summary>
        public bool HasDwg
        {
            get
            {
                // Same as HasPdf: a live disk check that is false for a null or empty path.
                return System.IO.File.Exists(DwgFilePath);
            }
        }
        /// <summary>
        /// 是否拥有dwg文件的文字显示
        /// </summary>
        public string DwgState
        {
            get
            {
                return HasDwg ? "有" : "无";
            }
        }
        /// <summary>
        /// 文件专业
        /// </summary>
        public string FileMajor { get; set; }
        /// <summary>
        /// 文件类型
        /// </summary>
        public string FileType { get; set; }
        /// <summary>
        /// 文件楼层
        /// </summary>
        public string FileFloor { get; set; }
        /// <summary>
        /// 转换状态
        /// </summary>
        public string ConvertStatus { get; set; }
    }
}
