using System.Configuration.Install;

namespace ALRITRA.CustomAction
{
    partial class Installer1
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.AfterUninstall += new InstallEventHandler(this.Installer1_AfterUninstall);
            this.BeforeInstall += new InstallEventHandler(this.Installer1_BeforeInstall);
        }
    }
}
