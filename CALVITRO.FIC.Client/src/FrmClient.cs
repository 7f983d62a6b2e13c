/*
 * Runs the fuzzy image compression test client. It loads plug-in implementations and compressions
 * from folders beside the executable, lets the user pick one of each, and edits their settings in
 * property grids. btnApply_Click drives the pipeline: the implementation turns the source image
 * into a component byte array, the compression writes those bytes to a memory stream whose length
 * gives the ratio, and the implementation rebuilds the target image from the same components.
 * Progress and results are appended to the Info console on the UI thread, with DoEvents keeping
 * the window painted. Application settings keep the last image path and options between runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

using System.Windows.Forms;
using CALVITRO.FIC.Lib;
using CALVITRO.FIC.Lib.Basic.Classes;
using CALVITRO.FIC.Lib.Basic.Compression;

namespace CALVITRO.FIC.Client {
    /// <summary>
    /// Client application.
    /// </summary>
    public partial class FrmClient : Form {
        /// <summary>
        /// Opened image name without extension.
        /// </summary>
        string openedImageName = "";

        /// <summary>
        /// All loaded implementations.
        /// </summary>
        private ImplementationInfoList Implementations = new ImplementationInfoList();

        /// <summary>
        /// All loaded compressions.
        /// </summary>
        private CompressionInfoList Compressions = new CompressionInfoList();

        /// <summary>
        /// Constructor.
        /// </summary>
        public FrmClient() {
            // InitializeComponent also attaches the toolbar, tab and form events to the handlers
            // below, so none of them fire before this call.
            InitializeComponent();
        }

        /// <summary>
        /// Loads image from file selected in dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpenImageFile_Click(object sender, EventArgs e) {
            // The name is cleared first so that a cancelled dialog leaves it empty and the empty
            // check below ends the method; the dialog result itself is not read.
            ofdImage.FileName = null;

            ofdImage.ShowDialog();
            string fileName = ofdImage.FileName;
            if (string.IsNullOrEmpty(fileName))
                return;
            try {
                // Any exception from loading is shown to the user and the stored path is left as
                // it was.
                LoadImageFile(fileName);
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Cannot load image...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The path is stored only after a successful load, so FrmClient_Load reopens this
            // image on the next start.
            Properties.Settings.Default.ImageFileName = fileName;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Loads image and displays it in source view.
        /// </summary>
        /// <param name="fileName">Image file name.</param>
        private void LoadImageFile(string fileName) {
            // GDI+ keeps the file open for as long as an image made by Image.FromFile is alive, so
            // the file stays in use while it is displayed.
            Image image = Image.FromFile(fileName);
            // Kept without extension so btnSaveResult_Click can offer "<name>.bmp" as the default
            // save name.
            openedImageName = Path.GetFileNameWithoutExtension(fileName);

            picSource.Width = image.Width;
            picSource.Height = image.Height;

            picTarget.Width = image.Width;
            picTarget.Height = image.Height;
            // Clears the previous result so a target from an older source is not shown next to the
            // new image.
            this.picTarget.Image = null;

            // Index 0 is the Source tab.
            tbcTabs.SelectedIndex = 0;
            // The old image is disposed only after the new one is assigned, so the picture box
            // never holds a disposed image.
            Image previous = this.picSource.Image;
            this.picSource.Image = image;
            if (previous != null)
                previous.Dispose();
        }

        /// <summary>
        /// Starts performing operation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApply_Click(object sender, EventArgs e) {
            // The current tab is remembered so it can be restored when processing succeeds; the
            // error paths leave the console tab showing instead.
            TabPage memorizeTab = tbcTabs.SelectedTab;
            // Index 3 is the Info console tab, per the order in which tbcTabs adds its pages.
            tbcTabs.SelectedIndex = 3;
            this.toolStrip.Enabled = false;
            Application.UseWaitCursor = true;
            // Lets the tab switch, disabled toolbar and wait cursor paint before the long
            // synchronous work blocks the UI thread.
            Application.DoEvents();

            ForwardStatistics fStats = null;
            InverseStatistics iStats = null;
            Lib.Basic.Classes.Statistics[] statsArray = null;

            Settings settings = null;
            byte[] components = null;
            Image image = picSource.Image;
            Implementation impl = null;
            Compression compression = null;

            // Combo indexes line up with list indexes because each list is sorted before its combo
            // is filled.
            ImplementationInfo iInfo = Implementations[tscImplementation.SelectedIndex];
            impl = iInfo.GetInstance();
            impl.Progress += new Implementation.ProgressDelegate(impl_Progress);


            // Three slots: forward statistics, inverse statistics, then the quality comparison;
            // PrintStats reads all three.
            if (Properties.Settings.Default.CalculateStatistics)
                statsArray = new Lib.Basic.Classes.Statistics[3];

            // This is the settings object placed in the grid by
            // cmbImplementation_SelectedIndexChanged, so any edits made there are the values used.
            settings = (Settings)prgImplementation.SelectedObject;
            CompressionInfo cInfo = Compressions[tscCompression.SelectedIndex];
            compression = cInfo.GetInstance();
            MemoryStream stream = new MemoryStream();
            try {
                if (statsArray != null) {
                    components = impl.ImageToComponents(image, settings, out fStats);
                    statsArray[0] = fStats;
                } else
                    components = impl.ImageToComponents(image, settings);
                AddConsoleText("Final compression");
                // The compressed bytes go to the memory stream; only its length and the optional
                // file copy use them.
                compression.Compress(components, components.Length, stream);
                AddConsoleText("Compression finished.");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Error during process...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AddConsoleText(ex.ToString());
                tbcTabs.SelectedIndex = 3;
                this.toolStrip.Enabled = true;
                Application.UseWaitCursor = false;
                return;
            }
            // The original size is a pixel count, not a byte count. For example, a 100 x 100 image
            // gives 10000; a 2500-byte stream gives a ratio of 0.25, which the "0.0 %" format
            // shows as 25.0 %.
            int originSize = picSource.Image.Width * picSource.Image.Height;
            double compressedSize =stream.Length;
            double ratio=compressedSize/originSize;
            AddConsoleText("Origin size: " + originSize);
            AddConsoleText("Compressed size: " + compressedSize);
            AddConsoleText("Compression ratio: " + ratio.ToString("0.0 %"));
            // An empty result path skips writing the compressed file.
            if (!string.IsNullOrEmpty(Properties.Settings.Default.ResultImageFile)) {
                AddConsoleText("Saving compressed file to " + Properties.Settings.Default.ResultImageFile);
                FileStream fS=null;
                try {
                    fS = File.Create(Properties.Settings.Default.ResultImageFile);
                    // Compress leaves the stream position at its end, so it is rewound before the
                    // whole buffer is read back.
                    stream.Seek(0, SeekOrigin.Begin);
                    byte[] buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, (int)stream.Length);
                    fS.Write(buffer, 0, buffer.Length);
                } catch (Exception ex) {
                    // A write failure is only logged, and processing continues to the decode step.
                    AddConsoleText("Unable to write compressed file; reason: " + ex.Message);
                } finally {
                    if (fS != null)
                        fS.Close();
                }
            }
            stream.Close();

            try {
                if (statsArray != null) {
                    // The target is rebuilt from the in-memory components array, not from the
                    // compressed stream.
                    image = impl.ComponentsToImage(components, out iStats);
                    statsArray[1] = iStats;
                } else
                    image = impl.ComponentsToImage(components);
                this.picTarget.Image = image;
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Error during process...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AddConsoleText(ex.ToString());
                tbcTabs.SelectedIndex = 3;
                this.toolStrip.Enabled = true;
                Application.UseWaitCursor = false;
                return;
            }
            // Quality is measured between the source and the newly decoded target, so it runs only
            // after the decode above succeeds.
            if (statsArray != null)
                statsArray[2] = impl.GetQualityStatistic(this.picSource.Image, this.picTarget.Image);
            if (statsArray != null)
                PrintStats(statsArray);

            // calculate difference
            if (Properties.Settings.Default.GenerateDifferencialImage) {
                AddConsoleText("Calculating difference image...");
                Image img = CalculateDifferenceImage(this.picSource.Image, this.picTarget.Image);
                this.picDiff.Image = img;
            }
            AddConsoleText("Done...");
            tbcTabs.SelectedTab = memorizeTab;
            this.toolStrip.Enabled = true;
            Application.UseWaitCursor = false;
        }

        /// <summary>
        /// Calculates diff image between two given images.
        /// </summary>
        /// <param name="first">First image.</param>
        /// <param name="second">Second image.</param>
        /// <returns></returns>
        private Image CalculateDifferenceImage(Image first, Image second) {
            // Both images must give arrays of the same length, because s is indexed by f's length.
            byte[] f = ImageToArrayProcessor.GetByteArrayFromColorImage(first);
            byte[] s = ImageToArrayProcessor.GetByteArrayFromColorImage(second);
            byte[] d = new byte[f.Length];
            for (int i = 0; i < f.Length; i++) {
                // Each byte becomes the squared difference capped at 255. For example, 10 and 20
                // give 100, while 0 and 20 give 400, which is capped to 255.
                int x = Math.Min(255, (int)Math.Pow((f[i] - s[i]), 2));
                d[i] = (byte)x;
            }
            f = null;
            s = null;
            // The result takes the first image's size.
            return ImageToArrayProcessor.GetImageFromByteArrayColorImage(d, first.Width, first.Height);
        }

        /// <summary>
        /// Prints stats to txt area.
        /// </summary>
        /// <param name="statsArray">Array of statistics.</param>
        private void PrintStats(Lib.Basic.Classes.Statistics[] statsArray) {
            // Each of the three entries must be non-null here, which holds only when
            // btnApply_Click has filled every slot.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(statsArray[0].ToInfoString());
            sb.AppendLine(statsArray[1].ToInfoString());
            sb.AppendLine(statsArray[2].ToInfoString());
            this.txtStats.Text = sb.ToString();
        }

        /// <summary>
        /// Information from implementation is printed in process.
        /// </summary>
        /// <param name="info">Information from implementation.</param>
        /// <param name="indentLevel"></param>
        void impl_Progress(string info, int indentLevel, out bool cancel) {
            // The cancel flag is always false, so processing is never stopped from the UI.
            AddConsoleText(info, indentLevel);
            cancel = false;
        }

        /// <summary>
        /// Saves current target image to disk.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveResult_Click(object sender, EventArgs e) {
            if (this.picTarget.Image == null)
                return;
            // Output is always offered as a bitmap, matching the dialog filter and the Bmp format
            // used below.
            sfdImage.FileName = openedImageName + ".bmp";
            if (sfdImage.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(sfdImage.FileName))
                return;
            string fileName = sfdImage.FileName;
            Image image = this.picTarget.Image;
            try {
                image.Save(fileName, ImageFormat.Bmp);
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Unable to save file", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Scrolls console to last line.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbcTabs_SelectedIndexChanged(object sender, EventArgs e) {
            // Index 3 is the Info console; moving the caret to the end shows the newest lines when
            // the tab is opened.
            if (this.tbcTabs.SelectedIndex == 3) {
                txtConsole.Focus();
                this.txtConsole.Select(this.txtConsole.Text.Length, 0);
                this.txtConsole.ScrollToCaret();
            }
        }

        /// <summary>
        /// Adds line to console
        /// </summary>
        /// <param name="text">text to add</param>
        private void AddConsoleText(string text) {
            // Each line is prefixed with the current time.
            this.txtConsole.Text += DateTime.Now.ToString() + " - " + text + "\r\n";
            this.txtConsole.Select(this.txtConsole.Text.Length, 0);
            this.txtConsole.ScrollToCaret();
            // Pumps messages so each line appears while the caller is still blocking the UI
            // thread.
            Application.DoEvents();
        }

        /// <summary>
        /// Adds line to console with indent.
        /// </summary>
        /// <param name="text">text to add</param>
        /// <param name="indentLevel">Indent amount.</param>
        private void AddConsoleText(string text, int indentLevel) {
            // One tab is prepended per level; for example, level 2 gives "\t\ttext". Zero or
            // negative levels add nothing.
            for (int i = 0; i < indentLevel; i++) {
                text = "\t" + text;
            }
            AddConsoleText(text);
        }

        /// <summary>
        /// Shows description of selected implementation.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void btnAboutImplementation_Click(object sender, EventArgs e) {
            if (tscImplementation.SelectedIndex == -1)
                return;

            // An instance is obtained just to read its name, author and description.
            Implementation imp = Implementations[tscImplementation.SelectedIndex].GetInstance();
            ShowInfo(imp.Name, imp.Author, imp.Description, "Implementation info...");
        }

        /// <summary>
        /// Shows description of selected compression.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void btnAboutCompression_Click(object sender, EventArgs e) {
            if (tscCompression.SelectedIndex == -1)
                return;

            Compression comp = Compressions[tscCompression.SelectedIndex].GetInstance();
            ShowInfo(comp.Name, comp.Author, comp.Description, "Compression info...");
        }

        /// <summary>
        /// Shows name, author and description of a plug-in.
        /// </summary>
        private static void ShowInfo(string name, string author, string description, string caption) {
            string text =
                name +
                "\r\n\nAuthor: " + author +
                "\r\nDescription: " + description;
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Presents settings for selected implementation.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EvenArgs.</param>
        private void cmbImplementation_SelectedIndexChanged(object sender, EventArgs e) {
            if (tscImplementation.SelectedIndex == -1)
                return;
            ImplementationInfo iInfo = Implementations[tscImplementation.SelectedIndex];
            // A fresh empty settings object replaces the grid contents, so changing the selection
            // discards earlier edits.
            prgImplementation.SelectedObject = iInfo.GetInstance().GetEmptySettings();
        }

        /// <summary>
        /// Initializes form.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        private void FrmClient_Load(object sender, EventArgs e) {
            AddConsoleText("Application starting\r\n");
            AddConsoleText(DateTime.Now.ToString() + "\r\n\r\n");
            AddConsoleText("Application path:\r\n" + Application.StartupPath + "\r\n");

            try {
                // Reading DLLFilePath is the step guarded here; an error is shown and application
                // exit is requested.
                AddConsoleText("DLL file at:\r\n" + DLLProvider.DLLFilePath + "\r\n\r\n");
            } catch (Exception ex) {
                MessageBox.Show("Error initializing application: " + ex.ToString(),
                    "Error...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }

            // Each reload selects index 0 when items exist. For implementations this raises
            // SelectedIndexChanged, which fills the implementation grid.
            ReLoadImplementations();
            ReLoadCompressions();
            // The grid edits the live settings object, so options such as CalculateStatistics,
            // ResultImageFile and GenerateDifferencialImage take effect on the next run.
            prgApplication.SelectedObject = Properties.Settings.Default; // enter app info to property grid

            if (tscImplementation.Items.Count > 0)
                tscImplementation.SelectedIndex = 0;

            if (!string.IsNullOrEmpty(Properties.Settings.Default.ImageFileName)) {
                // A stored path that no longer exists is cleared and saved, so the message appears
                // only once. A file that exists but fails to load keeps its path.
                if (File.Exists(Properties.Settings.Default.ImageFileName)) {
                    try {
                        LoadImageFile(Properties.Settings.Default.ImageFileName);
                    } catch (Exception ex) {
                        AddConsoleText("Last image file " + Properties.Settings.Default.ImageFileName + " failed to load:" + ex.Message);
                    }
                } else {
                    AddConsoleText("Last image file " + Properties.Settings.Default.ImageFileName + " not found.");
                    Properties.Settings.Default.ImageFileName = "";
                    Properties.Settings.Default.Save();
                }
            }
            AddConsoleText("... started\r\n");
        }

        /// <summary>
        /// Reloads implementations to form.
        /// </summary>
        private void ReLoadImplementations() {
            tscImplementation.Items.Clear();
            // Plug-ins are read from the "Implementations" folder under the executable's
            // directory.
            string implementationsPath = Path.Combine(Application.StartupPath, "Implementations");
            StringList report = new StringList();
            report.Add("Reading implementation algorithms");
            // The report is passed by ref and collects loader messages, which are then written to
            // the console.
            Implementations = Importer.LoadImplementationsFromPath(implementationsPath, true, ref report, false);
            // Sorting before the combo is filled keeps combo indexes equal to list indexes, which
            // the handlers rely on.
            Implementations.Sort();
            foreach (ImplementationInfo t in Implementations) {
                tscImplementation.Items.Add(t.ToInfoString());
            }
            AddConsoleText(report.GetAsLines());
            if (tscImplementation.Items.Count != 0) {
                tscImplementation.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Reloads compressions to form
        /// </summary>
        private void ReLoadCompressions() {
            tscCompression.Items.Clear();
            // Plug-ins are read from the "Compressions" folder under the executable's directory,
            // and are sorted for the same index match as implementations.
            string compressionsPath = Path.Combine(Application.StartupPath, "Compressions");
            StringList report = new StringList();
            report.Add("Reading compression algorithms");
            Compressions = Importer.LoadCompressionsFromPath(compressionsPath, true, ref report, false);
            Compressions.Sort();
            foreach (CompressionInfo t in Compressions) {
                tscCompression.Items.Add(t.ToInfoString());
            }
            AddConsoleText(report.GetAsLines());
            if (tscCompression.Items.Count != 0) {
                tscCompression.SelectedIndex = 0;
            }
        }

        private void FrmClient_FormClosing(object sender, FormClosingEventArgs e) {
            // Saves settings at close, including changes made in the application settings grid.
            Properties.Settings.Default.Save();
        }

        private void tsbSaveDiff_Click(object sender, EventArgs e) {

        }

        private void tsbAbout_Click(object sender, EventArgs e) {
            // Builds the about text from the assembly's product name, version and company,
            // followed by fixed description and contact lines.
            MessageBox.Show(
              Application.ProductName +
              Environment.NewLine +
              Application.ProductVersion.ToString() +
              Environment.NewLine +
              "FIC is an .NET application created to test and improve fuzzy compression algorithms used to store and restore image to/from persistent store." +
              Application.ProductVersion.ToString() +
              Environment.NewLine +
              Application.CompanyName +
              Environment.NewLine +
              Environment.NewLine +
              "Contact" +
              Environment.NewLine +
              "===" +
              Environment.NewLine +
              "John Sample" +
              Environment.NewLine +
              "Sample Laboratory" +
              Environment.NewLine +
              "Sample College, Sampleland" +
              Environment.NewLine +
              "Main Square 1" +
              Environment.NewLine +
              "000 00 Sampletown" +
              Environment.NewLine +
              "Sampleland" +
              Environment.NewLine +
              "Phone: +000 000 000 000" +
              Environment.NewLine +
              "E-mail: contact@sample.example" +
              Environment.NewLine);
        }
    }
}
