/*
 * Shows a text file in a read-only text box that fills the window, with both scroll bars and no
 * word wrap. The caller sets path and file_name before the form loads, and the Load handler reads
 * the whole file then.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;


namespace TaldeLor_Revit_Link
{
    /// <summary>
    /// Shows an import's log. The caller sets the folder and the file name (with its leading "/")
    /// and calls ShowDialog, which returns when the user closes the window.
    /// </summary>
    public partial class RFT_mport : Form
    {
        public string path;
        public string file_name;

        private TextBox textBox1;

        public RFT_mport()
        {
            InitializeComponent();
        }

        private void RFT_mport_Load(object sender, EventArgs e)
        {
            // The two strings are joined with nothing between them, so file_name carries its own
            // leading separator; a missing file throws here.
            textBox1.Text = File.ReadAllText(path + file_name);
        }

        private IContainer components = null;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(684, 461);
            this.textBox1.TabIndex = 0;
            this.textBox1.WordWrap = false;
            // 
            // RFT_mport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 461);
            this.Controls.Add(this.textBox1);
            this.Name = "RFT_mport";
            this.Text = "Import Log";
            this.Load += new System.EventHandler(this.RFT_mport_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
