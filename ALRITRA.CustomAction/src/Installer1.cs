/*
 * Before installation, opens an existing XML file at a fixed Program Files path, deletes its
 * /SYSINFO/Version element and saves the file. The constructor attaches both install event
 * handlers, and the uninstall handler does nothing.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Xml;

namespace ALRITRA.CustomAction
{
    [RunInstaller(true)]
    public partial class Installer1 : Installer
    {
        public Installer1()
        {
            // Attaches the BeforeInstall and AfterUninstall handlers; without this call neither
            // handler runs.
            InitializeComponent();
        }

        // Event handler for BeforeInstall event
        private void Installer1_BeforeInstall(object sender, InstallEventArgs e)
        {
            // Any failure, such as malformed XML or a locked file, is swallowed so installation
            // continues.
            try
            {
                /* Remove the Version node before execute sysinfo*/
                if (File.Exists(@"C:\Program Files\CryptoStopper\sys.xml"))
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.Load(@"C:\Program Files\CryptoStopper\sys.xml");

                    // Absolute XPath from the root; only the first matching node is removed.
                    XmlNode node = xDoc.DocumentElement.SelectSingleNode("/SYSINFO/Version");

                    if (node != null)
                    {
                        node.ParentNode.RemoveChild(node);
                    }

                    // Saves even when no node was found.
                    xDoc.Save(@"C:\Program Files\CryptoStopper\sys.xml");
                }
            }
            catch (Exception)
            {
            }
        }

        // Event handler for AfterUnInstall event
        //This event occurs after the Uninstall event.
        private void Installer1_AfterUninstall(object sender, InstallEventArgs e)
        {
        }
    }
}
