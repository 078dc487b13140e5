/*
 * End-to-end conversion tests that drive the real form through FormDriver over generated drawings
 * in fresh temp folders. They check the packed .xad archive and its data.json, that a cleared
 * floor still converts, that a plan drawing is uploaded to the local UploadServer with the stored
 * archive matching the output, how a closed port and a refused upload are reported, and that row
 * rules stop conversion before anything is written.
 */
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Braletor.RecognitionServer;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Braletor.XadForms.Tests
{
    public class ConvertTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own empty input and
        /// output folders.
        /// </summary>
        private readonly string input = TestFiles.NewFolder();
        private readonly string output = TestFiles.NewFolder();

        /// <summary>
        /// Reads one entry fully into memory; the first test relies on this throwing ZipException
        /// while no password is set.
        /// </summary>
        private static byte[] Read(ZipFile zip, string name)
        {
            using (MemoryStream bytes = new MemoryStream())
            {
                zip.GetInputStream(zip.GetEntry(name)).CopyTo(bytes);
                return bytes.ToArray();
            }
        }

        private static string[] TempFolders()
        {
            // Searches the parent of the temp directory; comparing this list before and after a
            // conversion shows whether an ExportXadTemp folder was left behind.
            return Directory.GetDirectories(new DirectoryInfo(Path.GetTempPath()).Parent.FullName, "ExportXadTemp*");
        }

        [Fact]
        public void OtherDrawingIsPackedIntoOutputFolder()
        {
            TestFiles.Drawing(input, "建施-三层节点图");
            string[] tempFolders = TempFolders();
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseFolders(input, output);
                Assert.Equal(new[] { "转换成功" }, driver.Convert());
            }
            // The conversion must leave no new ExportXadTemp folder behind.
            Assert.Equal(tempFolders, TempFolders());

            using (ZipFile zip = new ZipFile(Path.Combine(output, "建施-三层节点图.xad")))
            {
                // Entries are encrypted, so reading before the password is set fails.
                Assert.Throws<ZipException>(() => Read(zip, "data.json"));
                zip.Password = "YOUR_XAD_ARCHIVE_PASSWORD";
                // Names are sorted so the check ignores archive order; the archive must hold
                // exactly these four entries.
                Assert.Equal(new[] { "data.json", "建施-三层节点图.dwg", "建施-三层节点图.gad", "建施-三层节点图.pdf" }, zip.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n));
                // The converter stub copies DWG bytes into the GAD, so the packed GAD must equal
                // the source DWG byte for byte.
                Assert.Equal(File.ReadAllBytes(Path.Combine(input, "建施-三层节点图.dwg")), Read(zip, "建施-三层节点图.gad"));
                JObject data = JObject.Parse(System.Text.Encoding.UTF8.GetString(Read(zip, "data.json")));
                Assert.Equal("建施-三层节点图.gad", (string)data["filename"]);
                // TestFiles.Md5 gives uppercase hex, so the true argument compares ignoring case.
                Assert.Equal(TestFiles.Md5(Read(zip, "建施-三层节点图.gad")), (string)data["md5"], true);
                Assert.Equal("JZ", (string)data["majorCode"]);
                Assert.Equal("W9", (string)data["fileTypeCode"]);
                Assert.Equal("其他", (string)data["fileTypeName"]);
                // The 三层 in the file name is expected as the single floor code "3".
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
                // Clearing the floor cell must not block conversion.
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
                // Started after choosing folders and closed in finally, so a failing assertion
                // still frees the port for later tests.
                HttpListener server = UploadServer.Start(ConfigurationManager.AppSettings["RecognitionDrawingUploadUrl"], stored);
                try
                {
                    Assert.Equal(new[] { "转换成功" }, driver.Convert());
                }
                finally
                {
                    server.Close();
                }
                // The archive the server stored and the one written to output must be
                // byte-identical.
                Assert.Equal(File.ReadAllBytes(Path.Combine(stored, "电施-二层平面图.xad")), File.ReadAllBytes(Path.Combine(output, "电施-二层平面图.xad")));

                // With the server closed the port refuses connections, and the row must report a
                // network problem.
                Assert.Equal(new[] { "请确认网络连接" }, driver.Convert());

                string log = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ExportXad.log");
                // The log is deleted so the later Contains check sees only this conversion's
                // lines.
                File.Delete(log);
                HttpListener refusing = new HttpListener();
                refusing.Prefixes.Add("http://127.0.0.1:" + new System.Uri(ConfigurationManager.AppSettings["RecognitionDrawingUploadUrl"]).Port + "/");
                refusing.Start();
                // Answers a single request with a code other than SUCCESS; the request body is
                // read to its end first so the client finishes sending before the reply.
                Task.Run(() =>
                {
                    HttpListenerContext context = refusing.GetContext();
                    context.Request.InputStream.CopyTo(Stream.Null);
                    byte[] answer = Encoding.UTF8.GetBytes("{\"code\":\"REFUSED\"}");
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                });
                try
                {
                    Assert.Equal(new[] { "转换失败" }, driver.Convert());
                }
                finally
                {
                    refusing.Close();
                }
                // The raw JSON reply must appear in the log after the failure prefix.
                Assert.Contains("上传转换失败：{\"code\":\"REFUSED\"}", File.ReadAllText(log));
            }
        }

        [Fact]
        public void RowRulesSetStatus()
        {
            // A-一层 has no major prefix, 建施-一层平面图 gets no PDF, and 建施-二层平面图's PDF names the MD5 of
            // the single byte 1 instead of its DWG's; the statuses are asserted in grid row order.
            TestFiles.Drawing(input, "A-一层");
            TestFiles.Drawing(input, "建施-一层平面图", false);
            TestFiles.Drawing(input, "建施-二层平面图", true, TestFiles.Md5(new byte[] { 1 }));
            using (FormDriver driver = new FormDriver())
            {
                driver.ChooseFolders(input, output);
                Assert.Equal(new[] { "请选择图纸专业", "pdf文件不存在", "pdf、dwg版本不一致" }, driver.Convert());
            }
            // Rows that fail their rule write no archive.
            Assert.Empty(Directory.GetFiles(output));
        }
    }
}
