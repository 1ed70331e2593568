/*
 * Lists the construction stages read from Stages.txt in the TALDELOR_Directory folder and exports
 * the model for the picked stage. LoadData must first store the Revit command data in static
 * fields, because the export reads them. On export, the window records the stage in
 * CurrentStage.txt and runs the floor, load-case, material, beam, column and wall steps in that
 * order. It then copies five list files from directory.dir into the TALDELOR_Directory folder.
 * Errors inside the export go only to the log, and listBox1 reports only a stage that finished.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DradaTec;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;


namespace TaldeLor_Revit_Link
{
    /// <summary>
    /// Lists the stages of Stages.txt in the solver folder and exports the picked one into
    /// Stage&lt;n&gt; of the stages' folder.
    /// </summary>
    public partial class StagesOfConstruction : Form
    {
        public static ExternalCommandData CommandData;
        public static string Mmessage;
        public static ElementSet Elements;
        /// <summary>
        /// The stages' folder, taken from the second line of Stages.txt; each export creates a
        /// Stage&lt;n&gt; folder under it.
        /// </summary>
        String StagesDir;


        /// <summary>
        /// Writes CurrentStage.txt for the picked stage, then exports as update_all_data does,
        /// with the staged forms of the folder step.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            TALDELOR_Directory dirs = new TALDELOR_Directory();
            // Rows are added in stage order, so row index 0 is stage 1; picking the third row
            // gives stage 3 and the folder StagesDir\Stage3.
            int stage = listBox2.SelectedIndex + 1;
            string stagedir = StagesDir + "\\Stage" + stage.ToString();
            // CreateDirectory does nothing when the folder already exists, so exporting a stage
            // again reuses its folder.
            System.IO.Directory.CreateDirectory(stagedir);
            // This file is written and closed before the export starts and outside the try block,
            // so an I/O error here is not caught by the log handler below.
            StreamWriter current = new StreamWriter(dirs.Dir + "\\" + "CurrentStage.txt");
            current.WriteLine(stage.ToString());
            current.WriteLine(stagedir);
            current.Close();
            try
            {
                // Each step logs a line before and after it runs, so the last "Starting" line in
                // the log shows which step failed.
                Str.Start();
                folders_files_dir.NumFloors_Check(CommandData);
                folders_files_dir.Dir_Method_Stages(CommandData);
                Str.Log.AddLine("Output Folders and Files Directory is Determined");

                Str.Log.AddLine("Starting floor method!");
                floors.floor_method(CommandData, "1", false);
                Str.Log.AddLine("Ended Floor method");

                Str.Log.AddLine("Starting Load cases method");
                loadcases.loadcases_method(CommandData);
                Str.Log.AddLine("Ended Load cases method");

                Str.Log.AddLine("Starting Material method");
                materials.material_method(CommandData);
                Str.Log.AddLine("Ended Material method");

                Str.Log.AddLine("Starting Beams method");
                beams.beams_method(CommandData, false);
                Str.Log.AddLine("Ended Beams method");

                Str.Log.AddLine("Starting Columns method");
                columns.columns_method(CommandData);
                Str.Log.AddLine("Ended Columns method");

                Str.Log.AddLine("Starting Walls method");
                Str.clearfiles();
                walls.wallsupports_method(CommandData, "1");
                Str.Log.AddLine("Ended Walls method");

                Str.Log.AddLine("Done " + @"الحمد لله");
                Str.Log.UnLoad();

                // File.Copy without overwrite throws when the target exists, so each file is
                // deleted first; File.Delete does not throw when the file is missing.
                File.Delete(dirs.Dir + "\\" + "StructureVLConnectivity.txt");
                File.Delete(dirs.Dir + "\\" + "GenDirectories.txt");
                File.Delete(dirs.Dir + "\\" + "FloorsDirectories.txt");
                File.Delete(dirs.Dir + "\\" + "GenNames.txt");
                File.Delete(dirs.Dir + "\\" + "LCLIST");

                // If a source file is missing, File.Copy throws, the catch logs it, and the
                // success line below is not added.
                File.Copy(directory.dir + "\\" + "StructureVLConnectivity.txt", dirs.Dir + "\\" + "StructureVLConnectivity.txt");
                File.Copy(directory.dir + "\\" + "GenDirectories.txt", dirs.Dir + "\\" + "GenDirectories.txt");
                File.Copy(directory.dir + "\\" + "FloorsDirectories.txt", dirs.Dir + "\\" + "FloorsDirectories.txt");
                File.Copy(directory.dir + "\\" + "GenNames.txt", dirs.Dir + "\\" + "GenNames.txt");
                File.Copy(directory.dir + "\\" + "LCLIST", dirs.Dir + "\\" + "LCLIST");

                // Reached only when every step and every copy succeeded.
                listBox1.Items.Add("Stage " + stage.ToString() + " has been exported.");
            }
            catch (Exception ex)
            {
                // As in the other exports, the error goes only to the log.
                Str.Log.AddLine("exception happened " + ex.ToString());
                Str.Log.AddLine("Unloading error happned, and cused the program to treminate");
                Str.Log.UnLoad();
            }
        }

        /// <summary>
        /// Must be called before the export button is used, because the export reads these static
        /// fields.
        /// </summary>
        internal void LoadData(ExternalCommandData commandData, string message, ElementSet elements)
        {
            // These fields are static, so every instance of this window shares the last values
            // passed in.
            CommandData = commandData;
            Mmessage = message;
            Elements = elements;
        }

        private Label label1;
        private ListBox listBox2;
        private Button button1;
        private ListBox listBox1;

        /// <summary>
        /// Stages.txt: the stage count, the stages' folder, then a level-name line and a
        /// last-level-index line for each stage.
        /// </summary>
        public StagesOfConstruction()
        {

            InitializeComponent();

            TALDELOR_Directory dirs = new TALDELOR_Directory();
            // A missing Stages.txt makes ReadAllLines throw, so the window cannot be built.
            string[] lines = File.ReadAllLines(dirs.Dir + "\\" + "Stages.txt");
            StagesDir = lines[1];
            // The first line gives the count, and index 2 + 2i picks each level-name line,
            // skipping the last-level-index lines. For example, the lines "2", "S", "Ground", "3",
            // "Roof", "7" give the rows "Stage 1: Ground" and "Stage 2: Roof".
            for (int i = 0; i < Convert.ToInt32(lines[0]); i++)
            {
                listBox2.Items.Add("Stage " + (i + 1).ToString() + ": " + lines[2 + 2 * i]);
            }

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
            this.label1 = new System.Windows.Forms.Label();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(180, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Pick a stage, then export its text files.";
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new System.Drawing.Point(9, 30);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(220, 147);
            this.listBox2.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(9, 186);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(104, 25);
            this.button1.TabIndex = 2;
            this.button1.Text = "Export Stage";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(238, 30);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(243, 147);
            this.listBox1.TabIndex = 3;
            // 
            // StagesOfConstruction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 221);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listBox1);
            this.Name = "StagesOfConstruction";
            this.Text = "Stages of Construction";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
