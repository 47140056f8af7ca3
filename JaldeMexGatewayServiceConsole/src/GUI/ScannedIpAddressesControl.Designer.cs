namespace JaldeMex.GatewayServiceConsole.GUI
{
   partial class ScannedIpAddressesControl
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScannedIpAddressesControl));
         this.cmbIpAddress3 = new System.Windows.Forms.ComboBox();
         this.cmbIpAddress2 = new System.Windows.Forms.ComboBox();
         this.cmbIpAddress1 = new System.Windows.Forms.ComboBox();
         this.chkScanAllIpAddresses = new System.Windows.Forms.CheckBox();
         this.chkIpAddress3 = new System.Windows.Forms.CheckBox();
         this.chkIpAddress2 = new System.Windows.Forms.CheckBox();
         this.chkIpAddress1 = new System.Windows.Forms.CheckBox();
         this.SuspendLayout();
         // 
         // cmbIpAddress3
         // 
         resources.ApplyResources(this.cmbIpAddress3, "cmbIpAddress3");
         this.cmbIpAddress3.DropDownWidth = 500;
         this.cmbIpAddress3.FormattingEnabled = true;
         this.cmbIpAddress3.Name = "cmbIpAddress3";
         this.cmbIpAddress3.DropDown += new System.EventHandler(this.OnIpAddressComboBoxDropDown);
         this.cmbIpAddress3.SelectedIndexChanged += new System.EventHandler(this.OnIpAddressComboBoxSelectedIndexChanged);
         this.cmbIpAddress3.TextChanged += new System.EventHandler(this.OnIpAddressComboBoxTextChanged);
         // 
         // cmbIpAddress2
         // 
         resources.ApplyResources(this.cmbIpAddress2, "cmbIpAddress2");
         this.cmbIpAddress2.DropDownWidth = 500;
         this.cmbIpAddress2.FormattingEnabled = true;
         this.cmbIpAddress2.Name = "cmbIpAddress2";
         this.cmbIpAddress2.DropDown += new System.EventHandler(this.OnIpAddressComboBoxDropDown);
         this.cmbIpAddress2.SelectedIndexChanged += new System.EventHandler(this.OnIpAddressComboBoxSelectedIndexChanged);
         this.cmbIpAddress2.TextChanged += new System.EventHandler(this.OnIpAddressComboBoxTextChanged);
         // 
         // cmbIpAddress1
         // 
         resources.ApplyResources(this.cmbIpAddress1, "cmbIpAddress1");
         this.cmbIpAddress1.DropDownWidth = 500;
         this.cmbIpAddress1.FormattingEnabled = true;
         this.cmbIpAddress1.Name = "cmbIpAddress1";
         this.cmbIpAddress1.DropDown += new System.EventHandler(this.OnIpAddressComboBoxDropDown);
         this.cmbIpAddress1.SelectedIndexChanged += new System.EventHandler(this.OnIpAddressComboBoxSelectedIndexChanged);
         this.cmbIpAddress1.TextChanged += new System.EventHandler(this.OnIpAddressComboBoxTextChanged);
         // 
         // chkScanAllIpAddresses
         // 
         resources.ApplyResources(this.chkScanAllIpAddresses, "chkScanAllIpAddresses");
         this.chkScanAllIpAddresses.Name = "chkScanAllIpAddresses";
         this.chkScanAllIpAddresses.UseVisualStyleBackColor = true;
         this.chkScanAllIpAddresses.CheckedChanged += new System.EventHandler(this.chkScanAllIpAddresses_CheckedChanged);
         // 
         // chkIpAddress3
         // 
         resources.ApplyResources(this.chkIpAddress3, "chkIpAddress3");
         this.chkIpAddress3.Name = "chkIpAddress3";
         this.chkIpAddress3.UseVisualStyleBackColor = true;
         this.chkIpAddress3.CheckedChanged += new System.EventHandler(this.OnIpAddressCheckedChanged);
         // 
         // chkIpAddress2
         // 
         resources.ApplyResources(this.chkIpAddress2, "chkIpAddress2");
         this.chkIpAddress2.Name = "chkIpAddress2";
         this.chkIpAddress2.UseVisualStyleBackColor = true;
         this.chkIpAddress2.CheckedChanged += new System.EventHandler(this.OnIpAddressCheckedChanged);
         // 
         // chkIpAddress1
         // 
         resources.ApplyResources(this.chkIpAddress1, "chkIpAddress1");
         this.chkIpAddress1.Name = "chkIpAddress1";
         this.chkIpAddress1.UseVisualStyleBackColor = true;
         this.chkIpAddress1.CheckedChanged += new System.EventHandler(this.OnIpAddressCheckedChanged);
         // 
         // ScannedIpAddressesControl
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.cmbIpAddress3);
         this.Controls.Add(this.cmbIpAddress2);
         this.Controls.Add(this.cmbIpAddress1);
         this.Controls.Add(this.chkScanAllIpAddresses);
         this.Controls.Add(this.chkIpAddress3);
         this.Controls.Add(this.chkIpAddress2);
         this.Controls.Add(this.chkIpAddress1);
         this.Name = "ScannedIpAddressesControl";
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      private System.Windows.Forms.ComboBox cmbIpAddress3;
      private System.Windows.Forms.ComboBox cmbIpAddress2;
      private System.Windows.Forms.ComboBox cmbIpAddress1;
      private System.Windows.Forms.CheckBox chkScanAllIpAddresses;
      private System.Windows.Forms.CheckBox chkIpAddress3;
      private System.Windows.Forms.CheckBox chkIpAddress2;
      private System.Windows.Forms.CheckBox chkIpAddress1;
   }
}
