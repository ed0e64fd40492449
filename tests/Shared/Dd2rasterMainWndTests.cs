/*
 * Drives the dd2raster example's MainWnd as a user would, reaching its private controls by
 * reflection. Each test fills the input, output and format fields and clicks GO through
 * Dialogs.Click. It then checks the one summary box that opens and the files that the dd2raster
 * stub writes into a fresh temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BitMiracle.LibTiff.Classic;
using dd2raster_SimpleExample;
using Tests;
using Xunit;

namespace dd2rasterSimpleExample.Tests
{
    // Parts 001 and 002 each build these tests against their own MainWnd. The output paths carry
    // slashes, which MainWnd turns into backslashes: run under MONO_IOMAP=all.
    public class MainWndTests : IDisposable
    {
        readonly MainWnd window = new MainWnd();
        // A dot in the folder's name is no extension.
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dd2raster-" + Guid.NewGuid() + ".d")).FullName;
        /// <summary>
        /// The test expects three pages from this drawing in multi-page formats, so it holds three
        /// LAYOUT objects as the stub counts them.
        /// </summary>
        readonly string threeLayouts = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "three-layouts.dxf");

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own shown window and
        /// its own folder.
        /// </summary>
        public MainWndTests()
        {
            window.Show();
        }

        public void Dispose()
        {
            window.Dispose();
        }

        T Get<T>(string field) => Dialogs.Get<T>(window, field);

        /// <summary>
        /// Gives the index of the first format whose item text starts with the name, or -1 when the
        /// list has none; -1 lets a test skip a format that this MainWnd does not offer.
        /// </summary>
        int Format(string name) => Get<ComboBox>("cbOutputType").Items.Cast<object>().ToList().FindIndex(item => item.ToString().StartsWith(name));

        /// <summary>
        /// Answers with one OK by default; Single asserts that exactly one window opened and gives
        /// its title and text.
        /// </summary>
        string Convert(string source, string destination, string format, params Action<Form>[] answers)
        {
            Get<TextBox>("txtInput").Text = source;
            Get<TextBox>("txtOutput").Text = destination;
            Get<ComboBox>("cbOutputType").SelectedIndex = Format(format);
            return Dialogs.Click(Get<Button>("btnGO"), answers.Length > 0 ? answers : new[] { Dialogs.Close }).Single();
        }

        /// <summary>
        /// Latin-1 maps each byte to one char, so a signature such as 0xFF 0xD8 compares equal to
        /// "\xFF\xD8".
        /// </summary>
        static string Head(string file, int length) => Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(file).Take(length).ToArray());

        [Fact]
        public void SourceBrowseFillsTheSourceBox()
        {
            Assert.Equal(new[] { "Open: " }, Dialogs.Click(Get<Button>("btnSrcBrowse"), Dialogs.Choose(threeLayouts)));
            Assert.Equal(threeLayouts, Get<TextBox>("txtInput").Text);
        }

        [Fact]
        public void DestinationBrowseFillsTheDestinationBox()
        {
            string destination = Path.Combine(dir, "plan.png");
            Assert.Equal(new[] { "Save As: " }, Dialogs.Click(Get<Button>("btnDstBrowse"), Dialogs.Choose(destination)));
            Assert.Equal(destination, Get<TextBox>("txtOutput").Text);
        }

        [Fact]
        public void ConvertsToOneFileInEachSingleCallFormat()
        {
            // Each entry is a format name, the extension the window gives the output, and the
            // file's first bytes. EMF expects a PNG signature because the stub saves EMF as PNG,
            // and DWG expects the stub's fixed text.
            var formats = new[] { ("BMP", ".bmp", "BM"), ("JPEG", ".jpg", "\xFF\xD8"), ("PNG", ".png", "\x89PNG"), ("EMF", ".emf", "\x89PNG"), ("DWG", ".dwg", "0\nSECTION") };
            foreach (var (format, extension, head) in formats.Where(f => Format(f.Item1) >= 0))
            {
                // The output is named plan.dxf on purpose: the window must swap in the format's
                // extension and turn slashes into backslashes, as the next asserts check.
                string summary = Convert(threeLayouts, Path.Combine(dir, "plan.dxf"), format);
                // One Load and one Render in the stub give exactly these three phase lines.
                Assert.Equal("Conversion sumary...: Loading...\r\nVectorization...\r\nRasterization...\r\n", summary);
                Assert.Equal(Path.Combine(dir, "plan" + extension).Replace('/', '\\'), Get<TextBox>("txtOutput").Text);
                Assert.StartsWith(head, Head(Path.Combine(dir, "plan" + extension), head.Length));
            }
        }

        [Fact]
        public void ConvertsToPdfAndTiffOnePageALayout()
        {
            string oneLayout = Path.Combine(dir, "one.dxf");
            // This file has no LAYOUT object, yet the stub still counts it as one layout.
            File.WriteAllText(oneLayout, "0\nSECTION\n2\nENTITIES\n0\nENDSEC\n0\nEOF\n");

            // Vectorization after Rasterization shows that a second layout was converted.
            Assert.Contains("Rasterization...\r\nVectorization...", Convert(threeLayouts, Path.Combine(dir, "three"), "PDF"));
            Convert(oneLayout, Path.Combine(dir, "one"), "PDF");
            Convert(threeLayouts, Path.Combine(dir, "three"), "TIFF");
            Convert(oneLayout, Path.Combine(dir, "one"), "TIFF");

            // The trailing space keeps the stub's /Type /Pages object out of the count.
            Func<string, int> pdfPages = file => File.ReadAllText(file).Split(new[] { "/Type /Page " }, StringSplitOptions.None).Length - 1;
            Assert.Equal(3, pdfPages(Path.Combine(dir, "three.pdf")));
            Assert.Equal(1, pdfPages(Path.Combine(dir, "one.pdf")));
            using (Tiff three = Tiff.Open(Path.Combine(dir, "three.tif"), "r"), one = Tiff.Open(Path.Combine(dir, "one.tif"), "r"))
            {
                Assert.Equal(3, three.NumberOfDirectories());
                // The window must ask for CCITT group 4 compression for TIFF.
                Assert.Equal(Compression.CCITTFAX4, (Compression)three.GetField(TiffTag.COMPRESSION)[0].ToInt());
                Assert.Equal(1, one.NumberOfDirectories());
            }
        }

        [Fact]
        public void ReportsMissingNamesAndAnInputThatCannotBeOpened()
        {
            // The window catches missing names before any load, so no phase lines appear.
            Assert.Equal("Error occured...: Input file name is not specified.", Convert("", Path.Combine(dir, "plan"), "BMP"));
            Assert.Equal("Error occured...: Output file name is not specified.", Convert(threeLayouts, "", "BMP"));
            // The stub reports the open error after the Loading phase and writes nothing, as the
            // next line checks.
            Assert.Contains("Loading...\r\n\tCan not open intput file\r\n", Convert(Path.Combine(dir, "missing.dxf"), Path.Combine(dir, "plan"), "BMP"));
            Assert.False(File.Exists(Path.Combine(dir, "plan.bmp")));
        }
    }
}
