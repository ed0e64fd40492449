/*
 * Drives the SimpleExample MainWnd that converts through DwgExpress. Each test picks a format
 * radio button and a version, clicks Save, and types the output path into the Save As dialog. It
 * then checks the titles and texts of every window that opened, along with the files written into
 * a fresh temporary folder. Abort is exercised both on its own and from inside a running save.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using SimpleExample;
using Tests;
using Xunit;

namespace SimpleExample.Tests
{
    public class MainWndTests : IDisposable
    {
        readonly MainWnd window = new MainWnd();
        /// <summary>
        /// Each test instance gets its own folder, so files from other tests are never found there.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dwgexpress-" + Guid.NewGuid())).FullName;
        readonly string drawing = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "three-layouts.dxf");

        public MainWndTests()
        {
            window.Show();
            // Every test starts with a readable drawing; tests that need another input replace it.
            Get<TextBox>("m_txtInputFileName").Text = drawing;
        }

        public void Dispose()
        {
            window.Dispose();
        }

        T Get<T>(string field) => Dialogs.Get<T>(window, field);

        /// <summary>
        /// The version is chosen by exact item text. The first answer fills the Save As dialog, and
        /// the given answers take the windows that follow in order.
        /// </summary>
        string[] Save(string radio, string version, string output, params Action<Form>[] answers)
        {
            Get<RadioButton>(radio).Checked = true;
            Get<ComboBox>("m_cbVersion").SelectedIndex = Get<ComboBox>("m_cbVersion").FindStringExact(version);
            var all = new Action<Form>[answers.Length + 1];
            all[0] = Dialogs.Choose(Path.Combine(dir, output));
            answers.CopyTo(all, 1);
            return Dialogs.Click(Get<Button>("m_btnSave"), all).ToArray();
        }

        string Read(string file) => Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(Path.Combine(dir, file)));

        /// <summary>
        /// A good save opens the save dialog, then one untitled box.
        /// </summary>
        static readonly string[] Completed = { "Save As: ", ": Conversion completed successfully" };

        [Fact]
        public void BrowseFillsTheInputBox()
        {
            Get<TextBox>("m_txtInputFileName").Text = "";
            Assert.Equal(new[] { "Open: " }, Dialogs.Click(Get<Button>("m_btnBrowse"), Dialogs.Choose(drawing)));
            Assert.Equal(drawing, Get<TextBox>("m_txtInputFileName").Text);
        }

        [Fact]
        public void SavesAsDxfDxbAndDwgOfTheChosenVersion()
        {
            Assert.Equal(Completed, Save("m_rbDXF", "R.2000", "plan", Dialogs.Close));
            // The name was given without an extension, so the window must append .dxf. The text
            // must be exactly this header with the chosen version.
            Assert.Equal("0\nSECTION\n2\nHEADER\n9\n$ACADVER\n1\nAC1015\n0\nENDSEC\n0\nEOF\n", Read("plan.dxf"));

            Assert.Equal(Completed, Save("m_rbDXB", "R.14", "binary.dxf", Dialogs.Close));
            // The binary format keeps the .dxf name it was given. The test checks the binary
            // sentinel and the version variable with its value among the bytes.
            Assert.StartsWith("AutoCAD Binary DXF\r\n\x1a\0", Read("binary.dxf"));
            Assert.Contains("$ACADVER\0\x01\0AC1014\0", Read("binary.dxf"));

            Assert.Equal(Completed, Save("m_rbDWG", "R.2013", "plan", Dialogs.Close));
            // The DWG file is expected to hold just the version string.
            Assert.Equal("AC1027", Read("plan.dwg"));
        }

        [Fact]
        public void ALibraryErrorShowsBothBoxesAndTheNextSaveWorks()
        {
            Get<TextBox>("m_txtInputFileName").Text = Path.Combine(dir, "missing.dwg");
            // Two boxes open: the error callback's text, then Check's exception naming the call
            // and the error.
            var failed = new[] { "Save As: ", ": Cannot open file", ": OpenFile failed: eErrCantOpenFile" };
            Assert.Equal(failed, Save("m_rbDWG", "R.2013", "failed.dwg", Dialogs.Close, Dialogs.Close));
            // The repeated save must give the same two boxes, not doubled ones, so nothing may
            // pile up between runs.
            Assert.Equal(failed, Save("m_rbDWG", "R.2013", "failed.dwg", Dialogs.Close, Dialogs.Close));
            Assert.False(File.Exists(Path.Combine(dir, "failed.dwg")));

            Get<TextBox>("m_txtInputFileName").Text = drawing;
            // After the failures, a valid input must save again.
            Assert.Equal(Completed, Save("m_rbDWG", "R.2013", "next.dwg", Dialogs.Close));
        }

        [Fact]
        public void AbortAsksAndYesStopsARunThatPollsIt()
        {
            Button abort = Get<Button>("butAbort");
            // IsCancelClicked is private and reached by reflection; the asserts expect 1 after a
            // confirmed Abort and 0 otherwise.
            Func<int> isCancelClicked = () => (int)typeof(MainWnd).GetMethod("IsCancelClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
            // Answering No leaves the flag at 0; Yes sets it to 1.
            Assert.Equal(new[] { "Abort message: Do you want to cancel conversion?" }, Dialogs.Click(abort, Dialogs.Answer(DialogResult.No)));
            Assert.Equal(0, isCancelClicked());
            Dialogs.Click(abort, Dialogs.Answer(DialogResult.Yes));
            Assert.Equal(1, isCancelClicked());

            // Abort pressed during the conversion, after Save's reset: the window is disabled while
            // the save dialog is up, so its click handler is run here.
            Action<Form> abortThenSave = form =>
            {
                // This shows the abort box from inside the save dialog's answer. The box is
                // answered Yes before Choose presses Save, so the flag is set when the run polls
                // it.
                typeof(MainWnd).GetMethod("butAbort_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { abort, EventArgs.Empty });
                Dialogs.Choose(Path.Combine(dir, "stopped.dwg"))(form);
            };
            Get<RadioButton>("m_rbDWG").Checked = true;
            // The polled abort stops the tool with eErrUserBreak. The callback's box comes first,
            // then Check's exception box.
            Assert.Equal(new[] { "Save As: ", "Abort message: Do you want to cancel conversion?", ": User break", ": RunOutputTool failed: eErrUserBreak" },
                Dialogs.Click(Get<Button>("m_btnSave"), abortThenSave, Dialogs.Answer(DialogResult.Yes), Dialogs.Close, Dialogs.Close));
            // A stopped run must leave no output file.
            Assert.False(File.Exists(Path.Combine(dir, "stopped.dwg")));
        }
    }
}
