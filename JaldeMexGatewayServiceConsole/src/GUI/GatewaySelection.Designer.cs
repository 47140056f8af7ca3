namespace JaldeMex.GatewayServiceConsole.GUI
{
   partial class GatewaySelection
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GatewaySelection));
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
         this.tableLayoutParent = new System.Windows.Forms.TableLayoutPanel();
         this.tableLayoutButtons = new System.Windows.Forms.TableLayoutPanel();
         this.buttonOk = new System.Windows.Forms.Button();
         this.buttonCancel = new System.Windows.Forms.Button();
         this.btnHelp = new System.Windows.Forms.Button();
         this.labelGatewayServices = new System.Windows.Forms.Label();
         this.dataGridView = new System.Windows.Forms.DataGridView();
         this.GatewayColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.tableLayoutParent.SuspendLayout();
         this.tableLayoutButtons.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
         this.SuspendLayout();
         // 
         // tableLayoutParent
         // 
         resources.ApplyResources(this.tableLayoutParent, "tableLayoutParent");
         this.tableLayoutParent.Controls.Add(this.tableLayoutButtons, 0, 2);
         this.tableLayoutParent.Controls.Add(this.labelGatewayServices, 0, 0);
         this.tableLayoutParent.Controls.Add(this.dataGridView, 0, 1);
         this.tableLayoutParent.Name = "tableLayoutParent";
         // 
         // tableLayoutButtons
         // 
         resources.ApplyResources(this.tableLayoutButtons, "tableLayoutButtons");
         this.tableLayoutButtons.Controls.Add(this.buttonOk, 0, 0);
         this.tableLayoutButtons.Controls.Add(this.buttonCancel, 1, 0);
         this.tableLayoutButtons.Controls.Add(this.btnHelp, 2, 0);
         this.tableLayoutButtons.Name = "tableLayoutButtons";
         // 
         // buttonOk
         // 
         resources.ApplyResources(this.buttonOk, "buttonOk");
         this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.buttonOk.Name = "buttonOk";
         this.buttonOk.UseVisualStyleBackColor = true;
         // 
         // buttonCancel
         // 
         resources.ApplyResources(this.buttonCancel, "buttonCancel");
         this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.buttonCancel.Name = "buttonCancel";
         this.buttonCancel.UseVisualStyleBackColor = true;
         // 
         // btnHelp
         // 
         resources.ApplyResources(this.btnHelp, "btnHelp");
         this.btnHelp.Name = "btnHelp";
         this.btnHelp.UseVisualStyleBackColor = true;
         this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
         // 
         // labelGatewayServices
         // 
         resources.ApplyResources(this.labelGatewayServices, "labelGatewayServices");
         this.labelGatewayServices.Name = "labelGatewayServices";
         // 
         // dataGridView
         // 
         this.dataGridView.AllowUserToAddRows = false;
         this.dataGridView.AllowUserToDeleteRows = false;
         this.dataGridView.AllowUserToResizeColumns = false;
         this.dataGridView.AllowUserToResizeRows = false;
         dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
         dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
         dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
         dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
         dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
         dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
         this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
         this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         this.dataGridView.ColumnHeadersVisible = false;
         this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.GatewayColumn});
         dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
         dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
         dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
         dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
         dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
         dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
         this.dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
         resources.ApplyResources(this.dataGridView, "dataGridView");
         this.dataGridView.MultiSelect = false;
         this.dataGridView.Name = "dataGridView";
         dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
         dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
         dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
         dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
         dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
         dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
         this.dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
         this.dataGridView.RowHeadersVisible = false;
         this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
         this.dataGridView.SelectionChanged += new System.EventHandler(this.dataGridView_SelectionChanged);
         this.dataGridView.DoubleClick += new System.EventHandler(this.dataGridView_DoubleClick);
         // 
         // GatewayColumn
         // 
         this.GatewayColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
         resources.ApplyResources(this.GatewayColumn, "GatewayColumn");
         this.GatewayColumn.Name = "GatewayColumn";
         this.GatewayColumn.ReadOnly = true;
         // 
         // GatewaySelection
         // 
         this.AcceptButton = this.buttonOk;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.buttonCancel;
         this.Controls.Add(this.tableLayoutParent);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "GatewaySelection";
         this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.GatewaySelection_HelpRequested);
         this.tableLayoutParent.ResumeLayout(false);
         this.tableLayoutParent.PerformLayout();
         this.tableLayoutButtons.ResumeLayout(false);
         this.tableLayoutButtons.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      private System.Windows.Forms.TableLayoutPanel tableLayoutParent;
      private System.Windows.Forms.TableLayoutPanel tableLayoutButtons;
      private System.Windows.Forms.Button buttonOk;
      private System.Windows.Forms.Button buttonCancel;
      private System.Windows.Forms.Label labelGatewayServices;
      private System.Windows.Forms.DataGridView dataGridView;
      private System.Windows.Forms.DataGridViewTextBoxColumn GatewayColumn;
      private System.Windows.Forms.DataGridViewCellStyle style;
      private System.Windows.Forms.Button btnHelp;
   }
}
