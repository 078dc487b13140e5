/*
 * Holds one file's metadata for JSON exchange, with Json.NET attributes mapping each property to a
 * fixed key such as "filename", "uuid" or "majorCode", so renaming a property leaves the JSON
 * unchanged.
 */
using Newtonsoft.Json;

namespace Braletor.XadEntities
{
    /// <summary>
    /// FloorCodes is an array, so one file can list several floors. When Json.NET reads JSON that
    /// lacks a key, the matching property stays null.
    /// </summary>
    public class FileDataEntity
    {
        /// <summary>
        /// 文件名
        /// </summary>
        [JsonProperty(PropertyName = "filename")]
        public string FileName { get; set; }
        /// <summary>
        /// 全局唯一编码
        /// </summary>
        [JsonProperty(PropertyName = "uuid")]
        public string UuId { get; set; }
        /// <summary>
        /// 文件Md5值
        /// </summary>
        [JsonProperty(PropertyName = "md5")]
        public string Md5 { get; set; }
        /// <summary>
        /// 专业
        /// </summary>
        [JsonProperty(PropertyName = "majorCode")]
        public string MajorCode { get; set; }
        /// <summary>
        /// 楼层
        /// </summary>
        [JsonProperty(PropertyName = "floorCodes")]
        public string[] FloorCodes { get; set; }
        /// <summary>
        /// 文件类型
        /// </summary>
        [JsonProperty(PropertyName = "fileTypeCode")]
        public string FileTypeCode { get; set; }
        /// <summary>
        /// 文件类型
        /// </summary>
        [JsonProperty(PropertyName = "fileTypeName")]
        public string FileTypeName { get; set; }
    }
}
