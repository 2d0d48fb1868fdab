/*
 * Looks for a newer release of the running assembly in a remote XML manifest and, if one exists,
 * shows an update dialog. checkForUpdates reads the assembly's name and version, downloads the
 * manifest, finds the application element with a matching name and compares the versions part by
 * part. Any exception is shown in a message box rather than thrown.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;

namespace Suction
{
    class UpdateClient
    {
        public void checkForUpdates()
        {
            try
            {
                // first we'll get the version number
                Version thisVersionTmp = Assembly.GetExecutingAssembly().GetName().Version;
                int thisMaj = thisVersionTmp.Major;
                int thisMin = thisVersionTmp.Minor;
                int thisBuild = thisVersionTmp.Build;

                // Only major, minor and build are used, here and in the comparison below, so the
                // revision number is ignored.
                string thisVersion = thisMaj + "." + thisMin + "." + thisBuild;
                string appName = Assembly.GetExecutingAssembly().GetName().Name;

                WebClient client = new WebClient();
                // The user-agent sends the assembly name and version, for example "name 1.2.3
                // Update Client".
                client.Headers.Add("user-agent", appName + " " + thisVersion + " Update Client");
                Stream strm = client.OpenRead("http://updates.example/apps/appversion_manifest.xml");

                // next we'll load manifest
                XmlDocument appVerXML = new XmlDocument();
                // A null resolver keeps the loader from fetching external resources that the
                // manifest refers to.
                appVerXML.XmlResolver = null;
                using (client)
                using (strm)
                {
                    appVerXML.Load(strm);
                }

                // store appversion data in nodelist
                XmlNodeList UpgradesList = appVerXML.GetElementsByTagName("application");

                // read nodes of the list
                foreach (XmlNode UpgradeItem in UpgradesList)
                {
                    if (UpgradeItem["name"].InnerText == appName)
                    {
                        string newVersionTmp = UpgradeItem["version"].InnerText;
                        string[] versionParts = newVersionTmp.Split('.');
                        // Each part must parse as an integer and at least three parts are needed,
                        // or an exception is thrown and caught below.
                        int[] newVersion = Array.ConvertAll<string, int>(versionParts, s => Convert.ToInt32(s));

                        // now we'll compare the current version numbers with the new
                        // compare the major, minor and build each so we can show the update dialog if any single one is updated
                        if (newVersion[2] > thisBuild && newVersion[0] >= thisMaj && newVersion[1] >= thisMin)
                        {
                            showUpdateDialog(thisVersion, newVersionTmp, appName);
                            // Returning here shows at most one dialog, even if later elements also
                            // match.
                            return;
                        }
                        else if (newVersion[1] > thisMin && newVersion[0] >= thisMaj)
                        {
                            showUpdateDialog(thisVersion, newVersionTmp, appName);
                            return;
                        }
                        else if (newVersion[0] > thisMaj)
                        {
                            showUpdateDialog(thisVersion, newVersionTmp, appName);
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Could not check for updates:\r\n" + e.Message, "Error in Update Client", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        // create an update dialog form instance
        private void showUpdateDialog(string thisVer, string newVer, string appName)
        {
            UpdateForm update = new UpdateForm(thisVer, newVer, appName);
            // ShowDialog blocks until the form closes, so checkForUpdates also waits until then.
            update.ShowDialog();
        }
    }
}
