/*
 * Shows an About dialog with three tabs: product details, license terms and a list of loaded
 * assemblies. The caller must call InitData first, because that method stores the name, formatted
 * version, image and icon, and the Shown handler reads them to fill every tab. For the terms tab,
 * two dictionaries map localized display strings to embedded RTF resource names. Choosing an item
 * in a combo box looks up its resource and loads it into a read-only rich text box. Most failures
 * are swallowed, but errors while loading a terms document are shown in a message box.
 */
using JaldeMex.GatewayServiceTrayApplication.GUI.AboutBox;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace JaldeMex.GatewayServiceTrayApplication.GUI.AboutBox
{
	public class AboutForm : Form
	{
		/// <summary>
		/// Set only by InitData. It is used for the window caption (trimmed), the name label and
		/// the technical tab heading.
		/// </summary>
		private string toolName;

		/// <summary>
		/// Holds the formatted display text built by InitData, such as "V1.0", not a Version
		/// object.
		/// </summary>
		private string toolVersion;

		private Image toolImage;

		private Icon toolIcon;

		/// <summary>
		/// Prefix for manifest resource names in the executing assembly. Appending a file name
		/// gives the full name, for example the prefix followed by "china.rtf".
		/// </summary>
		private const string RESOURCES_BASE_URL = "JaldeMex.GatewayServiceTrayApplication.Resources.";

		private IContainer components;

		private TabControl tbAboutTab;

		private TabPage tabGeneral;

		private TabPage tabTerms;

		private TabPage tabTechnicalInfo;

		private TabPage tabPage3;

		private TabPage tabPage4;

		private LinkLabel lnkZallanex;

		private Button btnOK;

		private PictureBox picLogo;

		private Label label1;

		private PictureBox picToolImage;

		private Label lblCopyright3S;

		private Label lblCoDeSys;

		private Label lblPortions;

		private Label lblZallanexRights;

		private Label lblCopyright;

		private Label lblToolVersion;

		private Label lblToolName;

		private RichTextBox rtbGeneralTerms;

		private RichTextBox rtbCountrySpecificTerms;

		private Label lblContrySpecificTerms;

		private Label lblGeneralTerms;

		private ComboBox cbCountrySpecificTerms;

		private Label lblToolNameVersion;

		private Button btnSysteminfo;

		private ListView lstAssemblies;

		private ColumnHeader colFile;

		private ColumnHeader colDescription;

		private ColumnHeader colVersion;

		private PictureBox picCoDeSys;

		private Label lblToolVersionString;

		private RichTextBox rtbGeneralCopyright;

		private ComboBox cbGeneralTerms;

		/// <summary>
		/// Maps each country combo item's text to its manifest resource name. It is filled only in
		/// InitializeLicenseAgreementTab.
		/// </summary>
		private Dictionary<string, string> countrySpecificTerms = new Dictionary<string, string>();

		/// <summary>
		/// Maps each general terms combo item's text to its EULA resource name, in the same way as
		/// the country dictionary.
		/// </summary>
		private Dictionary<string, string> generalTerms = new Dictionary<string, string>();

		public AboutForm()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// btnOK is both AcceptButton and CancelButton, so Enter and Esc also run this handler.
		/// Close ends the dialog even when the form was not shown modally.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		private void AboutForm_Shown(object sender, EventArgs e)
		{
			// The assembly list is taken once here, so assemblies loaded after the dialog opens
			// are not listed.
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			// Throws if InitData was not called first, since toolName would still be null.
			this.Text = this.toolName.Trim();
			// InitData accepts a null icon, so the form may be left without its own icon.
			base.Icon = this.toolIcon;
			this.InitializeGeneralTab(assemblies);
			// Runs on every Shown event. Adding the same keys to the dictionaries a second time
			// would throw, so the form is meant to be shown only once.
			this.InitializeLicenseAgreementTab();
			this.InitializeTechnicalTab(assemblies);
		}

		/// <summary>
		/// The dictionary keys and the combo box items are the same localized strings. Each pair
		/// must be added together, or the lookups in the selection handlers fail.
		/// </summary>
		private void InitializeLicenseAgreementTab()
		{
			this.countrySpecificTerms.Add(AboutFormResource.CountrySpecificTermsAustralia, RESOURCES_BASE_URL + "australia.rtf");
			this.countrySpecificTerms.Add(AboutFormResource.CountrySpecificTermsChina, RESOURCES_BASE_URL + "china.rtf");
			this.countrySpecificTerms.Add(AboutFormResource.CountrySpecificTermsGermany, RESOURCES_BASE_URL + "germany.rtf");
			this.generalTerms.Add(AboutFormResource.GeneralTermsEnglish, RESOURCES_BASE_URL + "EULA_en.rtf");
			this.generalTerms.Add(AboutFormResource.GeneralTermsFrench, RESOURCES_BASE_URL + "EULA_fr.rtf");
			this.generalTerms.Add(AboutFormResource.GeneralTermsGerman, RESOURCES_BASE_URL + "EULA_de.rtf");
			this.generalTerms.Add(AboutFormResource.GeneralTermsItalian, RESOURCES_BASE_URL + "EULA_it.rtf");
			this.generalTerms.Add(AboutFormResource.GeneralTermsSpanish, RESOURCES_BASE_URL + "EULA_es.rtf");
			this.generalTerms.Add(AboutFormResource.GeneralTermsPortuguese, RESOURCES_BASE_URL + "EULA_pt.rtf");
			this.generalTerms.Add(AboutFormResource.GeneralTermsChinese, RESOURCES_BASE_URL + "EULA_chi.rtf");
			this.cbCountrySpecificTerms.Items.Add(AboutFormResource.CountrySpecificTermsAustralia);
			this.cbCountrySpecificTerms.Items.Add(AboutFormResource.CountrySpecificTermsChina);
			this.cbCountrySpecificTerms.Items.Add(AboutFormResource.CountrySpecificTermsGermany);
			this.cbGeneralTerms.Items.Add(AboutFormResource.GeneralTermsEnglish);
			this.cbGeneralTerms.Items.Add(AboutFormResource.GeneralTermsFrench);
			this.cbGeneralTerms.Items.Add(AboutFormResource.GeneralTermsGerman);
			this.cbGeneralTerms.Items.Add(AboutFormResource.GeneralTermsItalian);
			this.cbGeneralTerms.Items.Add(AboutFormResource.GeneralTermsSpanish);
			this.cbGeneralTerms.Items.Add(AboutFormResource.GeneralTermsPortuguese);
			this.cbGeneralTerms.Items.Add(AboutFormResource.GeneralTermsChinese);
			// Setting the index raises SelectedIndexChanged, which loads the first document
			// straight away.
			this.cbCountrySpecificTerms.SelectedIndex = 0;
			this.cbGeneralTerms.SelectedIndex = 0;
		}

		/// <summary>
		/// An assembly whose details cannot be read is skipped so that the rest of the list still
		/// fills.
		/// </summary>
		private void InitializeTechnicalTab(Assembly[] assemblies)
		{
			// Heading for the technical tab. For example, a name of "Tool" and a version of "V1.0"
			// give "Tool V1.0".
			this.lblToolNameVersion.Text = this.toolName + " " + this.toolVersion;
			foreach (Assembly assembly in assemblies)
			{
				try
				{
					AssemblyInfos assemblyInfos = new AssemblyInfos(assembly);
					ListViewItem listViewItem = new ListViewItem();
					// CodeBase is a file URI. Path.GetFileName keeps only the part after the last
					// separator.
					listViewItem.Text = Path.GetFileName(assembly.CodeBase);
					// Subitems must be added in column order: file, description, then version.
					listViewItem.SubItems.Add(assemblyInfos.Description);
					listViewItem.SubItems.Add(assemblyInfos.Version);
					// The list view sorts ascending by item text, so rows appear ordered by file
					// name, not by load order.
					this.lstAssemblies.Items.Add(listViewItem);
				}
				catch (Exception)
				{
				}
			}
		}

		private void InitializeGeneralTab(Assembly[] assemblies)
		{
			// GetEntryAssembly returns null when the code is not started from a managed
			// executable, so the executing assembly is used instead.
			Assembly executingAssembly = Assembly.GetEntryAssembly();
			if (executingAssembly == null)
			{
				executingAssembly = Assembly.GetExecutingAssembly();
			}
			AssemblyInfos assemblyInfos = new AssemblyInfos(executingAssembly);
			this.picToolImage.Image = this.toolImage;
			this.lblCopyright.Text = assemblyInfos.Copyright;
			this.lblToolName.Text = this.toolName;
			this.lblToolVersionString.Text = this.toolVersion;
			this.lblCopyright3S.Text = assemblyInfos.Copyright;
			try
			{
				// A missing resource yields a null stream, and LoadFile then throws. The catch
				// leaves the box empty in that case.
				using (Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(RESOURCES_BASE_URL + "copyright.rtf"))
				{
					// LoadFile replaces whatever the box held before.
					this.rtbGeneralCopyright.LoadFile(manifestResourceStream, RichTextBoxStreamType.RichText);
				}
			}
			catch (Exception)
			{
			}
		}

		private void lnkZallanex_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// A failure to open the link is ignored.
				Process.Start("http://www.vendor.example");
			}
			catch (Exception)
			{
			}
		}

		private void cbGeneralTerms_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// SelectedIndex is -1 when nothing is chosen, so there is no item to look up.
				if (this.cbGeneralTerms.SelectedIndex != -1)
				{
					// The item text is the same localized string used as the dictionary key, so
					// the lookup depends on that text matching exactly.
					string itemname = this.cbGeneralTerms.SelectedItem.ToString();
					// Throws KeyNotFoundException if the item text has no matching entry. The
					// catch below turns that into a message box.
					string resourcename = this.generalTerms[itemname];
					using (Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourcename))
					{
						// Each selection replaces the previous document, so switching language
						// swaps the displayed terms.
						this.rtbGeneralTerms.LoadFile(manifestResourceStream, RichTextBoxStreamType.RichText);
					}
				}
			}
			catch (Exception ex)
			{
				// Lookup or load errors reach the user only as the exception message.
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Works like the general terms handler, but uses the country dictionary and the country
		/// text box.
		/// </summary>
		private void cbCountrySpecificTerms_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.cbCountrySpecificTerms.SelectedIndex != -1)
				{
					string itemname = this.cbCountrySpecificTerms.SelectedItem.ToString();
					// Same rule as the general handler: the item text must exist as a key in
					// countrySpecificTerms.
					string resourcename = this.countrySpecificTerms[itemname];
					using (Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourcename))
					{
						this.rtbCountrySpecificTerms.LoadFile(manifestResourceStream, RichTextBoxStreamType.RichText);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void btnSysteminfo_Click(object sender, EventArgs e)
		{
			try
			{
				// Failure to start the program is ignored, and the button then does nothing.
				Process.Start("msinfo32.exe");
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Requires a non-empty name and non-null versions and image. The icon may be null.
		/// </summary>
		public void InitData(string toolName, Version coreVersion, Version informationalVersion, Image toolImage, Icon toolIcon)
		{
			// An empty name is rejected as well as a null one, because the Shown handler trims and
			// displays it.
			if (string.IsNullOrEmpty(toolName))
			{
				throw new ArgumentException("toolName");
			}
			if (coreVersion == null)
			{
				throw new ArgumentNullException("coreVersion");
			}
			if (informationalVersion == null)
			{
				throw new ArgumentNullException("informationalVersion");
			}
			if (toolImage == null)
			{
				throw new ArgumentNullException("toolImage");
			}
			// Core version 9999.0.0.0 marks a development build. For example, informational 1.0
			// gives "V1.0 (Development Version)".
			if (coreVersion == new Version(9999, 0, 0, 0))
			{
				this.toolVersion = $"V{informationalVersion.ToString()} (Development Version)";
			}
			else
			{
				this.toolVersion = $"V{informationalVersion.ToString()}";
			}
			// Fields are assigned only after every check passes. A call that throws leaves any
			// earlier values unchanged.
			this.toolName = toolName;
			this.toolIcon = toolIcon;
			this.toolImage = toolImage;
		}

		/// <summary>
		/// Disposes the designer components container. Images and the icon passed in through
		/// InitData are not disposed here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls, suspends layout while adding them, and applies localized text and
		/// layout from the form's resources by control name. It also wires the event handlers. The
		/// combo handlers must be attached here, before InitializeLicenseAgreementTab sets
		/// SelectedIndex, so that the first documents load. The Shown handler attached here is what
		/// fills the tabs.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(AboutForm));
			this.tbAboutTab = new TabControl();
			this.tabGeneral = new TabPage();
			this.rtbGeneralCopyright = new RichTextBox();
			this.picCoDeSys = new PictureBox();
			this.lblCopyright3S = new Label();
			this.lblCoDeSys = new Label();
			this.lblPortions = new Label();
			this.lblZallanexRights = new Label();
			this.lblToolVersionString = new Label();
			this.lblCopyright = new Label();
			this.lblToolVersion = new Label();
			this.lblToolName = new Label();
			this.picToolImage = new PictureBox();
			this.tabTerms = new TabPage();
			this.cbGeneralTerms = new ComboBox();
			this.cbCountrySpecificTerms = new ComboBox();
			this.lblContrySpecificTerms = new Label();
			this.lblGeneralTerms = new Label();
			this.rtbCountrySpecificTerms = new RichTextBox();
			this.rtbGeneralTerms = new RichTextBox();
			this.tabTechnicalInfo = new TabPage();
			this.lstAssemblies = new ListView();
			this.colFile = new ColumnHeader();
			this.colDescription = new ColumnHeader();
			this.colVersion = new ColumnHeader();
			this.btnSysteminfo = new Button();
			this.lblToolNameVersion = new Label();
			this.tabPage3 = new TabPage();
			this.tabPage4 = new TabPage();
			this.lnkZallanex = new LinkLabel();
			this.btnOK = new Button();
			this.picLogo = new PictureBox();
			this.label1 = new Label();
			this.tbAboutTab.SuspendLayout();
			this.tabGeneral.SuspendLayout();
			((ISupportInitialize)this.picCoDeSys).BeginInit();
			((ISupportInitialize)this.picToolImage).BeginInit();
			this.tabTerms.SuspendLayout();
			this.tabTechnicalInfo.SuspendLayout();
			((ISupportInitialize)this.picLogo).BeginInit();
			base.SuspendLayout();
			this.tbAboutTab.Controls.Add(this.tabGeneral);
			this.tbAboutTab.Controls.Add(this.tabTerms);
			this.tbAboutTab.Controls.Add(this.tabTechnicalInfo);
			componentResourceManager.ApplyResources(this.tbAboutTab, "tbAboutTab");
			this.tbAboutTab.Name = "tbAboutTab";
			this.tbAboutTab.SelectedIndex = 0;
			this.tabGeneral.Controls.Add(this.rtbGeneralCopyright);
			this.tabGeneral.Controls.Add(this.picCoDeSys);
			this.tabGeneral.Controls.Add(this.lblCopyright3S);
			this.tabGeneral.Controls.Add(this.lblCoDeSys);
			this.tabGeneral.Controls.Add(this.lblPortions);
			this.tabGeneral.Controls.Add(this.lblZallanexRights);
			this.tabGeneral.Controls.Add(this.lblToolVersionString);
			this.tabGeneral.Controls.Add(this.lblCopyright);
			this.tabGeneral.Controls.Add(this.lblToolVersion);
			this.tabGeneral.Controls.Add(this.lblToolName);
			this.tabGeneral.Controls.Add(this.picToolImage);
			componentResourceManager.ApplyResources(this.tabGeneral, "tabGeneral");
			this.tabGeneral.Name = "tabGeneral";
			this.tabGeneral.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.rtbGeneralCopyright, "rtbGeneralCopyright");
			this.rtbGeneralCopyright.Name = "rtbGeneralCopyright";
			componentResourceManager.ApplyResources(this.picCoDeSys, "picCoDeSys");
			this.picCoDeSys.Name = "picCoDeSys";
			this.picCoDeSys.TabStop = false;
			componentResourceManager.ApplyResources(this.lblCopyright3S, "lblCopyright3S");
			this.lblCopyright3S.Name = "lblCopyright3S";
			componentResourceManager.ApplyResources(this.lblCoDeSys, "lblCoDeSys");
			this.lblCoDeSys.Name = "lblCoDeSys";
			componentResourceManager.ApplyResources(this.lblPortions, "lblPortions");
			this.lblPortions.Name = "lblPortions";
			componentResourceManager.ApplyResources(this.lblZallanexRights, "lblZallanexRights");
			this.lblZallanexRights.Name = "lblZallanexRights";
			componentResourceManager.ApplyResources(this.lblToolVersionString, "lblToolVersionString");
			this.lblToolVersionString.Name = "lblToolVersionString";
			componentResourceManager.ApplyResources(this.lblCopyright, "lblCopyright");
			this.lblCopyright.Name = "lblCopyright";
			componentResourceManager.ApplyResources(this.lblToolVersion, "lblToolVersion");
			this.lblToolVersion.Name = "lblToolVersion";
			componentResourceManager.ApplyResources(this.lblToolName, "lblToolName");
			this.lblToolName.Name = "lblToolName";
			componentResourceManager.ApplyResources(this.picToolImage, "picToolImage");
			this.picToolImage.Name = "picToolImage";
			this.picToolImage.TabStop = false;
			this.tabTerms.Controls.Add(this.cbGeneralTerms);
			this.tabTerms.Controls.Add(this.cbCountrySpecificTerms);
			this.tabTerms.Controls.Add(this.lblContrySpecificTerms);
			this.tabTerms.Controls.Add(this.lblGeneralTerms);
			this.tabTerms.Controls.Add(this.rtbCountrySpecificTerms);
			this.tabTerms.Controls.Add(this.rtbGeneralTerms);
			componentResourceManager.ApplyResources(this.tabTerms, "tabTerms");
			this.tabTerms.Name = "tabTerms";
			this.tabTerms.UseVisualStyleBackColor = true;
			this.cbGeneralTerms.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbGeneralTerms.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.cbGeneralTerms, "cbGeneralTerms");
			this.cbGeneralTerms.Name = "cbGeneralTerms";
			this.cbGeneralTerms.SelectedIndexChanged += new EventHandler(cbGeneralTerms_SelectedIndexChanged);
			this.cbCountrySpecificTerms.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbCountrySpecificTerms.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.cbCountrySpecificTerms, "cbCountrySpecificTerms");
			this.cbCountrySpecificTerms.Name = "cbCountrySpecificTerms";
			this.cbCountrySpecificTerms.SelectedIndexChanged += new EventHandler(cbCountrySpecificTerms_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.lblContrySpecificTerms, "lblContrySpecificTerms");
			this.lblContrySpecificTerms.Name = "lblContrySpecificTerms";
			componentResourceManager.ApplyResources(this.lblGeneralTerms, "lblGeneralTerms");
			this.lblGeneralTerms.Name = "lblGeneralTerms";
			this.rtbCountrySpecificTerms.BackColor = Color.White;
			componentResourceManager.ApplyResources(this.rtbCountrySpecificTerms, "rtbCountrySpecificTerms");
			this.rtbCountrySpecificTerms.Name = "rtbCountrySpecificTerms";
			this.rtbCountrySpecificTerms.ReadOnly = true;
			this.rtbGeneralTerms.BackColor = Color.White;
			componentResourceManager.ApplyResources(this.rtbGeneralTerms, "rtbGeneralTerms");
			this.rtbGeneralTerms.Name = "rtbGeneralTerms";
			this.rtbGeneralTerms.ReadOnly = true;
			this.tabTechnicalInfo.Controls.Add(this.lstAssemblies);
			this.tabTechnicalInfo.Controls.Add(this.btnSysteminfo);
			this.tabTechnicalInfo.Controls.Add(this.lblToolNameVersion);
			componentResourceManager.ApplyResources(this.tabTechnicalInfo, "tabTechnicalInfo");
			this.tabTechnicalInfo.Name = "tabTechnicalInfo";
			this.tabTechnicalInfo.UseVisualStyleBackColor = true;
			this.lstAssemblies.Columns.AddRange(new ColumnHeader[3]
			{
				this.colFile,
				this.colDescription,
				this.colVersion
			});
			this.lstAssemblies.FullRowSelect = true;
			this.lstAssemblies.GridLines = true;
			componentResourceManager.ApplyResources(this.lstAssemblies, "lstAssemblies");
			this.lstAssemblies.Name = "lstAssemblies";
			this.lstAssemblies.Sorting = SortOrder.Ascending;
			this.lstAssemblies.UseCompatibleStateImageBehavior = false;
			this.lstAssemblies.View = View.Details;
			componentResourceManager.ApplyResources(this.colFile, "colFile");
			componentResourceManager.ApplyResources(this.colDescription, "colDescription");
			componentResourceManager.ApplyResources(this.colVersion, "colVersion");
			componentResourceManager.ApplyResources(this.btnSysteminfo, "btnSysteminfo");
			this.btnSysteminfo.Name = "btnSysteminfo";
			this.btnSysteminfo.UseVisualStyleBackColor = true;
			this.btnSysteminfo.Click += new EventHandler(btnSysteminfo_Click);
			componentResourceManager.ApplyResources(this.lblToolNameVersion, "lblToolNameVersion");
			this.lblToolNameVersion.Name = "lblToolNameVersion";
			componentResourceManager.ApplyResources(this.tabPage3, "tabPage3");
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.tabPage4, "tabPage4");
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.lnkZallanex, "lnkZallanex");
			this.lnkZallanex.Name = "lnkZallanex";
			this.lnkZallanex.TabStop = true;
			this.lnkZallanex.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkZallanex_LinkClicked);
			this.btnOK.DialogResult = DialogResult.OK;
			componentResourceManager.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(btnOK_Click);
			componentResourceManager.ApplyResources(this.picLogo, "picLogo");
			this.picLogo.Name = "picLogo";
			this.picLogo.TabStop = false;
			this.label1.BorderStyle = BorderStyle.Fixed3D;
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.MinimumSize = new Size(530, 0);
			this.label1.Name = "label1";
			this.AcceptButton = this.btnOK;
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			base.Controls.Add(this.label1);
			base.Controls.Add(this.picLogo);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.lnkZallanex);
			base.Controls.Add(this.tbAboutTab);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			this.Name = "AboutForm";
			base.ShowInTaskbar = false;
			base.Shown += new EventHandler(AboutForm_Shown);
			this.tbAboutTab.ResumeLayout(false);
			this.tabGeneral.ResumeLayout(false);
			this.tabGeneral.PerformLayout();
			((ISupportInitialize)this.picCoDeSys).EndInit();
			((ISupportInitialize)this.picToolImage).EndInit();
			this.tabTerms.ResumeLayout(false);
			this.tabTerms.PerformLayout();
			this.tabTechnicalInfo.ResumeLayout(false);
			this.tabTechnicalInfo.PerformLayout();
			((ISupportInitialize)this.picLogo).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
