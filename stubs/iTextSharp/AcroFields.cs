// 替代件：代替 iTextSharp 的 AcroFields（本机的 NuGet 不提供 iTextSharp），只有 PrineVan 调用的成员。
// 签名域及其 /V 签名字典由 PdfPig 读取。
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text.pdf.security;
using UglyToad.PdfPig;
using UglyToad.PdfPig.AcroForms;
using UglyToad.PdfPig.AcroForms.Fields;
using UglyToad.PdfPig.Tokens;

namespace iTextSharp.text.pdf
{
    /// <summary>
    /// PDF表单域中已签名的签名域
    /// </summary>
    public class AcroFields
    {
        private readonly Dictionary<string, DictionaryToken> signatures = new Dictionary<string, DictionaryToken>();
        private readonly byte[] fileBytes;

        internal AcroFields(PdfDocument document, byte[] fileBytes)
        {
            this.fileBytes = fileBytes;
            if (!document.TryGetForm(out AcroForm form))
            {
                return;
            }
            foreach (AcroFieldBase field in form.Fields)
            {
                if (field.FieldType == AcroFieldType.Signature && field.Dictionary.TryGet(NameToken.V, out IToken value))
                {
                    if (value is IndirectReferenceToken reference)
                    {
                        value = document.Structure.GetObject(reference.Data).Data;
                    }
                    if (value is DictionaryToken signature)
                    {
                        signatures[field.Information.PartialName] = signature;
                    }
                }
            }
        }

        /// <summary>
        /// 已签名的签名域名称
        /// </summary>
        public List<string> GetSignatureNames()
        {
            return signatures.Keys.ToList();
        }

        /// <summary>
        /// 取出签名域的签名（/Contents）和它所签的字节（/ByteRange）
        /// </summary>
        public PdfPKCS7 VerifySignature(string name)
        {
            // An unknown name throws KeyNotFoundException in this stub, unlike iTextSharp, which
            // returns null when the field has no signature dictionary.
            DictionaryToken signature = signatures[name];
            ArrayToken byteRange = (ArrayToken)signature.Data["ByteRange"];
            HexToken contents = (HexToken)signature.Data["Contents"];
            using (MemoryStream signedBytes = new MemoryStream())
            {
                for (int i = 0; i + 1 < byteRange.Length; i += 2)
                {
                    signedBytes.Write(fileBytes, ((NumericToken)byteRange[i]).Int, ((NumericToken)byteRange[i + 1]).Int);
                }
                return new PdfPKCS7(contents.Bytes.ToArray(), signedBytes.ToArray());
            }
        }
    }
}
