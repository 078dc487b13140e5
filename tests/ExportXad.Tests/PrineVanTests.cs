/*
 * Tests PrineVan's two checks on generated drawings: IsPdfSigned accepts a PDF whose detached
 * signature covers its bytes and rejects an edited, unsigned or missing PDF; IsPdDwgMatch accepts
 * a PDF whose Keywords carry its DWG's MD5 and rejects an altered or missing DWG.
 */
using System.IO;
using System.Text;
using Xunit;

namespace Braletor.XadForms.Tests
{
    public class PrineVanTests
    {
        private readonly string folder = TestFiles.NewFolder();

        private string Pdf(string name)
        {
            return Path.Combine(folder, name + ".pdf");
        }

        private string Dwg(string name)
        {
            return Path.Combine(folder, name + ".dwg");
        }

        [Fact]
        public void SignedPdfOfItsDwgPasses()
        {
            TestFiles.Drawing(folder, "A");
            Assert.True(PrineVan.PrineVan.IsPdfSigned(Pdf("A")));
            Assert.True(PrineVan.PrineVan.IsPdDwgMatch(Pdf("A"), Dwg("A")));
        }

        [Fact]
        public void ChangedUnsignedOrMissingPdfIsNotSigned()
        {
            TestFiles.Drawing(folder, "A");
            string text = Encoding.ASCII.GetString(File.ReadAllBytes(Pdf("A")));
            // Changing one letter inside the signed byte range keeps the file length and every
            // offset, so only the signature check can notice it.
            File.WriteAllBytes(Pdf("B"), Encoding.ASCII.GetBytes(text.Replace("(Drawing)", "(Drawinh)")));
            // An unsigned PDF with otherwise valid structure.
            TestFiles.WritePdf(Pdf("C"), "DWG:0", false);

            Assert.False(PrineVan.PrineVan.IsPdfSigned(Pdf("B")));
            Assert.False(PrineVan.PrineVan.IsPdfSigned(Pdf("C")));
            Assert.False(PrineVan.PrineVan.IsPdfSigned(Pdf("missing")));
        }

        [Fact]
        public void ChangedOrMissingDwgDoesNotMatch()
        {
            TestFiles.Drawing(folder, "A");
            Assert.True(PrineVan.PrineVan.IsPdfSigned(Pdf("A")));
            // Appending changes the DWG's MD5 while the PDF and its signature stay valid, so only
            // the pairing check must fail.
            File.AppendAllText(Dwg("A"), "changed");

            Assert.False(PrineVan.PrineVan.IsPdDwgMatch(Pdf("A"), Dwg("A")));
            Assert.False(PrineVan.PrineVan.IsPdDwgMatch(Pdf("A"), Dwg("missing")));
        }
    }
}
