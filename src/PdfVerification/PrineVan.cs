/*
 * Checks PDF files with iTextSharp in two separate ways. IsPdfSigned reports whether any signature
 * field in a PDF has PKCS#7 data that verifies. IsPdDwgMatch decides whether a DWG file belongs to
 * a PDF: it reads the PDF's Keywords metadata, takes the value of its "DWG" line, hashes the DWG
 * file with MD5 and compares the two hex strings.
 */
using System;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace PrineVan
{
	public class PrineVan
	{
		// Verify PDF signature
		public static bool IsPdfSigned(string strPdfFile)
		{
			bool bResult = false;
			try
			{
				using (iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(strPdfFile))
				{
					iTextSharp.text.pdf.AcroFields af = reader.AcroFields;
					// The result is true if any one signature verifies, but an exception anywhere,
					// even after a signature has verified, makes it false.
					foreach (string pdfFormFieldName in af.GetSignatureNames())
					{
						iTextSharp.text.pdf.security.PdfPKCS7 pkcs7 = af.VerifySignature(pdfFormFieldName);
						X509Certificate x509Cert = pkcs7.SigningCertificate;
						int iResult = (pdfFormFieldName + x509Cert.SubjectDN + x509Cert.IssuerDN + x509Cert.SerialNumber + " ").Length;
						if (pkcs7.Verify() && iResult > 0)
						{
							bResult = true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				bResult = false;
			}
			return bResult;
		}

		private static bool VerifyIntegrity(byte[] signedContent, byte[] documentHash)
		{
			return Org.BouncyCastle.Utilities.Arrays.AreEqual(signedContent, documentHash);
		}

		public static bool IsPdDwgMatch(string strPdfFile, string strDwgFile)
		{
			string title = "";
			string subject = "";
			string keywords = "";
			string author = "";

			// A missing file gives false before either file is opened.
			if (!System.IO.File.Exists(strPdfFile) || !System.IO.File.Exists(strDwgFile))
			{
				return false;
			}

			GetMetaData(strPdfFile, ref title, ref subject, ref keywords, ref author);

			// Keywords are expected to hold lines such as "DWG:9E10..."; no such line gives an
			// empty value, and so false.
			string strMD5InPDF = GetValueFromKey(keywords, "DWG");
			if (strMD5InPDF.Length <= 0)
			{
				return false;
			}

			string actMD5 = CalculateMD5(strDwgFile);

			// Case is ignored, so a lowercase digest stored in the PDF still matches the uppercase
			// hex from CalculateMD5.
			return (string.Compare(strMD5InPDF, actMD5, true) == 0);
		}

		private static string CalculateMD5(string file)
		{
			using (var md5 = System.Security.Cryptography.MD5.Create())
			{
				using (var stream = System.IO.File.OpenRead(file))
				{
					// BitConverter gives "0A-1B-...", and removing the dashes leaves 32 uppercase
					// hex characters.
					return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
				}
			}
		}

		static string GetValueFromKey(string strKw, string strKey)
		{
			string strValue = "";
			if (string.IsNullOrEmpty(strKw)	|| string.IsNullOrEmpty(strKey))
			{
				return strValue;
			}

			// Lines are split on every colon, so "dwg:AB:CD" matches the key regardless of case
			// but yields only "AB". A space after the colon is kept in the value, and only the
			// first matching line counts.
			string[] strLines = strKw.Replace("\r", "").Split('\n');

			foreach (var sz in strLines)
			{
				string[] data = sz.Split(':');
				if (
					(data.Length >= 2)
					&& (string.Compare(data[0], strKey, true) == 0)
				)
				{
					strValue = data[1];
					break;
				}
			}

			return strValue;
		}

		/// <summary>
		/// A ref value is overwritten only when its key is present, so for an absent key the
		/// caller's initial value stays.
		/// </summary>
		private static void GetMetaData(string strPDF, ref string strTitle, ref string strSubject, ref string strKeywords, ref string strAuthor)
		{
			iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(strPDF);

			if (reader.Info.ContainsKey("Title")) strTitle = reader.Info["Title"];
			if (reader.Info.ContainsKey("Subject")) strSubject = reader.Info["Subject"];
			if (reader.Info.ContainsKey("Keywords")) strKeywords = reader.Info["Keywords"];
			if (reader.Info.ContainsKey("Author")) strAuthor = reader.Info["Author"];

			reader.Close();
		}
	}
}
