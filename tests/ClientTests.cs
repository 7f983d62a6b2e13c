/*
 * Drives the client window's own handlers through reflection and checks what they leave in its
 * controls, its settings and on disk. Get and Call reach private fields and handlers, and
 * CloseDialogs stands in for a user who dismisses every dialog. The main run opens a generated
 * image, applies each implementation with a compression, and writes the result file. It then
 * cancels a save, makes a compression fail, and checks that the window recovers. Other runs cover
 * a missing or unreadable image and saving the settings when the window closes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CALVITRO.FIC.Client;
using Xunit;
using AppSettings = CALVITRO.FIC.Client.Properties.Settings;

namespace FIC.Tests
{
    /// <summary>
    /// The client's jobs, through its own window code; the tests' folder is laid out as the program's
    /// and needs a display (Xvfb).
    /// </summary>
    public class ClientTests
    {
        private static T Get<T>(FrmClient form, string field)
        {
            // Reads a private instance field of the form by its name, cast to the type the caller
            // expects.
            return (T)typeof(FrmClient).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static void Call(FrmClient form, string method, params object[] arguments)
        {
            try
            {
                // Runs a private handler as if the form had raised it.
                typeof(FrmClient).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, arguments);
            }
            catch (TargetInvocationException ex)
            {
                // Passes on the handler's own exception instead of the reflection wrapper, so
                // Assert.Throws and ThrowsAny see its real type.
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Runs the action while a timer closes every dialog that it opens, as a user cancelling it.
        /// </summary>
        private static void CloseDialogs(FrmClient form, Action action)
        {
            // A Windows Forms timer ticks on the UI thread, so it keeps firing inside the message
            // loop of a modal dialog; every 300 ms it closes any form other than the main one, and
            // the blocked call then returns.
            using (Timer timer = new Timer { Interval = 300 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Taken as a snapshot, because closing a form changes Application.OpenForms
                    // while it is being walked.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().ToArray())
                        if (dialog != form)
                            dialog.Close();
                };
                timer.Start();
                action();
            }
        }

        private static string SaveImage(Image image, ImageFormat format, string extension)
        {
            // A GUID in the name keeps each run's file apart from every other in the shared temp
            // folder.
            string file = Path.Combine(Path.GetTempPath(), "fic-test-" + Guid.NewGuid() + extension);
            image.Save(file, format);
            return file;
        }

        [Fact]
        public void ImporterFindsThePlugInsOfTheProgramFolder()
        {
            string programFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin");
            StringList report = new StringList();
            // 5 implementations and 3 compressions give the 8 "recognized and loaded" report lines
            // checked below.
            Assert.Equal(5, Importer.LoadImplementationsFromPath(Path.Combine(programFolder, "Implementations"), true, ref report, false).Count);
            Assert.Equal(3, Importer.LoadCompressionsFromPath(Path.Combine(programFolder, "Compressions"), true, ref report, false).Count);
            Assert.Equal(8, report.FindAll(line => line.EndsWith("recognized and loaded")).Count);
        }

        [Fact]
        public void WindowStartsOpensAnImageAndProceedsWithEveryPlugIn()
        {
            string source = SaveImage(PluginTests.Gradient(20, 12), ImageFormat.Png, ".png");
            string result = Path.ChangeExtension(source, ".fic");
            // The form opens the image named here when it starts, so picSource already holds the
            // 20×12 picture.
            AppSettings.Default.ImageFileName = source;
            AppSettings.Default.ResultImageFile = result;
            using (FrmClient form = new FrmClient())
            {
                form.Show();
                ToolStripComboBox implementations = Get<ToolStripComboBox>(form, "tscImplementation");
                ToolStripComboBox compressions = Get<ToolStripComboBox>(form, "tscCompression");
                Assert.Equal(5, implementations.Items.Count);
                Assert.Equal(3, compressions.Items.Count);
                Assert.Same(AppSettings.Default, Get<PropertyGrid>(form, "prgApplication").SelectedObject);
                Assert.Equal(new Size(20, 12), Get<PictureBox>(form, "picSource").Image.Size);

                for (int i = 0; i < implementations.Items.Count; i++)
                {
                    implementations.SelectedIndex = i;
                    object settings = Get<PropertyGrid>(form, "prgImplementation").SelectedObject;
                    Assert.Equal(Get<ImplementationInfoList>(form, "Implementations")[i].Type.Namespace, settings.GetType().Namespace);
                    // Compressions are cycled by i % 3, so the five implementations use
                    // compressions 0, 1, 2, 0, 1.
                    compressions.SelectedIndex = i % compressions.Items.Count;
                    // The old result file and target image are removed first, so each later
                    // assertion proves this apply made them.
                    File.Delete(result);
                    Get<PictureBox>(form, "picTarget").Image = null;
                    Call(form, "btnApply_Click", null, EventArgs.Empty);

                    Assert.Equal(new Size(20, 12), Get<PictureBox>(form, "picTarget").Image.Size);
                    Assert.Equal(new Size(20, 12), Get<PictureBox>(form, "picDiff").Image.Size);
                    Assert.Contains("quality statistics", Get<TextBox>(form, "txtStats").Text);
                    Assert.True(new FileInfo(result).Length > 0);
                }
                Assert.Contains("Compression ratio", Get<TextBox>(form, "txtConsole").Text);

                // Save result cancelled: no file, though the dialog offered the image's own name.
                string offered = Path.GetFileNameWithoutExtension(source) + ".bmp";
                // The timer cancels the save dialog, so no .bmp with the image's name may appear.
                CloseDialogs(form, () => Call(form, "btnSaveResult_Click", null, EventArgs.Empty));
                Assert.False(File.Exists(offered));

                // A compression that fails is reported, and the window is usable again.
                Get<CompressionInfoList>(form, "Compressions")[0] = new CompressionInfo(typeof(FailingCompression), typeof(FailingCompression).Assembly.Location);
                compressions.SelectedIndex = 0;
                // Wrapped so that any dialog opened while the failure is handled is closed and the
                // call returns.
                CloseDialogs(form, () => Call(form, "btnApply_Click", null, EventArgs.Empty));
                Assert.True(Get<ToolStrip>(form, "toolStrip").Enabled);
                Assert.False(Application.UseWaitCursor);
                Assert.Contains("no room left", Get<TextBox>(form, "txtConsole").Text);
            }
            // Cleared so that later runs do not start with this temporary result path.
            AppSettings.Default.ResultImageFile = "";
        }

        [Fact]
        public void OpeningAFileThatIsNoImageFailsAndAMissingLastImageIsReported()
        {
            string text = Path.Combine(Path.GetTempPath(), "fic-test-" + Guid.NewGuid() + ".png");
            File.WriteAllText(text, "not an image");
            // The form starts with an image path that does not exist, reports "not found" and
            // blanks the setting.
            AppSettings.Default.ImageFileName = text + ".missing";
            using (FrmClient form = new FrmClient())
            {
                form.Show();
                Assert.Contains("not found", Get<TextBox>(form, "txtConsole").Text);
                Assert.Equal("", AppSettings.Default.ImageFileName);
                // A .png file holding plain text must make LoadImageFile throw.
                Assert.ThrowsAny<Exception>(() => Call(form, "LoadImageFile", text));
            }
        }

        [Fact]
        public void SettingsAreSavedWhenTheWindowCloses()
        {
            using (FrmClient form = new FrmClient())
            {
                form.Show();
                AppSettings.Default.GenerateDifferencialImage = false;
                form.Close();
            }
            // A fresh Settings instance loads the stored values, so false here shows that closing
            // the form saved them.
            Assert.False(new AppSettings().GenerateDifferencialImage);
            // Restored and saved, so later runs start with the difference image turned on.
            AppSettings.Default.GenerateDifferencialImage = true;
            AppSettings.Default.Save();
            Assert.True(new AppSettings().GenerateDifferencialImage);
        }
    }

    /// <summary>
    /// Only Compress is exercised; it fails at once, and Decompress does nothing.
    /// </summary>
    public class FailingCompression : CALVITRO.FIC.Lib.Basic.Compression.Compression
    {
        public override string Author => "";
        public override string Name => "Failing";
        public override string Description => "";
        public override void Compress(byte[] sourceData, long sourceDataLength, Stream targetStream) => throw new IOException("no room left");
        public override void Decompress(Stream sourceStream, ref byte[] targetData, ref long targetDataLength) { }
    }
}
