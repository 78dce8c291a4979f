/*
 * Drives one DXL-to-PST conversion from a WinForms page. Convert checks the inputs, creates the
 * Attach folder beside the PST, and builds the DXL reader and the Aspose-based writer. It wires
 * the reader's found-events to the writer and the writer's result events to the page, then runs
 * Scan on a BackgroundWorker. Reader events therefore arrive on the worker thread: folders and
 * items go straight to the writer there, while progress and results are marshalled back to the UI
 * thread. When the worker finishes, the writer is released and a summary lists the PST files.
 */
namespace RalteVik
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using PSTWriter;
    using ReaderDXL;
    using TORTEZA.MailExaminerCommon;
    using TORTEZA.Reader;
    using TORTEZA.Reader.Reader2;
    using TORTEZA.SysMessagingItems;
    using TORTEZA.Writer;
    using TORTEZA.Writer.SysWriterCommon;

    /// <summary>
    /// The wizard's page: picks the DXL source and the PST, then drives the DXL reader into the PST writer
    /// </summary>
    public class Main_UI : UserControl
    {
        #region Controls
        private CyvaVexUIForm m_objParentForm;
        private Label m_lblSource;
        private Label m_lblDestination;
        private Label m_lblSplitSize;
        internal TextBox m_txtSource;
        private Button m_btnFile;
        private Button m_btnFolder;
        internal TextBox m_txtDestination;
        private Button m_btnBrowse;
        internal NumericUpDown m_numSplitSize;
        internal Button m_btnConvert;
        internal Button m_btnStop;
        internal ProgressBar m_progressBar;
        internal ListBox m_lstStatus;
        /// <summary>
        /// Runs the scan off the UI thread; its completion handler runs back on the UI thread.
        /// </summary>
        internal BackgroundWorker m_objWorker;
        #endregion Controls

        #region Conversion state
        private IReader2 m_objReader;
        private ASPOSEWriter m_objWriter;
        private string m_strAttachFolder;
        /// <summary>
        /// Maps a folder id to the folder copy handed to the writer. It is used to build child
        /// paths and to route items to their folder.
        /// </summary>
        private Dictionary<string, Folder> m_dictFolders;
        /// <summary>
        /// The distinct PST paths reported by the writer; there can be more than one when output is
        /// split.
        /// </summary>
        private List<string> m_listPSTFiles;
        private int m_iExported;
        private int m_iFailed;
        /// <summary>
        /// The subject of the item last handed to the writer, used when a result comes back without
        /// one.
        /// </summary>
        private string m_strCurrentSubject;
        #endregion Conversion state

        #region Constructor
        public Main_UI(CyvaVexUIForm p_objParentForm)
        {
            m_objParentForm = p_objParentForm;
            InitializeComponent();
            ApplicationSettingInfo.Product = Settings.GetSettingValue("Product");
            ApplicationSettingInfo.Version = Settings.GetSettingValue("Version");
            m_objParentForm.Text = ApplicationSettingInfo.Product + " " + ApplicationSettingInfo.Version;
        }
        #endregion Constructor

        #region InitializeComponent
        /// <summary>
        /// Lays out the page and wires the button and worker handlers. The split box starts at
        /// 53687091200 / 1048576 = 51200 MB, and Stop starts disabled until a conversion runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblSource = new Label();
            this.m_txtSource = new TextBox();
            this.m_btnFile = new Button();
            this.m_btnFolder = new Button();
            this.m_lblDestination = new Label();
            this.m_txtDestination = new TextBox();
            this.m_btnBrowse = new Button();
            this.m_lblSplitSize = new Label();
            this.m_numSplitSize = new NumericUpDown();
            this.m_btnConvert = new Button();
            this.m_btnStop = new Button();
            this.m_progressBar = new ProgressBar();
            this.m_lstStatus = new ListBox();
            this.m_objWorker = new BackgroundWorker();
            ((ISupportInitialize)(this.m_numSplitSize)).BeginInit();
            this.SuspendLayout();
            this.m_lblSource.AutoSize = true;
            this.m_lblSource.Location = new Point(20, 23);
            this.m_lblSource.Name = "m_lblSource";
            this.m_lblSource.TabIndex = 0;
            this.m_lblSource.Text = "DXL file or folder:";
            this.m_txtSource.Location = new Point(180, 20);
            this.m_txtSource.Name = "m_txtSource";
            this.m_txtSource.Size = new Size(410, 20);
            this.m_txtSource.TabIndex = 1;
            this.m_btnFile.Location = new Point(600, 18);
            this.m_btnFile.Name = "m_btnFile";
            this.m_btnFile.Size = new Size(80, 23);
            this.m_btnFile.TabIndex = 2;
            this.m_btnFile.Text = "File...";
            this.m_btnFile.Click += new EventHandler(this.btnFile_Click);
            this.m_btnFolder.Location = new Point(690, 18);
            this.m_btnFolder.Name = "m_btnFolder";
            this.m_btnFolder.Size = new Size(85, 23);
            this.m_btnFolder.TabIndex = 3;
            this.m_btnFolder.Text = "Folder...";
            this.m_btnFolder.Click += new EventHandler(this.btnFolder_Click);
            this.m_lblDestination.AutoSize = true;
            this.m_lblDestination.Location = new Point(20, 63);
            this.m_lblDestination.Name = "m_lblDestination";
            this.m_lblDestination.TabIndex = 4;
            this.m_lblDestination.Text = "PST to create:";
            this.m_txtDestination.Location = new Point(180, 60);
            this.m_txtDestination.Name = "m_txtDestination";
            this.m_txtDestination.Size = new Size(410, 20);
            this.m_txtDestination.TabIndex = 5;
            this.m_btnBrowse.Location = new Point(600, 58);
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.Size = new Size(80, 23);
            this.m_btnBrowse.TabIndex = 6;
            this.m_btnBrowse.Text = "Browse...";
            this.m_btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.m_lblSplitSize.AutoSize = true;
            this.m_lblSplitSize.Location = new Point(20, 103);
            this.m_lblSplitSize.Name = "m_lblSplitSize";
            this.m_lblSplitSize.TabIndex = 7;
            this.m_lblSplitSize.Text = "Split size (MB, 0: no split):";
            this.m_numSplitSize.Location = new Point(180, 100);
            this.m_numSplitSize.Maximum = decimal.MaxValue;
            this.m_numSplitSize.Name = "m_numSplitSize";
            this.m_numSplitSize.Size = new Size(120, 20);
            this.m_numSplitSize.TabIndex = 8;
            this.m_numSplitSize.Value = TORTEZA.PSTWriter.CommonMessageLiterals.PSTMaxFileSizeLimit / (1024 * 1024);
            this.m_btnConvert.Location = new Point(180, 140);
            this.m_btnConvert.Name = "m_btnConvert";
            this.m_btnConvert.Size = new Size(100, 23);
            this.m_btnConvert.TabIndex = 9;
            this.m_btnConvert.Text = "Convert";
            this.m_btnConvert.Click += new EventHandler(this.btnConvert_Click);
            this.m_btnStop.Enabled = false;
            this.m_btnStop.Location = new Point(290, 140);
            this.m_btnStop.Name = "m_btnStop";
            this.m_btnStop.Size = new Size(100, 23);
            this.m_btnStop.TabIndex = 10;
            this.m_btnStop.Text = "Stop";
            this.m_btnStop.Click += new EventHandler(this.btnStop_Click);
            this.m_progressBar.Location = new Point(20, 180);
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new Size(755, 20);
            this.m_progressBar.TabIndex = 11;
            this.m_lstStatus.HorizontalScrollbar = true;
            this.m_lstStatus.Location = new Point(20, 210);
            this.m_lstStatus.Name = "m_lstStatus";
            this.m_lstStatus.Size = new Size(755, 390);
            this.m_lstStatus.TabIndex = 12;
            this.m_objWorker.DoWork += new DoWorkEventHandler(this.Worker_DoWork);
            this.m_objWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.Worker_RunWorkerCompleted);
            this.Controls.Add(this.m_lblSource);
            this.Controls.Add(this.m_txtSource);
            this.Controls.Add(this.m_btnFile);
            this.Controls.Add(this.m_btnFolder);
            this.Controls.Add(this.m_lblDestination);
            this.Controls.Add(this.m_txtDestination);
            this.Controls.Add(this.m_btnBrowse);
            this.Controls.Add(this.m_lblSplitSize);
            this.Controls.Add(this.m_numSplitSize);
            this.Controls.Add(this.m_btnConvert);
            this.Controls.Add(this.m_btnStop);
            this.Controls.Add(this.m_progressBar);
            this.Controls.Add(this.m_lstStatus);
            this.Dock = DockStyle.Fill;
            this.Name = "Main_UI";
            ((ISupportInitialize)(this.m_numSplitSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion InitializeComponent

        #region Event Handlers
        private void btnFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "DXL files (*.dxl)|*.dxl";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    m_txtSource.Text = dlg.FileName;
                }
            }
        }

        private void btnFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    m_txtSource.Text = dlg.SelectedPath;
                }
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Outlook PST (*.pst)|*.pst";
                dlg.DefaultExt = "pst";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    m_txtDestination.Text = dlg.FileName;
                }
            }
        }

        /// <summary>
        /// StopProcess only asks the reader to stop; the worker's completion handler then releases
        /// the writer and reports.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            if (m_objReader != null)
            {
                m_objReader.StopProcess();
            }
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            ScanParams objScanParams = new ScanParams();
            objScanParams.m_objScanType = ScanType.ALL;
            // BackgroundWorker catches any exception thrown here and hands it to
            // RunWorkerCompleted as e.Error.
            m_objReader.Scan(objScanParams);
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                AddLine("Error: " + e.Error.Message);
            }
            // Runs even after an error, so the writer is released and the buttons are reset either
            // way.
            ConversionCompleted();
        }
        #endregion Event Handlers

        #region Conversion
        internal void btnConvert_Click(object sender, EventArgs e)
        {
            string strSource = m_txtSource.Text.Trim();
            string strPST = m_txtDestination.Text.Trim();
            if (strSource.Length == 0 || strPST.Length == 0)
            {
                MessageBox.Show("Please choose the DXL source and the PST file to create.", m_objParentForm.Text);
                return;
            }
            if (!File.Exists(strSource) && !Directory.Exists(strSource))
            {
                MessageBox.Show("The source " + strSource + " does not exist.", m_objParentForm.Text);
                return;
            }
            // The full path makes GetDirectoryName return the PST's folder even for a relative
            // entry; for example, D:\Out\a.pst gives the attachment folder D:\Out\Attach.
            strPST = Path.GetFullPath(strPST);
            m_strAttachFolder = Path.Combine(Path.GetDirectoryName(strPST), "Attach");
            // Creates the folder if needed and does nothing when it already exists.
            Directory.CreateDirectory(m_strAttachFolder);
            m_dictFolders = new Dictionary<string, Folder>();
            m_listPSTFiles = new List<string>();
            // State is reset on each run because the page can start several conversions in turn.
            m_iExported = m_iFailed = 0;
            m_lstStatus.Items.Clear();
            m_progressBar.Value = 0;

            CreateParam objCreateParam = new CreateParam();
            objCreateParam.m_strSourcePath = strSource;
            objCreateParam.m_strDestinationPath = m_strAttachFolder;
            m_objReader = new DXLFactory().CreateInstance(objCreateParam, Products.DXL_to_PST_Wizard);
            // Converts the split size from MB to bytes: the default 51200 MB becomes 51200 * 1024
            // * 1024 = 53687091200 bytes.
            m_objWriter = new ASPOSEWriter(Mode.Create, strPST, (long)m_numSplitSize.Value * 1024 * 1024);
            m_objReader.eGetFolder += new FolderFound(this.Reader_FolderFound);
            m_objReader.eGetMail += new MailFound(this.Reader_MailFound);
            m_objReader.eventCalendarFound += new CalendarFound(this.Reader_CalendarFound);
            m_objReader.eventTaskFound += new TaskFound(this.Reader_TaskFound);
            m_objReader.eGetPercentage += new UpdatePercentage(this.Reader_PercentageUpdated);
            m_objWriter.OnExportSuccess += new PSTWriter.ExportStatus(this.Writer_ExportSuccess);
            m_objWriter.OnExportFailure += new PSTWriter.ExportStatus(this.Writer_ExportFailure);

            m_btnConvert.Enabled = false;
            m_btnStop.Enabled = true;
            // Convert stays disabled until ConversionCompleted, so only one scan runs at a time.
            m_objWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Raised on the worker thread. A parent must have been raised earlier for its path to be
        /// used.
        /// </summary>
        private void Reader_FolderFound(Folder p_objFolder)
        {
            Folder objParent;
            Folder objPSTFolder = new Folder();
            objPSTFolder.m_objFolderID = p_objFolder.m_objFolderID;
            objPSTFolder.m_strFolderName = p_objFolder.m_strFolderName;
            objPSTFolder.m_FolderType = p_objFolder.m_FolderType;
            objPSTFolder.m_parentFolderID = p_objFolder.m_parentFolderID;
            objPSTFolder.m_folderPath = p_objFolder.m_strFolderName;
            if (p_objFolder.m_parentFolderID != null && m_dictFolders.TryGetValue(p_objFolder.m_parentFolderID, out objParent))
            {
                // For example, a parent with path "Mail" and a child named "Inbox" give
                // "Mail\Inbox".
                objPSTFolder.m_folderPath = objParent.m_folderPath + "\\" + p_objFolder.m_strFolderName;
            }
            // Uses indexer assignment, so a repeated folder id replaces the earlier entry instead
            // of throwing.
            m_dictFolders[p_objFolder.m_objFolderID.m_strFolderID] = objPSTFolder;
            m_objWriter.AddFolder(objPSTFolder);
        }

        private void Reader_MailFound(GenericMessageItem p_objItem)
        {
            // eGetMail delivers the base type, so the folder id is reached through a cast to Mail.
            AddItem(((Mail)p_objItem).m_objMailID.m_objFolderID, p_objItem);
        }

        private void Reader_CalendarFound(AppointmentItem p_objItem)
        {
            AddItem(p_objItem.Appointment_ID.m_objFolderID, p_objItem);
        }

        private void Reader_TaskFound(TaskItem p_objItem)
        {
            AddItem(p_objItem.Task_ID.m_objFolderID, p_objItem);
        }

        private void Reader_PercentageUpdated(int p_iPercent)
        {
            // BeginInvoke does not wait, so progress updates never hold up the scan.
            BeginInvoke(new UpdatePercentage(this.ShowPercentage), p_iPercent);
        }

        private void ShowPercentage(int p_iPercent)
        {
            m_progressBar.Value = Math.Min(100, Math.Max(0, p_iPercent));
        }

        private void AddItem(FolderID p_objFolderID, GenericMessageItem p_objItem)
        {
            Folder objFolder;
            // An item whose folder id was never raised through FolderFound is passed over without
            // a message.
            if (p_objFolderID != null && m_dictFolders.TryGetValue(p_objFolderID.m_strFolderID, out objFolder))
            {
                // Set on the worker thread before the writer call, so ItemExported can fall back
                // to it.
                m_strCurrentSubject = p_objItem.Subject;
                PSTWriter.CreateParams objParams = new PSTWriter.CreateParams();
                objParams.TempStorageFolderPath = m_strAttachFolder;
                objParams.objGenericMsgItem = p_objItem;
                m_objWriter.AddItem(objFolder, objParams);
            }
        }

        private void Writer_ExportSuccess(ItemInfo p_objInfo)
        {
            // Invoke waits for the UI thread, so the counters and the current subject stay in step
            // with the item being written.
            Invoke(new Action<ItemInfo, bool>(this.ItemExported), p_objInfo, true);
        }

        private void Writer_ExportFailure(ItemInfo p_objInfo)
        {
            Invoke(new Action<ItemInfo, bool>(this.ItemExported), p_objInfo, false);
        }

        private void ItemExported(ItemInfo p_objInfo, bool p_bExported)
        {
            string strSubject = string.IsNullOrEmpty(p_objInfo.Subject) ? m_strCurrentSubject : p_objInfo.Subject;
            if (p_bExported)
            {
                m_iExported++;
            }
            else
            {
                m_iFailed++;
            }
            // Contains keeps each PST path once, however many items land in it.
            if (!string.IsNullOrEmpty(p_objInfo.SavedFilePath) && !m_listPSTFiles.Contains(p_objInfo.SavedFilePath))
            {
                m_listPSTFiles.Add(p_objInfo.SavedFilePath);
            }
            AddLine((p_bExported ? "Exported: " : "Failed: ") + strSubject + (p_bExported ? "" : " (" + p_objInfo.ErrorMsg + ")"));
        }

        private void AddLine(string p_strLine)
        {
            // Add returns the new line's index, and setting TopIndex to it scrolls the list to the
            // newest line.
            m_lstStatus.TopIndex = m_lstStatus.Items.Add(p_strLine);
        }

        private void ConversionCompleted()
        {
            // Release comes before the summary; the writer is not used again, and the next Convert
            // builds a new one.
            m_objWriter.Release();
            AddLine("Done: " + m_iExported + " item(s) exported, " + m_iFailed + " failed. PST file(s): " + string.Join(", ", m_listPSTFiles.ToArray()));
            m_btnConvert.Enabled = true;
            m_btnStop.Enabled = false;
        }
        #endregion Conversion
    }
}
