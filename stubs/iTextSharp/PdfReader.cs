// 替代件：代替 iTextSharp 的 PdfReader（本机的 NuGet 不提供 iTextSharp），只有 PrineVan 调用的成员。
// PDF 的解析交给 PdfPig。
using System;
using System.Collections.Generic;
using System.IO;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

namespace iTextSharp.text.pdf
{
    /// <summary>
    /// 读取PDF文件的文档信息和签名域
    /// </summary>
    public class PdfReader : IDisposable
    {
        private readonly PdfDocument document;

        public PdfReader(string filename)
        {
            byte[] bytes = File.ReadAllBytes(filename);
            document = PdfDocument.Open(bytes);
            DocumentInformation information = document.Information;
            // Only these six entries are copied here, so keys such as CreationDate and ModDate are
            // missing, unlike iTextSharp, which fills Info from every entry of the document
            // information dictionary.
            Info = new Dictionary<string, string>();
            AddInfo("Title", information.Title);
            AddInfo("Subject", information.Subject);
            AddInfo("Keywords", information.Keywords);
            AddInfo("Author", information.Author);
            AddInfo("Creator", information.Creator);
            AddInfo("Producer", information.Producer);
            AcroFields = new AcroFields(document, bytes);
        }

        /// <summary>
        /// 文档信息，如Title、Subject、Keywords、Author
        /// </summary>
        public Dictionary<string, string> Info { get; private set; }

        /// <summary>
        /// 表单域
        /// </summary>
        public AcroFields AcroFields { get; private set; }

        public void Close()
        {
            document.Dispose();
        }

        public void Dispose()
        {
            Close();
        }

        private void AddInfo(string key, string value)
        {
            if (value != null)
            {
                Info[key] = value;
            }
        }
    }
}
