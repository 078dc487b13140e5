/*
 * Checks that FileInfoBus.GetFileInfos numbers a folder's drawings from 1 in the asserted order,
 * marks PDF presence with 有/无, derives major, type and floor from the name, and returns nothing
 * for a missing folder.
 */
using System.IO;
using System.Linq;
using Braletor.XadConvert;
using Xunit;

namespace Braletor.XadForms.Tests
{
    public class FileInfoBusTests
    {
        [Fact]
        public void PairsNumbersAndGuessesFromNames()
        {
            string folder = TestFiles.NewFolder();
            TestFiles.Drawing(folder, "建施-门窗表");
            TestFiles.Drawing(folder, "结施-一层平面配筋图", false);
            TestFiles.Drawing(folder, "建筑总图-屋顶层");

            // 建筑总图 matches no major, leaving major and type null while the floor is still read;
            // 门窗表 names no floor, giving "".
            var rows = FileInfoBus.GetFileInfos(folder).Select(r => new[] { r.OrderIndex, r.FileName, r.PdfState, r.DwgState, r.FileMajor, r.FileType, r.FileFloor });

            Assert.Equal(new[]
            {
                new[] { "1", "建施-门窗表", "有", "有", "建筑", "门窗详图", "" },
                new[] { "2", "建筑总图-屋顶层", "有", "有", null, null, "屋顶层" },
                new[] { "3", "结施-一层平面配筋图", "无", "有", "结构", "平面配筋图", "一层" }
            }, rows);
            Assert.Empty(FileInfoBus.GetFileInfos(Path.Combine(folder, "missing")));
        }
    }
}
