/*
 * Shows the notice text it is given in a read-only box, takes the window title and button caption
 * from CONF\sysconfig.xml when the form loads, and closes with DialogResult.OK when the button is
 * pressed.
 */
using System;
using System.Windows.Forms;

using Jp.Velrivan.Checker.Common.Util;

namespace Jp.Velrivan.Checker.VersionChecker
{
    /// <summary>
    /// VC公開情報（お知らせ）を表示するダイアログ
    /// </summary>
    public partial class NoticeDialog : Form
    {
        private string notice;

        public NoticeDialog(string notice)
        {
            InitializeComponent();

            // Kept until Load, which copies it into the text box after the two labels are read.
            this.notice = notice;
        }

        /// <summary>
        /// 表示文言は sysconfig.xml から読み込む。
        /// </summary>
        private void NoticeDialog_Load(object sender, EventArgs e)
        {
            SysConfXMLReader sysConfXmlReader = new SysConfXMLReader("CONF\\sysconfig.xml");

            this.Text = sysConfXmlReader.GetElementValueByTagName("labels", "noticedlg_title");
            buttonOK.Text = sysConfXmlReader.GetElementValueByTagName("labels", "noticedlg_button1");

            textBoxNotice.Text = this.notice;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
