// 替代件：代替 iTextSharp 的 PdfPKCS7（本机的 NuGet 不提供 iTextSharp），只有 PrineVan 调用的成员。
// 分离式 PKCS#7 签名的校验交给 BouncyCastle 的 CMS。
using System.Linq;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;

namespace iTextSharp.text.pdf.security
{
    /// <summary>
    /// PDF签名域中的分离式PKCS#7签名
    /// </summary>
    public class PdfPKCS7
    {
        private readonly SignerInformation signer;

        public PdfPKCS7(byte[] contents, byte[] signedBytes)
        {
            //Contents 以0补齐，只读取其中的第一个ASN.1对象
            Asn1Object signature = new Asn1InputStream(contents).ReadObject();
            CmsSignedData signedData = new CmsSignedData(new CmsProcessableByteArray(signedBytes), ContentInfo.GetInstance(signature));
            signer = signedData.GetSignerInfos().GetSigners().First();
            SigningCertificate = signedData.GetCertificates().EnumerateMatches(signer.SignerID).First();
        }

        /// <summary>
        /// 签名证书
        /// </summary>
        public X509Certificate SigningCertificate { get; private set; }

        /// <summary>
        /// 签名摘要与所签字节相符，且签名可由签名证书验证
        /// </summary>
        public bool Verify()
        {
            return signer.Verify(SigningCertificate);
        }
    }
}
