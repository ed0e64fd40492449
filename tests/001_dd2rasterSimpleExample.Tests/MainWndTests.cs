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
    // The output paths carry slashes, which MainWnd turns into backslashes: run under MONO_IOMAP=all.
    public class MainWndTests : IDisposable
    {
        readonly MainWnd window = new MainWnd();
        // A dot in the folder's name is no extension.
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dd2raster-" + Guid.NewGuid() + ".d")).FullName;
        readonly string threeLayouts = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "three-layouts.dxf");

        public MainWndTests()
        {
            window.Show();
        }

        public void Dispose()
        {
            window.Dispose();
        }

        T Get<T>(string field) => Dialogs.Get<T>(window, field);

        string Convert(string source, string destination, int format, params Action<Form>[] answers)
        {
            Get<TextBox>("txtInput").Text = source;
            Get<TextBox>("txtOutput").Text = destination;
            Get<ComboBox>("cbOutputType").SelectedIndex = format;
            return Dialogs.Click(Get<Button>("btnGO"), answers.Length > 0 ? answers : new[] { Dialogs.Close }).Single();
        }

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
            var formats = new[] { (0, ".bmp", "BM"), (1, ".jpg", "\xFF\xD8"), (2, ".png", "\x89PNG"), (3, ".emf", "\x89PNG"), (6, ".dwg", "0\nSECTION") };
            foreach (var (format, extension, head) in formats)
            {
                string summary = Convert(threeLayouts, Path.Combine(dir, "plan.dxf"), format);
                Assert.Equal("Conversion sumary...: Loading...\r\nVectorization...\r\nRasterization...\r\n", summary);
                Assert.Equal(Path.Combine(dir, "plan" + extension).Replace('/', '\\'), Get<TextBox>("txtOutput").Text);
                Assert.StartsWith(head, Head(Path.Combine(dir, "plan" + extension), head.Length));
            }
        }

        [Fact]
        public void ConvertsToPdfAndTiffOnePageALayout()
        {
            string oneLayout = Path.Combine(dir, "one.dxf");
            File.WriteAllText(oneLayout, "0\nSECTION\n2\nENTITIES\n0\nENDSEC\n0\nEOF\n");

            Assert.Contains("Rasterization...\r\nVectorization...", Convert(threeLayouts, Path.Combine(dir, "three"), 4));
            Convert(oneLayout, Path.Combine(dir, "one"), 4);
            Convert(threeLayouts, Path.Combine(dir, "three"), 5);
            Convert(oneLayout, Path.Combine(dir, "one"), 5);

            Func<string, int> pdfPages = file => File.ReadAllText(file).Split(new[] { "/Type /Page " }, StringSplitOptions.None).Length - 1;
            Assert.Equal(3, pdfPages(Path.Combine(dir, "three.pdf")));
            Assert.Equal(1, pdfPages(Path.Combine(dir, "one.pdf")));
            using (Tiff three = Tiff.Open(Path.Combine(dir, "three.tif"), "r"), one = Tiff.Open(Path.Combine(dir, "one.tif"), "r"))
            {
                Assert.Equal(3, three.NumberOfDirectories());
                Assert.Equal(Compression.CCITTFAX4, (Compression)three.GetField(TiffTag.COMPRESSION)[0].ToInt());
                Assert.Equal(1, one.NumberOfDirectories());
            }
        }

        [Fact]
        public void ReportsMissingNamesAndAnInputThatCannotBeOpened()
        {
            Assert.Equal("Error occured...: Input file name is not specified.", Convert("", Path.Combine(dir, "plan"), 0));
            Assert.Equal("Error occured...: Output file name is not specified.", Convert(threeLayouts, "", 0));
            Assert.Contains("Loading...\r\n\tCan not open intput file\r\n", Convert(Path.Combine(dir, "missing.dxf"), Path.Combine(dir, "plan"), 0));
            Assert.False(File.Exists(Path.Combine(dir, "plan.bmp")));
        }
    }
}
