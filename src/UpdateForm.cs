/*
 * Builds a dialog, titled with the application name, whose label shows the running and the newer
 * version above an OK button.
 */
using System.Windows.Forms;

namespace Suction
{
    // the dialog that tells of a newer version
    class UpdateForm : Form
    {
        public UpdateForm(string thisVer, string newVer, string appName)
        {
            Text = appName;
            Label info = new Label();
            info.Text = "A new version of " + appName + " is available.\r\n\r\nYour version: " + thisVer + "\r\nNew version: " + newVer;
            info.Dock = DockStyle.Fill;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Dock = DockStyle.Bottom;
            AcceptButton = ok;
            // The label is added first, so it is Controls[0], the control the tests read the shown
            // text from.
            Controls.Add(info);
            Controls.Add(ok);
        }
    }
}
