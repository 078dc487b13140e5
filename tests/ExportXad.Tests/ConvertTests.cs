using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using Braletor.RecognitionServer;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Braletor.XadForms.Tests
{
    public class ConvertTests
    {
        private readonly string input = TestFiles.NewFolder();
        private readonly string output = TestFiles.NewFolder();

        private static byte[] Read(ZipFile zip, string name)
        {
            using (MemoryStream bytes = new MemoryStream())
            {
                zip.GetInputStream(zip.GetEntry(name)).CopyTo(bytes);
                return bytes.ToArray();
            }
        }

        [Fact]
        public void OtherDrawingIsPackedIntoOutputFolder()
        {
            TestFiles.Drawing(input, "建施-三层节点图");
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseFolders(input, output);
                Assert.Equal(new[] { "转换成功" }, driver.Convert());
            }

            using (ZipFile zip = new ZipFile(Path.Combine(output, "建施-三层节点图.xad")))
            {
                Assert.Throws<ZipException>(() => Read(zip, "data.json"));
                zip.Password = "YOUR_XAD_ARCHIVE_PASSWORD";
                Assert.Equal(new[] { "data.json", "建施-三层节点图.dwg", "建施-三层节点图.gad", "建施-三层节点图.pdf" }, zip.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n));
                Assert.Equal(File.ReadAllBytes(Path.Combine(input, "建施-三层节点图.dwg")), Read(zip, "建施-三层节点图.gad"));
                JObject data = JObject.Parse(System.Text.Encoding.UTF8.GetString(Read(zip, "data.json")));
                Assert.Equal("建施-三层节点图.gad", (string)data["filename"]);
                Assert.Equal(TestFiles.Md5(Read(zip, "建施-三层节点图.gad")), (string)data["md5"], true);
                Assert.Equal("JZ", (string)data["majorCode"]);
                Assert.Equal("W9", (string)data["fileTypeCode"]);
                Assert.Equal("其他", (string)data["fileTypeName"]);
                Assert.Equal(new[] { "3" }, data["floorCodes"].ToObject<string[]>());
            }
        }

        [Fact]
        public void ClearedFloorIsPacked()
        {
            TestFiles.Drawing(input, "建施-三层节点图");
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseFolders(input, output);
                driver.Grid.Rows[0].Cells["FileFloor"].Value = null;
                Assert.Equal(new[] { "转换成功" }, driver.Convert());
            }
        }

        [Fact]
        public void PlanDrawingIsUploadedThenWrittenOut()
        {
            string stored = TestFiles.NewFolder();
            TestFiles.Drawing(input, "电施-二层平面图");
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseFolders(input, output);
                HttpListener server = UploadServer.Start(ConfigurationManager.AppSettings["RecognitionDrawingUploadUrl"], stored);
                try
                {
                    Assert.Equal(new[] { "转换成功" }, driver.Convert());
                }
                finally
                {
                    server.Close();
                }
                Assert.Equal(File.ReadAllBytes(Path.Combine(stored, "电施-二层平面图.xad")), File.ReadAllBytes(Path.Combine(output, "电施-二层平面图.xad")));

                Assert.Equal(new[] { "请确认网络连接" }, driver.Convert());
            }
        }

        [Fact]
        public void RowRulesSetStatus()
        {
            TestFiles.Drawing(input, "A-一层");
            TestFiles.Drawing(input, "建施-一层平面图", false);
            TestFiles.Drawing(input, "建施-二层平面图", true, TestFiles.Md5(new byte[] { 1 }));
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseFolders(input, output);
                Assert.Equal(new[] { "请选择图纸专业", "pdf文件不存在", "pdf、dwg版本不一致" }, driver.Convert());
            }
            Assert.Empty(Directory.GetFiles(output));
        }
    }
}
