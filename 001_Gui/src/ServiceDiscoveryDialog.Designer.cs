namespace Gui
{
    partial class ServiceDiscoveryDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceDiscoveryDialog));
            this.lstServiceAddresses = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lstServiceAddresses
            // 
            resources.ApplyResources(this.lstServiceAddresses, "lstServiceAddresses");
            this.lstServiceAddresses.FormattingEnabled = true;
            this.lstServiceAddresses.Name = "lstServiceAddresses";
            this.lstServiceAddresses.SelectedIndexChanged += new System.EventHandler(this.lstServiceAddresses_SelectedIndexChanged);
            // 
            // ServiceDiscoveryDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstServiceAddresses);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServiceDiscoveryDialog";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox lstServiceAddresses;
    }
}
