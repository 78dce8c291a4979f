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
        internal TextBox m_txtSource;
        internal TextBox m_txtDestination;
        internal NumericUpDown m_numSplitSize;
        internal Button m_btnConvert;
        internal Button m_btnStop;
        internal ProgressBar m_progressBar;
        internal ListBox m_lstStatus;
        internal BackgroundWorker m_objWorker;
        #endregion Controls

        #region Conversion state
        private IReader2 m_objReader;
        private ASPOSEWriter m_objWriter;
        private string m_strAttachFolder;
        private Dictionary<string, Folder> m_dictFolders;
        private List<string> m_listPSTFiles;
        private int m_iExported;
        private int m_iFailed;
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
        private void InitializeComponent()
        {
            this.Dock = DockStyle.Fill;
            m_txtSource = new TextBox { Location = new Point(180, 20), Width = 410 };
            m_txtDestination = new TextBox { Location = new Point(180, 60), Width = 410 };
            m_numSplitSize = new NumericUpDown { Location = new Point(180, 100), Width = 120, Maximum = decimal.MaxValue };
            m_numSplitSize.Value = TORTEZA.PSTWriter.CommonMessageLiterals.PSTMaxFileSizeLimit / (1024 * 1024);
            m_btnConvert = new Button { Text = "Convert", Location = new Point(180, 140), Width = 100 };
            m_btnStop = new Button { Text = "Stop", Location = new Point(290, 140), Width = 100, Enabled = false };
            m_progressBar = new ProgressBar { Location = new Point(20, 180), Width = 755, Height = 20 };
            m_lstStatus = new ListBox { Location = new Point(20, 210), Width = 755, Height = 390, HorizontalScrollbar = true };
            Button btnFile = new Button { Text = "File...", Location = new Point(600, 18), Width = 80 };
            Button btnFolder = new Button { Text = "Folder...", Location = new Point(690, 18), Width = 85 };
            Button btnBrowse = new Button { Text = "Browse...", Location = new Point(600, 58), Width = 80 };
            this.Controls.AddRange(new Control[] {
                new Label { Text = "DXL file or folder:", Location = new Point(20, 23), AutoSize = true },
                new Label { Text = "PST to create:", Location = new Point(20, 63), AutoSize = true },
                new Label { Text = "Split size (MB, 0: no split):", Location = new Point(20, 103), AutoSize = true },
                m_txtSource, btnFile, btnFolder, m_txtDestination, btnBrowse, m_numSplitSize,
                m_btnConvert, m_btnStop, m_progressBar, m_lstStatus });

            btnFile.Click += delegate
            {
                using (OpenFileDialog dlg = new OpenFileDialog { Filter = "DXL files (*.dxl)|*.dxl" })
                    if (dlg.ShowDialog() == DialogResult.OK) m_txtSource.Text = dlg.FileName;
            };
            btnFolder.Click += delegate
            {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                    if (dlg.ShowDialog() == DialogResult.OK) m_txtSource.Text = dlg.SelectedPath;
            };
            btnBrowse.Click += delegate
            {
                using (SaveFileDialog dlg = new SaveFileDialog { Filter = "Outlook PST (*.pst)|*.pst", DefaultExt = "pst" })
                    if (dlg.ShowDialog() == DialogResult.OK) m_txtDestination.Text = dlg.FileName;
            };
            m_btnConvert.Click += btnConvert_Click;
            m_btnStop.Click += delegate { if (m_objReader != null) m_objReader.StopProcess(); };

            m_objWorker = new BackgroundWorker();
            m_objWorker.DoWork += delegate { m_objReader.Scan(new ScanParams { m_objScanType = ScanType.ALL }); };
            m_objWorker.RunWorkerCompleted += delegate { ConversionCompleted(); };
        }
        #endregion InitializeComponent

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
            strPST = Path.GetFullPath(strPST);
            m_strAttachFolder = Path.Combine(Path.GetDirectoryName(strPST), "Attach");
            Directory.CreateDirectory(m_strAttachFolder);
            m_dictFolders = new Dictionary<string, Folder>();
            m_listPSTFiles = new List<string>();
            m_iExported = m_iFailed = 0;
            m_lstStatus.Items.Clear();
            m_progressBar.Value = 0;

            m_objReader = new DXLFactory().CreateInstance(new CreateParam { m_strSourcePath = strSource, m_strDestinationPath = m_strAttachFolder }, Products.DXL_to_PST_Wizard);
            m_objWriter = new ASPOSEWriter(Mode.Create, strPST, (long)m_numSplitSize.Value * 1024 * 1024);
            m_objReader.eGetFolder += Reader_FolderFound;
            m_objReader.eGetMail += delegate (GenericMessageItem p_objItem) { AddItem(((Mail)p_objItem).m_objMailID.m_objFolderID, p_objItem); };
            m_objReader.eventCalendarFound += delegate (AppointmentItem p_objItem) { AddItem(p_objItem.Appointment_ID.m_objFolderID, p_objItem); };
            m_objReader.eventTaskFound += delegate (TaskItem p_objItem) { AddItem(p_objItem.Task_ID.m_objFolderID, p_objItem); };
            m_objReader.eGetPercentage += delegate (int p_iPercent) { BeginInvoke((MethodInvoker)delegate { m_progressBar.Value = Math.Min(100, Math.Max(0, p_iPercent)); }); };
            m_objWriter.OnExportSuccess += delegate (ItemInfo p_objInfo) { ItemExported(p_objInfo, true); };
            m_objWriter.OnExportFailure += delegate (ItemInfo p_objInfo) { ItemExported(p_objInfo, false); };

            m_btnConvert.Enabled = false;
            m_btnStop.Enabled = true;
            m_objWorker.RunWorkerAsync();
        }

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
                objPSTFolder.m_folderPath = objParent.m_folderPath + "\\" + p_objFolder.m_strFolderName;
            }
            m_dictFolders[p_objFolder.m_objFolderID.m_strFolderID] = objPSTFolder;
            m_objWriter.AddFolder(objPSTFolder);
        }

        private void AddItem(FolderID p_objFolderID, GenericMessageItem p_objItem)
        {
            Folder objFolder;
            if (p_objFolderID != null && m_dictFolders.TryGetValue(p_objFolderID.m_strFolderID, out objFolder))
            {
                m_strCurrentSubject = p_objItem.Subject;
                m_objWriter.AddItem(objFolder, new PSTWriter.CreateParams { TempStorageFolderPath = m_strAttachFolder, objGenericMsgItem = p_objItem });
            }
        }

        private void ItemExported(ItemInfo p_objInfo, bool p_bExported)
        {
            string strSubject = string.IsNullOrEmpty(p_objInfo.Subject) ? m_strCurrentSubject : p_objInfo.Subject;
            BeginInvoke((MethodInvoker)delegate
            {
                if (p_bExported) m_iExported++; else m_iFailed++;
                if (!string.IsNullOrEmpty(p_objInfo.SavedFilePath) && !m_listPSTFiles.Contains(p_objInfo.SavedFilePath))
                    m_listPSTFiles.Add(p_objInfo.SavedFilePath);
                AddLine((p_bExported ? "Exported: " : "Failed: ") + strSubject + (p_bExported ? "" : " (" + p_objInfo.ErrorMsg + ")"));
            });
        }

        private void AddLine(string p_strLine)
        {
            m_lstStatus.TopIndex = m_lstStatus.Items.Add(p_strLine);
        }

        private void ConversionCompleted()
        {
            m_objWriter.Release();
            AddLine("Done: " + m_iExported + " item(s) exported, " + m_iFailed + " failed. PST file(s): " + string.Join(", ", m_listPSTFiles.ToArray()));
            m_btnConvert.Enabled = true;
            m_btnStop.Enabled = false;
        }
        #endregion Conversion
    }
}
