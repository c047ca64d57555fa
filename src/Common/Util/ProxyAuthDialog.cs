/*
 * Modal form that asks for proxy credentials. The three-argument constructor stores the proxy
 * address and the current credentials. Load fills the labels from sysconfig.xml and pre-fills the
 * text fields. OK copies the typed values into Username and Password and closes with
 * DialogResult.OK; when the save box is checked, it also writes them through SysConfProxySetting,
 * using the reader that Load created. Cancel closes with DialogResult.Cancel and leaves the stored
 * values as they were.
 */
using System;
using System.Windows.Forms;

namespace Jp.Velrivan.Checker.Common.Util
{
    public partial class ProxyAuthDialog : Form
    {
        /// <summary>
        /// Created in Load and reused by buttonOK_Click, so saving on OK depends on Load having run
        /// first.
        /// </summary>
        private SysConfXMLReader sysConfXmlReader;

        private string proxyUri;
        private string username;
        private string password;

        public string Username
        {
            get { return this.username; }
        }

        public string Password
        {
            get { return this.password; }
        }

        /// <summary>
        /// Leaves the proxy address and credentials null, so String.Format in Load inserts an empty
        /// address and the fields start empty.
        /// </summary>
        public ProxyAuthDialog()
        {
            InitializeComponent();
        }

        public ProxyAuthDialog(string proxyUri, string username, string password)
        {
            InitializeComponent();

            this.proxyUri = proxyUri;
            this.username = username;
            this.password = password;
        }


        /// <summary>
        /// Labels come from sysconfig.xml on load, not from the designer text. proxydlg_message
        /// must contain {0}, where the proxy address goes.
        /// </summary>
        private void ProxyAuthDialog_Load(object sender, EventArgs e)
        {
            sysConfXmlReader = new SysConfXMLReader("CONF\\sysconfig.xml");

            this.Text = sysConfXmlReader.GetElementValueByTagName("labels", "proxydlg_title");
            labelMessage.Text = String.Format(sysConfXmlReader.GetElementValueByTagName("labels", "proxydlg_message"), proxyUri);
            labelUserId.Text = sysConfXmlReader.GetElementValueByTagName("labels", "proxydlg_username");
            labelPassword.Text = sysConfXmlReader.GetElementValueByTagName("labels", "proxydlg_password");
            checkBoxSave.Text = sysConfXmlReader.GetElementValueByTagName("labels", "proxydlg_checktxt");
            buttonOK.Text = sysConfXmlReader.GetElementValueByTagName("labels", "proxydlg_button1");
            buttonCancel.Text = sysConfXmlReader.GetElementValueByTagName("labels", "proxydlg_button2");

            // Pre-fills the fields with the credentials the proxy currently holds, so the user can
            // just confirm.
            textBoxUserName.Text = this.username;
            textBoxPassword.Text = this.password;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The typed values replace the ones passed in, so Username and Password reflect the
            // user's input after OK.
            this.username = textBoxUserName.Text;
            this.password = textBoxPassword.Text;

            // 記憶チェックボックスがONなら記憶する
            if(checkBoxSave.Checked)
            {
                SysConfProxySetting proxySetting = new SysConfProxySetting(sysConfXmlReader);
                proxySetting.UpdateProxySetting(proxyUri, this.username, this.password);
            }

            // DialogResult is set before Close so the caller can read OK after ShowDialog returns.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Username and Password keep the constructor's values, since they are only overwritten
            // on OK.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
