namespace JaldeMex.GatewayServiceConsole.RemoteConnection
{
   partial class RemoteConnectionControl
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteConnectionControl));
         this.listViewConnections = new System.Windows.Forms.ListView();
         this.columnAddress = new System.Windows.Forms.ColumnHeader();
         this.columnPort = new System.Windows.Forms.ColumnHeader();
         this.columnState = new System.Windows.Forms.ColumnHeader();
         this.columnClients = new System.Windows.Forms.ColumnHeader();
         this.lblHostAndPort = new System.Windows.Forms.Label();
         this.txtHostAndPort = new System.Windows.Forms.TextBox();
         this.btnOpen = new System.Windows.Forms.Button();
         this.btnClose = new System.Windows.Forms.Button();
         this.btnForceClose = new System.Windows.Forms.Button();
         this.btnRefresh = new System.Windows.Forms.Button();
         this.lblStatus = new System.Windows.Forms.Label();
         this.SuspendLayout();
         // 
         // listViewConnections
         // 
         resources.ApplyResources(this.listViewConnections, "listViewConnections");
         this.listViewConnections.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnAddress,
            this.columnPort,
            this.columnState,
            this.columnClients});
         this.listViewConnections.Name = "listViewConnections";
         resources.ApplyResources(this.columnAddress, "columnAddress");
         resources.ApplyResources(this.columnPort, "columnPort");
         resources.ApplyResources(this.columnState, "columnState");
         resources.ApplyResources(this.columnClients, "columnClients");
         // 
         // lblHostAndPort
         // 
         resources.ApplyResources(this.lblHostAndPort, "lblHostAndPort");
         this.lblHostAndPort.Name = "lblHostAndPort";
         // 
         // txtHostAndPort
         // 
         resources.ApplyResources(this.txtHostAndPort, "txtHostAndPort");
         this.txtHostAndPort.Name = "txtHostAndPort";
         // 
         // btnOpen
         // 
         resources.ApplyResources(this.btnOpen, "btnOpen");
         this.btnOpen.Name = "btnOpen";
         this.btnOpen.UseVisualStyleBackColor = true;
         this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
         // 
         // btnClose
         // 
         resources.ApplyResources(this.btnClose, "btnClose");
         this.btnClose.Name = "btnClose";
         this.btnClose.UseVisualStyleBackColor = true;
         this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
         // 
         // btnForceClose
         // 
         resources.ApplyResources(this.btnForceClose, "btnForceClose");
         this.btnForceClose.Name = "btnForceClose";
         this.btnForceClose.UseVisualStyleBackColor = true;
         this.btnForceClose.Click += new System.EventHandler(this.btnForceClose_Click);
         // 
         // btnRefresh
         // 
         resources.ApplyResources(this.btnRefresh, "btnRefresh");
         this.btnRefresh.Name = "btnRefresh";
         this.btnRefresh.UseVisualStyleBackColor = true;
         this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
         // 
         // lblStatus
         // 
         resources.ApplyResources(this.lblStatus, "lblStatus");
         this.lblStatus.Name = "lblStatus";
         // 
         // RemoteConnectionControl
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.listViewConnections);
         this.Controls.Add(this.lblHostAndPort);
         this.Controls.Add(this.txtHostAndPort);
         this.Controls.Add(this.btnOpen);
         this.Controls.Add(this.btnClose);
         this.Controls.Add(this.btnForceClose);
         this.Controls.Add(this.btnRefresh);
         this.Controls.Add(this.lblStatus);
         this.Name = "RemoteConnectionControl";
         this.VisibleChanged += new System.EventHandler(this.RemoteConnectionControl_VisibleChanged);
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      private System.Windows.Forms.ListView listViewConnections;
      private System.Windows.Forms.ColumnHeader columnAddress;
      private System.Windows.Forms.ColumnHeader columnPort;
      private System.Windows.Forms.ColumnHeader columnState;
      private System.Windows.Forms.ColumnHeader columnClients;
      private System.Windows.Forms.Label lblHostAndPort;
      private System.Windows.Forms.TextBox txtHostAndPort;
      private System.Windows.Forms.Button btnOpen;
      private System.Windows.Forms.Button btnClose;
      private System.Windows.Forms.Button btnForceClose;
      private System.Windows.Forms.Button btnRefresh;
      private System.Windows.Forms.Label lblStatus;
   }
}
