// 替代件：代替图纸识别服务器的上传接口（外部服务器，这里无法取得）。
// 在127.0.0.1上监听上传地址的端口，读取multipart的file字段，计算其MD5并与查询参数md5比较（不区分大小写），
// 一致时把文件存入给定目录并回答 {"code":"SUCCESS"}，否则回答 MD5_MISMATCH 或 NO_FILE。multipart的解析交给 System.Net.Http.Formatting。
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Braletor.RecognitionServer
{
    /// <summary>
    /// 图纸识别服务上传接口的本机替代服务
    /// </summary>
    public static class UploadServer
    {
        /// <summary>
        /// 用法：RecognitionServer.exe 上传地址 保存目录
        /// </summary>
        static void Main(string[] args)
        {
            string folder = args.Length > 1 ? args[1] : "uploads";
            Start(args[0], folder);
            Console.WriteLine("图纸识别替代服务已启动：" + args[0] + "，保存目录：" + Path.GetFullPath(folder));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 在127.0.0.1上监听上传地址的端口，上传的文件保存到folder
        /// </summary>
        public static HttpListener Start(string url, string folder)
        {
            Directory.CreateDirectory(folder);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + new Uri(url).Port + "/");
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        break;
                    }
                    byte[] answer = Encoding.UTF8.GetBytes("{\"code\":\"" + Receive(context.Request, folder) + "\"}");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }

        private static string Receive(HttpListenerRequest request, string folder)
        {
            if (request.ContentType == null)
            {
                return "NO_FILE";
            }
            StreamContent body = new StreamContent(request.InputStream);
            body.Headers.ContentType = MediaTypeHeaderValue.Parse(request.ContentType);
            if (!body.IsMimeMultipartContent())
            {
                return "NO_FILE";
            }
            MultipartMemoryStreamProvider parts = body.ReadAsMultipartAsync().Result;
            HttpContent file = parts.Contents.FirstOrDefault(c => c.Headers.ContentDisposition?.Name?.Trim('"') == "file");
            if (file == null)
            {
                return "NO_FILE";
            }
            byte[] bytes = file.ReadAsByteArrayAsync().Result;
            string md5;
            using (MD5 hash = MD5.Create())
            {
                md5 = BitConverter.ToString(hash.ComputeHash(bytes)).Replace("-", string.Empty);
            }
            if (!string.Equals(md5, request.QueryString["md5"], StringComparison.OrdinalIgnoreCase))
            {
                return "MD5_MISMATCH";
            }
            ContentDispositionHeaderValue disposition = file.Headers.ContentDisposition;
            string fileName = Path.GetFileName(disposition.FileNameStar ?? disposition.FileName.Trim('"'));
            File.WriteAllBytes(Path.Combine(folder, fileName), bytes);
            return "SUCCESS";
        }
    }
}
