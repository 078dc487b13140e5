using System.ComponentModel;

namespace Braletor.XadEntities
{
    /// <summary>
    /// 文件转换状态枚举
    /// </summary>
    public enum TransStatusEnum
    {
        /// <summary>
        /// 转换中
        /// </summary>
        [Description("转换中")]
        inProgress,
        /// <summary>
        /// 转换成功
        /// </summary>
        [Description("转换成功")]
        Success,
        /// <summary>
        /// 转换失败
        /// </summary>
        [Description("转换失败")]
        Failed,
        /// <summary>
        /// 网络异常
        /// </summary>
        [Description("请确认网络连接")]
        NetworkError,
        /// <summary>
        /// pdf、dwg的Step数目不一致
        /// </summary>
        [Description("pdf、dwg版本不一致")]
        VersionInconsistency,
        /// <summary>
        /// 缺少pdf
        /// </summary>
        [Description("pdf文件不存在")]
        LackPdf,
        /// <summary>
        /// 缺少dwg
        /// </summary>
        [Description("dwg文件不存在")]
        LackDwg,
        /// <summary>
        /// 缺少专业
        /// </summary>
        [Description("请选择图纸专业")]
        LackFileMajor,
        /// <summary>
        /// 缺少文件类型
        /// </summary>
        [Description("请选择图纸文件类型")]
        LackFileType,
    }
}
