/*
 * Scans one folder, without subfolders, for .dwg and .pdf drawings and merges files that share a
 * base name into one FileInfoEntity that holds both paths. GetFileInfos, the only public method,
 * then sorts the merged entries by name and gives each a running order number. It sets discipline
 * and drawing type from keywords in the name and asks FileNameORC for the floor text. No state is
 * kept between calls.
 */
using Braletor.XadEntities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Braletor.XadConvert
{
    public class FileInfoBus
    {

        public static List<FileInfoEntity> GetFileInfos(string strFolderPath)
        {
            List<FileInfoEntity> result = new List<FileInfoEntity>();
            // A blank path or a folder that does not exist gives an empty list rather than an
            // exception.
            if (string.IsNullOrWhiteSpace(strFolderPath) || !System.IO.Directory.Exists(strFolderPath))
            {
                return result;
            }

            // Keyed by file name without extension, so Plan.dwg and Plan.pdf fill the two path
            // properties of one entity. The default comparer is case-sensitive, so names that
            // differ only in case stay separate entries.
            Dictionary<string, FileInfoEntity> dic = new Dictionary<string, FileInfoEntity>();
            System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(strFolderPath);
            foreach (System.IO.FileInfo file in folder.GetFiles("*.dwg").Concat(folder.GetFiles("*.pdf")))
            {
                string name = System.IO.Path.GetFileNameWithoutExtension(file.FullName);
                FileInfoEntity fileInfoEntity = null;
                if (dic.ContainsKey(name))
                {
                    fileInfoEntity = dic[name];
                }
                else
                {
                    fileInfoEntity = new FileInfoEntity();
                    fileInfoEntity.FileName = name;
                    dic.Add(name, fileInfoEntity);
                }
                // Any extension other than .dwg, compared case-insensitively, is stored as the PDF
                // path.
                string extension = System.IO.Path.GetExtension(file.FullName);
                if (".dwg".Equals(extension, StringComparison.OrdinalIgnoreCase))
                {
                    fileInfoEntity.DwgFilePath = file.FullName;
                }
                else
                {
                    fileInfoEntity.PdfFilePath = file.FullName;
                }
            }


            // Sorting by name before numbering makes OrderIndex follow name order. The index is
            // stored as text starting at "1", so the third name in order gets "3".
            var list = dic.Values.OrderBy(t => t.FileName).ToList();
            int index = 1;
            var fileNameORC = new FileNameORC();
            foreach (var item in list)
            {
                item.OrderIndex = index.ToString();
                index++;
                // The discipline keywords are tested in a fixed order and the first hit wins, so a
                // name containing both 建施 and 结施 counts as 建筑. A name with none of the five
                // keywords leaves FileMajor and FileType unset on the new entity.
                if (item.FileName.Contains("建施"))
                {
                    item.FileMajor = "建筑";
                    if (item.FileName.Contains("平面"))
                    {
                        item.FileType = "平面图";
                    }
                    else if (item.FileName.Contains("门窗"))
                    {
                        item.FileType = "门窗详图";
                    }
                    else if (item.FileName.Contains("说明"))
                    {
                        item.FileType = "总说明";
                    }
                    else if (item.FileName.Contains("楼梯") && item.FileName.Contains("详图"))
                    {
                        item.FileType = "楼梯详图";
                    }
                    else
                    {
                        item.FileType = "其他";
                    }
                }
                else if (item.FileName.Contains("结施"))
                {
                    item.FileMajor = "结构";
                    // The test for 平面 together with 配筋 has to come before 平面 alone, otherwise
                    // every reinforcement plan would land in the plain 结构平面图 branch.
                    if (item.FileName.Contains("平面") && item.FileName.Contains("配筋"))
                    {
                        item.FileType = "平面配筋图";
                    }
                    else if (item.FileName.Contains("大样"))
                    {
                        item.FileType = "大样图";
                    }
                    else if (item.FileName.Contains("平面"))
                    {
                        item.FileType = "结构平面图";
                    }
                    else
                    {
                        item.FileType = "其他";
                    }
                }
                else if (item.FileName.Contains("水施"))
                {
                    item.FileMajor = "给排水";
                    if (item.FileName.Contains("平面"))
                    {
                        item.FileType = "平面图";
                    }
                    else
                    {
                        item.FileType = "其他";
                    }
                }
                else if (item.FileName.Contains("暖施"))
                {
                    item.FileMajor = "暖通";
                    if (item.FileName.Contains("平面"))
                    {
                        item.FileType = "平面图";
                    }
                    else
                    {
                        item.FileType = "其他";
                    }
                }
                else if (item.FileName.Contains("电施"))
                {
                    item.FileMajor = "电气";
                    if (item.FileName.Contains("平面"))
                    {
                        item.FileType = "平面图";
                    }
                    else
                    {
                        item.FileType = "其他";
                    }
                }

                // Floor text is filled for every entry, classified or not. It is an empty string
                // when no floor phrase is found or parsing fails.
                item.FileFloor = fileNameORC.GetFloorByFileName(item.FileName);
                result.Add(item);
            }
            return result;
        }

        private string GetFloor(string fileName)
        {
            return "";
        }

    }
}
