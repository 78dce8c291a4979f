using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Outlook.Pst;
using RalteVik;
using Xunit;

// ASPOSEWriter keeps its logger in a static field that Release clears: writers of different tests must not overlap
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConverterTests
{
    /// <summary>
    /// The wizard: its settings and one conversion driven through Main_UI's Convert handler
    /// </summary>
    public class MainUITests
    {
        /// <summary>
        /// Settings' static constructor saves the config of the running exe, which is the test host here: keep the host's file
        /// </summary>
        static MainUITests()
        {
            string strHostConfig = Application.ExecutablePath + ".config";
            string strKept = File.Exists(strHostConfig) ? File.ReadAllText(strHostConfig) : null;
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Settings).TypeHandle);
            if (strKept != null) File.WriteAllText(strHostConfig, strKept);
        }

        [Fact]
        public void SettingsReturnAppConfigValues()
        {
            string strExe = typeof(CyvaVexUIForm).Assembly.Location;
            Assert.True(Settings.decryptConfigSection("appSettings", strExe));
            Assert.Equal("DXL to PST Wizard", Settings.GetSettingValue("Product"));
            Assert.Equal("1.0", Settings.GetSettingValue("Version"));
        }

        [Fact]
        public void ConvertOneDxlFileThroughMainUI()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "ui" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDir);
            try
            {
                string strDxl = Path.Combine(strDir, "Letters.dxl");
                File.WriteAllText(strDxl, "<?xml version='1.0' encoding='utf-8'?><document xmlns='http://www.lotus.com/dxl' version='8.5' form='Memo'>"
                    + "<item name='From'><text>ann@acme.com</text></item><item name='SendTo'><textlist><text>bob@x.com</text><text>cy@x.com</text></textlist></item>"
                    + "<item name='Subject'><text>Quarterly figures</text></item><item name='PostedDate'><datetime>20120315T101500,00+01</datetime></item>"
                    + "<item name='Body'><richtext><par>See the file.</par></richtext></item>"
                    + "<item name='$FILE'><object><file name='figures.txt'><filedata>SGVsbG8=</filedata></file></object></item></document>");
                string strPST = Path.Combine(strDir, "out.pst");

                using (CyvaVexUIForm objForm = new CyvaVexUIForm())
                {
                    objForm.Show();
                    Main_UI objUI = (Main_UI)objForm.Controls[0].Controls[0];
                    objUI.m_txtSource.Text = strDxl;
                    objUI.m_txtDestination.Text = strPST;
                    objUI.btnConvert_Click(null, EventArgs.Empty);
                    for (int i = 0; i < 600 && !objUI.m_btnConvert.Enabled; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                    string[] lines = objUI.m_lstStatus.Items.Cast<string>().ToArray();
                    Assert.Equal("Exported: Quarterly figures", lines[0]);
                    Assert.StartsWith("Done: 1 item(s) exported, 0 failed. PST file(s): " + strPST, lines[1]);
                }

                using (PersonalStorage objStore = PersonalStorage.FromFile(strPST))
                {
                    Assert.NotNull(objStore.RootFolder.GetSubFolder("Inbox"));
                    MessageInfo objMail = objStore.RootFolder.GetSubFolder("Letters").GetContents().Single();
                    Assert.Equal("Quarterly figures", objMail.Values["Subject"]);
                    Assert.Contains("bob@x.com", objMail.Values["Recipients.TO"]);
                    Assert.Contains("cy@x.com", objMail.Values["Recipients.TO"]);
                    Assert.Equal("figures.txt", objMail.Values["Attachments[0].Name"]);
                }
                Assert.False(Directory.Exists(Path.Combine(strDir, "Attach")));
            }
            finally
            {
                Directory.Delete(strDir, true);
            }
        }
    }
}
