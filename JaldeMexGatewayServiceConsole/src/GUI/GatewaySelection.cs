/*
 * Lists gateway sources for the user to pick one and reports the choice as a row index in
 * SelectedGatewaySourceIndex. The constructor builds a bold cell style and then fills the grid
 * with one row per source, in collection order. Sources whose file is missing get a hidden row, so
 * the row index still equals the source's position in the collection. The row of the current
 * gateway is bolded and shows its status. The Help button and F1 both lead to the same online
 * help.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JaldeMex.GatewayService;
using JaldeMex.GatewayServiceConsole.Model;
using System.Diagnostics;
using System.IO;
using System.Drawing;

namespace JaldeMex.GatewayServiceConsole.GUI
{
   public partial class GatewaySelection : Form
   {
      /// <summary>
      /// Position in the constructor's collection of the selected row; -1 until the grid reports a
      /// selection.
      /// </summary>
      public int SelectedGatewaySourceIndex;
      public GatewaySelection (IEnumerable<GatewaySource> collection, CurrentGateway currentGateway)
      {
         InitializeComponent ();
         TopMost = true;

         // Bold copy of the grid font, applied in FillDataGrid only to the current gateway's cell.
         style = new DataGridViewCellStyle ();
         style.Font = new Font (dataGridView.Font.FontFamily, dataGridView.Font.Size, FontStyle.Bold);

         SelectedGatewaySourceIndex = -1;
         FillDataGrid (ref collection, ref currentGateway);
      }

      public void FillDataGrid (ref IEnumerable<GatewaySource> collection, ref CurrentGateway currentGateway)
      {

         for (int i = 0; i < collection.Count (); i++)
         {
            var path = collection.ElementAt (i).Path;
            if (!(File.Exists (path)))
            {
               // A blank hidden row keeps row i aligned with source i: if source 1 is missing,
               // source 2 still lands in row 2.
               dataGridView.Rows.Add ();
               dataGridView.Rows [i].Visible = false;
               continue;
            }

            var versionInfo = FileVersionInfo.GetVersionInfo (path);

            var name = collection.ElementAt (i).Name + " (" + versionInfo.FileVersion + ")";
            var row = dataGridView.Rows.Add (name);

            // The path comparison ignores case. "Running" and "Stopped" are translated and any
            // other status is appended unchanged, giving "Name (version) - status".
            if (currentGateway != null && string.Compare (currentGateway.Path, path, true) == 0)
            {
               string status = currentGateway.Status;
               foreach (DataGridViewCell item in dataGridView.Rows [row].Cells)
               {
                  switch (status)
                  {
                     case "Running":
                        status = Resource.Running;
                        break;
                     case "Stopped":
                        status = Resource.Stopped;
                        break;
                  }
                  item.Value = item.Value + " - " + status;
                  item.Style.ApplyStyle (style);
               }
            }
         }
      }

      private void dataGridView_SelectionChanged (object sender, EventArgs e)
      {
         // MultiSelect is off, so the first selected row is the only one; Mono also raises the
         // event with no row selected.
         if (dataGridView.SelectedRows.Count > 0)
            SelectedGatewaySourceIndex = dataGridView.SelectedRows [0].Index;
      }

      private void btnHelp_Click (object sender, EventArgs e)
      {
         try
         {
            OpenHelp ();
         }
         catch (Exception ex)
         {
            Messages.ShowError (ex.Message);
         }
      }

      private void GatewaySelection_HelpRequested (object sender, HelpEventArgs hlpevent)
      {
         try
         {
            OnlineHelp.ShowHelp (this, 69003);
         }
         catch (Exception ex)
         {
            Messages.ShowError (ex.Message);
         }
      }

      private void dataGridView_DoubleClick (object sender, EventArgs e)
      {
         // Has the same effect as the OK button and accepts the row chosen by the selection change
         // that precedes the double-click.
         DialogResult = DialogResult.OK;
         this.Close ();
      }

      private void OpenHelp ()
      {
         // A simulated F1 raises HelpRequested, which is handled by
         // GatewaySelection_HelpRequested; btnHelp_Click reports any exception from this call.
         SendKeys.Send ("{F1}");
      }
   }
}
