namespace Gui
{
    partial class ServiceAddressConfigurationStep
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceAddressConfigurationStep));
            this.lblServiceAddress = new System.Windows.Forms.Label();
            this.txtSsoServiceUrl = new System.Windows.Forms.TextBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.lblReminder = new System.Windows.Forms.Label();
            this.btnFindService = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblServiceAddress
            // 
            resources.ApplyResources(this.lblServiceAddress, "lblServiceAddress");
            this.lblServiceAddress.Name = "lblServiceAddress";
            // 
            // txtSsoServiceUrl
            // 
            resources.ApplyResources(this.txtSsoServiceUrl, "txtSsoServiceUrl");
            this.txtSsoServiceUrl.Name = "txtSsoServiceUrl";
            // 
            // btnTest
            // 
            resources.ApplyResources(this.btnTest, "btnTest");
            this.btnTest.Name = "btnTest";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // lblReminder
            // 
            resources.ApplyResources(this.lblReminder, "lblReminder");
            this.lblReminder.Name = "lblReminder";
            // 
            // btnFindService
            // 
            resources.ApplyResources(this.btnFindService, "btnFindService");
            this.btnFindService.Name = "btnFindService";
            this.btnFindService.UseVisualStyleBackColor = true;
            this.btnFindService.Click += new System.EventHandler(this.btnFindService_Click);
            // 
            // ServiceAddressConfigurationStep
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnFindService);
            this.Controls.Add(this.lblServiceAddress);
            this.Controls.Add(this.txtSsoServiceUrl);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.lblReminder);
            this.Name = "ServiceAddressConfigurationStep";
            this.MoveNext += new System.EventHandler<SharpSetup.Base.ChangeStepEventArgs>(this.ServiceAddressConfigurationStep_MoveNext);
            this.MoveBack += new System.EventHandler<SharpSetup.Base.ChangeStepEventArgs>(this.ServiceAddressConfigurationStep_MoveBack);
            this.Entering += new System.EventHandler<SharpSetup.Base.ChangeStepEventArgs>(this.ServiceAddressConfigurationStep_Entering);
            this.Controls.SetChildIndex(this.lblReminder, 0);
            this.Controls.SetChildIndex(this.btnTest, 0);
            this.Controls.SetChildIndex(this.txtSsoServiceUrl, 0);
            this.Controls.SetChildIndex(this.lblServiceAddress, 0);
            this.Controls.SetChildIndex(this.btnFindService, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblServiceAddress;
        private System.Windows.Forms.TextBox txtSsoServiceUrl;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Label lblReminder;
        private System.Windows.Forms.Button btnFindService;
    }
}
