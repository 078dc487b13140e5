/*
 * Builds test drawings: a DWG with random text, so each has its own MD5, and a minimal
 * hand-written PDF whose Info Keywords read DWG:<md5> and which, when signed, holds a signature
 * field with a detached PKCS#7 signature from a self-signed RSA certificate made once per run.
 * WritePdf lays out numbered objects, an xref table with 10-digit offsets and a trailer; Sign then
 * fills ByteRange and Contents in place without changing the length, so those offsets stay right.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace Braletor.XadForms.Tests
{
    /// <summary>
    /// 测试自己生成的图纸文件：DWG，以及Keywords写有DWG的MD5、用自签名证书做分离式PKCS#7签名的PDF
    /// </summary>
    internal static class TestFiles
    {
        /// <summary>
        /// Three 10-digit fields, the same width as the numbers Sign writes, so filling in the
        /// range moves no byte offset in the xref.
        /// </summary>
        private const string RangePlaceholder = "0000000000 0000000000 0000000000";
        /// <summary>
        /// Declared before Certificate because static initializers run in textual order and
        /// NewCertificate reads Key.
        /// </summary>
        private static readonly AsymmetricCipherKeyPair Key = NewKey();
        private static readonly X509Certificate Certificate = NewCertificate();

        public static string NewFolder()
        {
            // A GUID in the name gives each call a folder of its own.
            string folder = Path.Combine(Path.GetTempPath(), "xad-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Md5(byte[] bytes)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                // Uppercase hex without hyphens.
                return BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// 写入name.dwg，以及签名的name.pdf（Keywords为DWG:MD5，pdfMd5为空时取这个DWG的MD5）
        /// </summary>
        public static void Drawing(string folder, string name, bool withPdf = true, string pdfMd5 = null)
        {
            string dwg = Path.Combine(folder, name + ".dwg");
            // The GUID makes the contents, and so the MD5, differ on each call even for the same
            // name.
            File.WriteAllText(dwg, "DWG " + name + " " + Guid.NewGuid());
            if (withPdf)
            {
                WritePdf(Path.Combine(folder, name + ".pdf"), "DWG:" + (pdfMd5 ?? Md5(File.ReadAllBytes(dwg))), true);
            }
        }

        public static void WritePdf(string path, string keywords, bool signed)
        {
            // Object numbers are list position plus one: 1 catalog, 2 pages, 3 page, 4 info, and
            // when signed 5 the signature widget and 6 the signature value; the references in
            // these strings depend on that order.
            List<string> objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R" + (signed ? " /AcroForm << /Fields [5 0 R] /SigFlags 3 >>" : "") + " >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200]" + (signed ? " /Annots [5 0 R]" : "") + " >>",
                "<< /Title (Drawing) /Keywords (" + keywords + ") >>"
            };
            if (signed)
            {
                objects.Add("<< /Type /Annot /Subtype /Widget /FT /Sig /T (Signature1) /Rect [0 0 0 0] /P 3 0 R /V 6 0 R >>");
                // Contents holds 8192 hex zeros, room for a signature of up to 4096 bytes; the
                // range starts at offset 0.
                objects.Add("<< /Type /Sig /Filter /Adobe.PPKLite /SubFilter /adbe.pkcs7.detached /ByteRange [0 " + RangePlaceholder + "] /Contents <" + new string('0', 8192) + "> >>");
            }
            StringBuilder pdf = new StringBuilder("%PDF-1.7\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                // String length equals byte offset because all text is ASCII.
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            // Entry 0 heads the free list; every entry line, this one and the offset lines below,
            // is exactly 20 bytes.
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            offsets.ForEach(offset => pdf.Append(offset.ToString("D10")).Append(" 00000 n \n"));
            // /Info 4 0 R points readers at the object holding the Keywords.
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R /Info 4 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            string text = signed ? Sign(pdf.ToString()) : pdf.ToString();
            File.WriteAllBytes(path, Encoding.ASCII.GetBytes(text));
        }

        /// <summary>
        /// 填写/ByteRange，对其覆盖的字节做分离式签名并写入/Contents
        /// </summary>
        private static string Sign(string pdf)
        {
            // IndexOf finds the '/', and "/Contents " is 10 characters, so start is the offset of
            // '<'; end is the offset just past the matching '>'.
            int start = pdf.IndexOf("/Contents <") + 10;
            int end = pdf.IndexOf('>', start) + 1;
            // The range reads 0, start, end, length minus end: the bytes before '<' and after '>'.
            // Since the placeholder has the same width, the length is unchanged.
            pdf = pdf.Replace(RangePlaceholder, start.ToString("D10") + " " + end.ToString("D10") + " " + (pdf.Length - end).ToString("D10"));
            byte[] bytes = Encoding.ASCII.GetBytes(pdf);
            CmsSignedDataGenerator generator = new CmsSignedDataGenerator();
            generator.AddSigner(Key.Private, Certificate, CmsSignedGenerator.DigestSha256);
            generator.AddCertificate(Certificate);
            // The signed content is exactly the two ByteRange parts, skipping the hex string and
            // its brackets.
            byte[] content = bytes.Take(start).Concat(bytes.Skip(end)).ToArray();
            // false keeps the content out of the CMS structure, making the signature detached; the
            // added certificate lets a verifier find the signer. The hex is uppercase, two
            // characters per DER byte.
            string hex = BitConverter.ToString(generator.Generate(new CmsProcessableByteArray(content), false).GetEncoded()).Replace("-", string.Empty);
            // Overwrites the first hex.Length zeros after '<' and keeps the rest as zero padding,
            // so the length and the ByteRange stay valid.
            return pdf.Substring(0, start + 1) + hex + pdf.Substring(start + 1 + hex.Length);
        }

        private static AsymmetricCipherKeyPair NewKey()
        {
            RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
            // A fresh 2048-bit RSA key for each run.
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            return generator.GenerateKeyPair();
        }

        private static X509Certificate NewCertificate()
        {
            X509V3CertificateGenerator generator = new X509V3CertificateGenerator();
            X509Name name = new X509Name("CN=ExportXad Test");
            generator.SetSerialNumber(BigInteger.One);
            // Issuer equals subject and the certificate is signed with Key.Private, so it is
            // self-signed.
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            // Valid from a day before the run to a year after it.
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
            generator.SetPublicKey(Key.Public);
            return generator.Generate(new Asn1SignatureFactory("SHA256WithRSA", Key.Private));
        }
    }
}
