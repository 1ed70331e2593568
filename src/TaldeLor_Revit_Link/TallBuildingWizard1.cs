/*
 * Runs the analysis as three buttons, each unlocking the next. The export uses the static command
 * data that LoadData stores. PLGEN.exe is run with "/a BEFiles". Revit_Tbpak_Translator.exe runs
 * next, then $BEAMSMODE$ and $RUNCONTROL$ are set up and TBPAK2.exe runs. Each button waits for
 * its process to exit before adding a line to listBox1, so the window does not respond while a
 * tool runs.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DradaTec;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;


namespace TaldeLor_Revit_Link
{
    /// <summary>
    /// The three steps of an analysis: export, BEFILES, TBPAK. FoundationOnly and WholeBuilding
    /// are this window under their own titles.
    /// </summary>
    public partial class TallBuildingWizard1 : Form
    {
        /// <summary>
        /// These fields are static, so they are shared by every instance, including subclasses such
        /// as WholeBuilding; a later LoadData call replaces the earlier values.
        /// </summary>
        public static ExternalCommandData CommandData;
        public static string Mmessage;
        public static ElementSet Elements;


        private void button1_Click(object sender, EventArgs e)
        {
            // A new export locks both later steps, so PLGEN has to run again before TBPAK can be
            // started.
            button2.Enabled = false;
            button4.Enabled = false;
            // update_all_data exports and copies the lists into the solver folder. It logs its own
            // errors and reports Succeeded either way.
            new update_all_data().Execute(CommandData, ref Mmessage, Elements);
            listBox1.Items.Add("Structural components and loading have been exported.");
            button2.Enabled = true;
        }

        /// <summary>
        /// Must be called before the export button is used, because the export reads these static
        /// fields.
        /// </summary>
        internal void LoadData(ExternalCommandData commandData, string message, ElementSet elements)
        {
            CommandData = commandData;
            Mmessage = message;
            Elements = elements;
        }


        private void button2_Click(object sender, EventArgs e)
        {
            TALDELOR_Directory dirs = new TALDELOR_Directory();
            Process process = new Process();
            // Unlike the two processes in button4_Click, no working directory is set here, so the
            // process starts in the default working directory.
            process.StartInfo.FileName = dirs.Dir + "\\PLGEN.exe";
            process.StartInfo.Arguments = "/a BEFiles";
            process.Start();
            // button4 is enabled once PLGEN exits, whatever its exit code.
            process.WaitForExit();


            listBox1.Items.Add("Boundary element files have been created for each floor.");
            button4.Enabled = true;
        }


        private void button4_Click(object sender, EventArgs e)
        {
            TALDELOR_Directory dirs = new TALDELOR_Directory();
            Process proces = new Process();
            proces.StartInfo.FileName = dirs.Dir + "\\Revit_Tbpak_Translator.exe";
            proces.StartInfo.WorkingDirectory = dirs.Dir;
            proces.StartInfo.UseShellExecute = true;

            proces.Start();
            proces.WaitForExit();


            listBox1.Items.Add("Translator has modified Revit files.");

            File.Delete(dirs.Dir + "\\" + "$BEAMSMODE$");
            System.IO.StreamWriter beamsMode = new System.IO.StreamWriter(dirs.Dir + "\\" + "$BEAMSMODE$");
            beamsMode.WriteLine("1");
            beamsMode.Close();
            listBox1.Items.Add("BEAMMODE has been modified.");

            // No $RUNCONTROL$, so TBPAK2 solves the whole structure rather than extracting
            // stiffness and loads only, as it does for the Dynamics window.
            File.Delete(dirs.Dir + "\\" + "$RUNCONTROL$");

            listBox1.Items.Add("Solving, please wait ...");


            // TBPAK2 runs from the solver folder, like the translator, and the wait keeps the
            // window blocked until it finishes.
            Process proces1 = new Process();
            proces1.StartInfo.FileName = dirs.Dir + "\\" + "TBPAK2.exe";
            proces1.StartInfo.WorkingDirectory = dirs.Dir;
            proces1.StartInfo.UseShellExecute = true;

            proces1.Start();
            proces1.WaitForExit();

            // This line is added once TBPAK2 exits; its exit code is not read.
            listBox1.Items.Add("TBPAK has run successfully and solved the structure.");
        }

        private Button button1;
        private Label label1;
        private ListBox listBox1;
        private Button button2;
        private Button button4;
        private Label label2;
        private Label label3;
        private Label label4;

        /// <summary>
        /// Steps unlock in sequence: the export enables button2, PLGEN enables button4.
        /// </summary>
        public TallBuildingWizard1()
        {

            InitializeComponent();

            // Only the export button starts enabled; button1_Click and button2_Click turn on the
            // later steps in turn.
            button2.Enabled = false;
            button4.Enabled = false;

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
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.button2 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(50, 79);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(104, 25);
            this.button1.TabIndex = 0;
            this.button1.Text = "Export Textfiles";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(209, 26);
            this.label1.TabIndex = 1;
            this.label1.Text = "The following is the process for analysis. \r\nFollow, the steps below sequentially. ";
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(238, 76);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(243, 147);
            this.listBox1.TabIndex = 2;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(50, 123);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(104, 25);
            this.button2.TabIndex = 0;
            this.button2.Text = "Create BEFILES";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(47, 185);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(108, 25);
            this.button4.TabIndex = 0;
            this.button4.Text = "Run TBPAK";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(145, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "1- Export text files for TALDELOR.";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 107);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(170, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "2- Convert and create all BEFILEs.";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 168);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(205, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "3- Run the TBPAK to solve your structure.";
            // 
            // TallBuildingWizard1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 236);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Name = "TallBuildingWizard1";
            this.Text = "Tall Building Wizard";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
