/*
 * Runs a step-by-step dynamic analysis of a Revit structural model from a Windows Forms window. It
 * exports the model to text files, then starts external solver executables in a fixed order, and
 * passes settings to them through small control files in the folder given by
 * TALDELOR_Directory.Dir. Each step enables the next one's controls: export, then BEFILE creation,
 * then stiffness extraction, then the mass and stiffness step, which opens the modal and undamped
 * time-history runs; the modal run enables the damped run. LoadData must store the Revit command
 * data before export. Save and Load copy the files listed in $DynamicFiles$ between the solver
 * folder and an "Overall Structure Files" folder under directory.dir.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DradaTec;
using TaldeLor_Revit_Link;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Media;


namespace TaldeLor_Revit_Link
{
    public partial class Dynamics : Form
    {
        public List<String> LCFilesDirectories = new List<string>();
        public String TALDELOR_newdir = null;
        private void button3_Click(object sender, EventArgs e)
        {
    
        }

        /// <summary>
        /// Builds a local list that is dropped when the method returns, and calls
        /// InitializeComponent again, which creates a new set of control objects and assigns them
        /// to the form's fields.
        /// </summary>
        private void listBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            List<string> items = new List<string>();
            InitializeComponent();
            items.Add("One");
            items.Add("Two");
            items.Add("Three");
        }

        /// <summary>
        /// Static, so the values are shared by every Dynamics instance. LoadData sets them, and
        /// button1_Click reads them when it starts the export.
        /// </summary>
        public static ExternalCommandData CommandData;
        public static string Mmessage;
        public static ElementSet Elements;
        /// <summary>
        /// Holds the lines of the most recently chosen acceleration file. Each click reads a new
        /// array into this field, so items already in EQList keep the arrays they were built with.
        /// </summary>
        String[] Acc;


        /// <summary>
        /// Starts step 1 with the stored static command data. It passes false as checkforload to
        /// the floor and beam exports.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Export(CommandData, Mmessage, Elements, false);
          
        }
        /// <summary>
        /// Step 1. Resets the control files, runs the model export methods in a fixed order, then
        /// refreshes five index files in the solver folder from directory.dir. Any exception thrown
        /// here goes to the log and not to the user. In that case button2 and button4 stay
        /// disabled, so the later steps cannot start until an export succeeds.
        /// </summary>
        private void Export(ExternalCommandData commandData, String message, ElementSet elements, bool checkforload)
        {
            TALDELOR_Directory dirs = new TALDELOR_Directory();
            try
            {
                // Locks the later steps while the export runs. Only a full run through to the end
                // enables button2 again.
                button2.Enabled = false;
                button4.Enabled = false;

                if (System.IO.File.Exists(dirs.Dir + "\\" + "Stages.txt"))
                {
                    System.IO.File.Delete(dirs.Dir + "\\" + "Stages.txt");
                }
                // File.Delete does not throw when the file is missing, so these two deletes need
                // no existence check. They reset the files that checkBox1 otherwise rewrites.
                System.IO.File.Delete(dirs.Dir + @"\" + "$GPUCONTROL$");
                System.IO.File.Delete(dirs.Dir + @"\" + "$STIFFNESSCONTROL$");


                // Both control files start at "1" after each export. Toggling checkBox1 rewrites
                // them to "2" while it is checked and back to "1" when it is cleared.
                System.IO.StreamWriter gpuControl = new System.IO.StreamWriter(dirs.Dir + @"\" + "$GPUCONTROL$");
                gpuControl.WriteLine("1");
                gpuControl.Close();

                System.IO.StreamWriter stiffnessControl = new System.IO.StreamWriter(dirs.Dir + @"\" + "$STIFFNESSCONTROL$");
                stiffnessControl.WriteLine("1");
                stiffnessControl.Close();


                // Str.Start comes before any logging, and Dir_Method comes before the export
                // methods. Each export step is bracketed by start and end log lines, so after a
                // failure the log shows the last step that was reached.
                Str.Start();
                folders_files_dir.Dir_Method(commandData);
                Str.Log.AddLine("Output Folders and Files Directory is Determined");
                Str.Log.AddLine("Starting point for loggin with :D ");

                Str.Log.AddLine("Starting floor method!");
                floors.floor_method(commandData, "1", checkforload);
                Str.Log.AddLine("Ended Floor method");
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");

                
                Str.Log.AddLine("Starting Load cases method");
                loadcases.loadcases_method(commandData);
                Str.Log.AddLine("Ended Load cases method");
                Str.Log.AddLine("--------------------------------------------------------------------------------------------------------------------------------");


                Str.Log.AddLine("Starting Material method");
                materials.material_method(commandData);
                Str.Log.AddLine("Ended Material method");
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");

                Str.Log.AddLine("Starting Beams method");
                beams.beams_method(commandData, checkforload);
                Str.Log.AddLine("Ended Beams method");
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");

                Str.Log.AddLine("Starting Columns method");
                columns.columns_method(commandData);
                Str.Log.AddLine("Ended Columns method");
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");

                Str.Log.AddLine("Starting Walls method");

                
                // Str.clearfiles runs just before the walls export, after all the other exports
                // have finished.
                Str.clearfiles();
                walls.wallsupports_method(commandData, "1");
                Str.Log.AddLine("Ended Walls method");
                Str.Log.AddLine("-------------------------------------------------------------------------------------------------------------------------------");

                Str.Log.AddLine("Done " + @"الحمد لله");
                // The log is unloaded once, on the success path here. The catch block unloads it
                // on the failure path.
                Str.Log.UnLoad();

                // The five files are deleted before the copies below. File.Copy without the
                // overwrite flag throws if the destination already exists.
                File.Delete(dirs.Dir + "\\" + "StructureVLConnectivity.txt");
                File.Delete(dirs.Dir + "\\" + "GenDirectories.txt");
                File.Delete(dirs.Dir + "\\" + "FloorsDirectories.txt");
                File.Delete(dirs.Dir + "\\" + "GenNames.txt");
                File.Delete(dirs.Dir + "\\" + "LCLIST");


                // Copies from directory.dir into the solver folder. If any source file is missing,
                // File.Copy throws, the rest are skipped, the catch block logs the exception, and
                // button2 stays disabled.
                File.Copy(directory.dir + "\\" + "StructureVLConnectivity.txt", dirs.Dir + "\\" + "StructureVLConnectivity.txt");
                File.Copy(directory.dir + "\\" + "GenDirectories.txt", dirs.Dir + "\\" + "GenDirectories.txt");
                File.Copy(directory.dir + "\\" + "FloorsDirectories.txt", dirs.Dir + "\\" + "FloorsDirectories.txt");
                File.Copy(directory.dir + "\\" + "GenNames.txt", dirs.Dir + "\\" + "GenNames.txt");
                File.Copy(directory.dir + "\\" + "LCLIST", dirs.Dir + "\\" + "LCLIST");


                 System.Media.SystemSounds.Beep.Play();
                 System.Media.SystemSounds.Question.Play();
                 MessageBox.Show("Done");
                 listBox1.Items.Add("Structural components and loading have been exported.");
                 button2.Enabled = true;
            }
            catch (Exception e)
            {
                Str.Log.AddLine("exception happened " + e.ToString());
                Str.Log.AddLine("Unloading error happned, and cused the program to treminate");
                Str.Log.UnLoad();
            }

           
        }

        /// <summary>
        /// Stores the Revit command arguments in the static fields. It must be called before
        /// button1 is clicked, or Export receives null command data.
        /// </summary>
        internal void LoadData(ExternalCommandData commandData, string message, ElementSet elements)
        {
            CommandData = commandData;
            Mmessage = message;
            Elements = elements;
        }


        /// <summary>
        /// Step 2. Runs PLGEN.exe from the solver folder with the arguments "/a BEFiles" and blocks
        /// the UI thread until it exits. It does not check the exit code, so button4 is enabled
        /// whatever the result.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            TALDELOR_Directory dirs = new TALDELOR_Directory();
            Process process = new Process();
            process.StartInfo.FileName = dirs.Dir + "\\PLGEN.exe";
            process.StartInfo.Arguments = "/a BEFiles";
            process.Start();
            process.WaitForExit();


            listBox1.Items.Add("Boundary element files have been created for each floor.");
            button4.Enabled = true;
        }


        
        /// <summary>
        /// Step 3. Runs the translator, writes the control files, then runs TBPAK2.exe; each
        /// process is awaited in turn before the next file is written. It then records the Dynamics
        /// output path and enables the inputs for step 4 and the ground-acceleration controls.
        /// </summary>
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

            // $BEAMSMODE$ is deleted and rewritten with "1". The StreamWriter would truncate the
            // file anyway, so the delete only makes the reset explicit.
            File.Delete(dirs.Dir + "\\" + "$BEAMSMODE$");
            System.IO.StreamWriter beamsMode = new System.IO.StreamWriter(dirs.Dir + "\\" + "$BEAMSMODE$");
            beamsMode.WriteLine("1");
            beamsMode.Close();
            listBox1.Items.Add("BEAMMODE has been modified.");

            File.Delete(dirs.Dir + "\\" + "$RUNCONTROL$");
            // $RUNCONTROL$ gets three lines: "2", "1", "2". It is written after the translator
            // exits and before TBPAK2 starts, so that run reads these values.
            System.IO.StreamWriter runControl = new System.IO.StreamWriter(dirs.Dir + "\\" + "$RUNCONTROL$");


            runControl.WriteLine("2");


            runControl.WriteLine("1");
            runControl.WriteLine("2");
            runControl.Close();



            listBox1.Items.Add("RUNCONTROL has been modified.");

            listBox1.Items.Add("Extracting, please wait ...");


            Process proces1 = new Process();
            proces1.StartInfo.FileName = dirs.Dir + "\\" + "TBPAK2.exe";
            proces1.StartInfo.WorkingDirectory = dirs.Dir;
            proces1.StartInfo.UseShellExecute = true;

            proces1.Start();
            proces1.WaitForExit();

            listBox1.Items.Add("TBPAK has run successfully to extract Stiffness & Loads only.");
            listBox1.Items.Add("Stiffness and Loads have been condensed.");

                        // pathin2.txt holds directory.dir plus "\Dynamics\" with a trailing
                        // backslash. CreateDirectory after it does nothing if the folder already
                        // exists.
                        StreamWriter path = new StreamWriter(dirs.Dir + "\\" + @"pathin2.txt");
            path.WriteLine(directory.dir + @"\Dynamics\");
            path.Close();

            System.IO.Directory.CreateDirectory(directory.dir + @"\Dynamics\");

            MessageBox.Show("Stiffness Matrix Ready!");
            MassDamping.Enabled = true;
            TimeHistFile.Enabled = true;
            button8.Enabled = true;
            NoOfSteps.Enabled = true;
            DampRatio.Enabled = true;
            DampTech.Enabled = true;
            DirOfVib.Enabled = true;
            TimeStep.Enabled = true;
        }

        private void button5_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void listBox2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
          
        }

        private void PLDesign_Start(object sender, EventArgs e)
        {

            TALDELOR_Directory dirs = new TALDELOR_Directory();
        }

        /// <summary>
        /// Step 4.1. Rewrites $GPUCONTROL$ from checkBox1, reruns the translator, resets
        /// $BEAMSMODE$, and deletes $RUNCONTROL$ before FreeV1-1.exe runs. Both processes are
        /// awaited in order. On return it enables the damping group, the acceleration group, and
        /// the undamped and modal buttons.
        /// </summary>
        private void button5_Click_1(object sender, EventArgs e)
        {
            TALDELOR_Directory dirs = new TALDELOR_Directory();

            listBox1.Items.Add("Step 3-A Extract Mass Matrix and Stiffness Matrix.");


            // Only $GPUCONTROL$ is rewritten here. $STIFFNESSCONTROL$ keeps the last value written
            // by export or by checkBox1.
            File.Delete(dirs.Dir + @"\" + "$GPUCONTROL$");
            if (checkBox1.Checked == true)
            {
                System.IO.StreamWriter gpuControl = new System.IO.StreamWriter(dirs.Dir + @"\" + "$GPUCONTROL$");
                gpuControl.WriteLine("2");
                gpuControl.Close();
            }
            else if (checkBox1.Checked == false)
            {
                System.IO.StreamWriter gpuControl = new System.IO.StreamWriter(dirs.Dir + @"\" + "$GPUCONTROL$");
                gpuControl.WriteLine("1");
                gpuControl.Close();
            }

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

            // Here $RUNCONTROL$ is deleted and not rewritten, which is how this run differs from
            // the stiffness-only extraction in button4_Click.
            File.Delete(dirs.Dir + "\\" + "$RUNCONTROL$");

            listBox1.Items.Add("RUNCONTROL has been Deleted.");

            listBox1.Items.Add("Solving, please wait ...");
            Process proces1 = new Process();
            proces1.StartInfo.FileName = dirs.Dir + @"\FreeV1-1.exe";
            proces1.StartInfo.WorkingDirectory = dirs.Dir;
            proces1.StartInfo.UseShellExecute = true;

            proces1.Start();
            proces1.WaitForExit();

            listBox1.Items.Add("TBPAK has run successfully and solved, Mass and Stiffness Matrcies are ready.");

            MessageBox.Show("Analysis Done!");
            groupBox1.Enabled = true;
            groupBox2.Enabled = true;
            TimeHist.Enabled = true;
            Modal_analysis.Enabled = true;
        }
        
       
        
        /// <summary>
        /// Adds one ground-acceleration record to EQList. It reads the chosen file whole, and takes
        /// the step count, time step and direction from the form as they are at click time. Nothing
        /// is parsed here; bad numbers surface only when ToStringTHDAT runs.
        /// </summary>
        private void TimeHistFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();


            fileDialog.ShowDialog();


            String filename = fileDialog.FileName;
            // A cancelled dialog leaves FileName empty, so the method returns before anything is
            // read or added.
            if (filename == "")
            {
                return;
            }
            MessageBox.Show(filename);
            Acc = File.ReadAllLines(filename);

            // Only the file name with its extension is kept; it becomes the record's Name and the
            // suffix of its TH-DAT_ file. For example, C:\eq\kobe.txt gives Name "kobe.txt" and
            // writes Dynamics\TH-DAT_kobe.txt.
            string justfilename = Path.GetFileName(filename);


            System.IO.Directory.CreateDirectory(directory.dir + @"\Dynamics\");


            AcclerationInput Input = new AcclerationInput(Acc, NoOfSteps.Text, TimeStep.Text,justfilename,DirOfVib.Text);
            EQList.Items.Add(Input);


        }

        /// <summary>
        /// Immutable record of one acceleration input; every value stays a string as typed.
        /// ToString supplies the text EQList shows, and ToStringTHDAT writes the solver input file.
        /// </summary>
        public struct AcclerationInput
        {
            public AcclerationInput(String[] Accel, String NoOfSteps, String TimeStep,String EQName, String direction)
            {
                Steps = NoOfSteps;
                TimeS = TimeStep;
                Name = EQName;
                Acc = Accel;
                DirofVib = direction;
            }

            public String Steps { get; }
            public String TimeS { get; }
            public String Name { get; }
            public String DirofVib { get; }
            public String[] Acc { get; }


            public override string ToString()
            {
                return "Name: (" + Name + "), No. of timesteps: " + Steps + " , Time step value: " + TimeS;
            }

            /// <summary>
            /// Builds and writes the solver's time-history file. The first line is the step count
            /// and time step. Then, for each entry in Str.LevelList, three rows of four numbers,
            /// with the X or Y row ending in 1 for the chosen direction. Last come every
            /// acceleration line. It overwrites any earlier file of the same name and also returns
            /// the text.
            /// </summary>
            public string ToStringTHDAT()
            {
                string writestring = "";
                writestring += Steps + " " + TimeS + "\r\n";
                string levelRows = "";
                // Convert.ToInt32 throws on a non-numeric step count. A count larger than the
                // number of acceleration lines only shows a warning; the file is still written
                // with every line that was read.
                if (Convert.ToInt32(Steps) > Acc.Length)
                {
                    MessageBox.Show("Number of steps is Inaccurate.");
                }
                // With two levels and "Y-direction", each level adds "0 0 0 0", "0 0 0 1", "0 0 0
                // 0", giving six rows. Any other direction text, including an empty one, leaves
                // both flags at 0.
                for (int i = 0; i < Str.LevelList.Count; i++)
                {
                    levelRows += "0 0 0 ";
                    if (DirofVib == "X-direction")
                    {
                        levelRows += "1\r\n";
                    }
                    else
                        levelRows += "0\r\n";

                    levelRows += "0 0 0 ";
                    if (DirofVib == "Y-direction")
                    {
                        levelRows += "1\r\n";
                    }
                    else
                        levelRows += "0\r\n";



                    levelRows += "0 0 0 0\r\n";
                }

                writestring += levelRows;

                // All acceleration lines are written, not just the first Steps of them.
                for (int i = 0; i < Acc.Length; i++)
                {

                    writestring += Acc[i] + "\r\n";
                }


                // Needs directory.dir\Dynamics to exist. button4_Click and TimeHistFile_Click both
                // create it.
                StreamWriter writer = new StreamWriter(directory.dir + "\\Dynamics\\TH-DAT_" + Name);
                writer.Write(writestring);
                writer.Close();
                return writestring;
            }



        }

        /// <summary>
        /// Replaces the text box content with the first line of the add-in's "TALDELOR
        /// directory.txt" file. An empty file makes lines[0] throw ArgumentOutOfRangeException.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            List<string> lines = File.ReadLines(@directory.revitaddin_dir + "\\" + "Addin Data" + "\\" + "TALDELOR directory.txt").ToList<string>();

            textBox1.Text = lines[0];
            textBox1.Update();
            textBox1.Refresh();
        }

        /// <summary>
        /// Lets the user pick a folder and saves its path as the whole content of the add-in's
        /// "TALDELOR directory.txt", replacing what was there. A cancelled dialog changes nothing.
        /// </summary>
        private void Browse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();


            folderDialog.RootFolder = Environment.SpecialFolder.Desktop;
            folderDialog.ShowNewFolderButton = true;
            folderDialog.Description = "Select TALDELOR Folder Directory";

            if (folderDialog.ShowDialog() != DialogResult.OK) return;
            

            // The text box is only repainted, not reloaded.
            TALDELOR_newdir = folderDialog.SelectedPath;
            StreamWriter lastpath = new StreamWriter(@directory.revitaddin_dir + "\\" + "Addin Data" + "\\" + "TALDELOR directory.txt");
            lastpath.Write(folderDialog.SelectedPath);
            lastpath.Close();
            textBox1.Update();
            textBox1.Refresh();
        }

        /// <summary>
        /// Starts the viewer from the OpenGL subfolder of the solver folder, which is also its
        /// working directory. The method does not wait for the viewer to exit.
        /// </summary>
        private void button3_Click_1(object sender, EventArgs e)
        {
            TALDELOR_Directory dirs = new TALDELOR_Directory();
            Process proces = new Process();
            proces.StartInfo.FileName = dirs.Dir + "\\OpenGL\\OpenTK Form.exe";
            proces.StartInfo.WorkingDirectory = dirs.Dir + "\\OpenGL";
           

            proces.Start();

        }

        private void label26_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keeps both control files in step with the check box: checked ("Solve on GPU") writes "2"
        /// to each, unchecked writes "1". Export later resets both to "1" even if the box stays
        /// checked.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            TALDELOR_Directory dirs = new TALDELOR_Directory();
            File.Delete(dirs.Dir + @"\" + "$GPUCONTROL$");
            if (checkBox1.Checked==true)
            {
                System.IO.StreamWriter gpuControl = new System.IO.StreamWriter(dirs.Dir + @"\" + "$GPUCONTROL$");
                gpuControl.WriteLine("2");
                gpuControl.Close();
            }
            else if (checkBox1.Checked == false)
            {
                System.IO.StreamWriter gpuControl = new System.IO.StreamWriter(dirs.Dir + @"\" + "$GPUCONTROL$");
                gpuControl.WriteLine("1");
                gpuControl.Close();
            }
            File.Delete(dirs.Dir + @"\" + "$STIFFNESSCONTROL$");
            if (checkBox1.Checked == true)
            {
                System.IO.StreamWriter stiffnessControl = new System.IO.StreamWriter(dirs.Dir + @"\" + "$STIFFNESSCONTROL$");
                stiffnessControl.WriteLine("2");
                stiffnessControl.Close();
            }
            else if (checkBox1.Checked == false)
            {
                System.IO.StreamWriter stiffnessControl = new System.IO.StreamWriter(dirs.Dir + @"\" + "$STIFFNESSCONTROL$");
                stiffnessControl.WriteLine("1");
                stiffnessControl.Close();
            }
        }

        /// <summary>
        /// Step 4.2. Writes the damping technique code and ratio to Dynamics\DampingParameters,
        /// then runs FreeV2-2.exe and waits for it. On success it enables the damped time-history
        /// button.
        /// </summary>
        private void Modal_Click(object sender, EventArgs e)
        {
            TALDELOR_Directory dirs = new TALDELOR_Directory();

            // Opening the writer here creates or empties DampingParameters before the ratio is
            // checked. That is why a rejected ratio leaves the file empty.
            StreamWriter writer2 = new StreamWriter(directory.dir + @"\Dynamics\" + "DampingParameters");
            int DampTecB;
            string writestring2 = "";
            // Exactly "Rayleigh Method" gives code 1. Any other text, including "Caughey Method"
            // or an empty selection, gives 2.
            if (DampTech.Text == "Rayleigh Method")
            {
                DampTecB = 1;
            }
            else
            {
                DampTecB = 2;
            }
            // Rejects text that does not parse as a double and any value above 1. Zero and
            // negative values pass.
            if (!double.TryParse(DampRatio.Text, out double ratio) || ratio > 1)
            {
                System.Windows.Forms.MessageBox.Show("The Damping Ratio is Inaccurate.");
                // Nothing is written and FreeV2-2 does not run.
                writer2.Close();
                return;
            }
            else
            {
                // The ratio is written as typed, not as the parsed double. For example, Rayleigh
                // with "0.05" writes the line "1 0.05".
                writestring2 = DampTecB + " "+ DampRatio.Text;
            }
            writer2.WriteLine(writestring2);
            writer2.Close();
            listBox1.Items.Add("Solving, please wait ...");
            Process proces = new Process();
            proces.StartInfo.FileName = dirs.Dir + @"\FreeV2-2.exe";
            proces.StartInfo.WorkingDirectory = dirs.Dir;
            proces.StartInfo.UseShellExecute = true;

            proces.Start();
            proces.WaitForExit();

            listBox1.Items.Add("TBPAK has run successfully and solved, Modal analysis is ready.");

           
            button5.Enabled = true;
            groupBox2.Enabled = true;
            MessageBox.Show("Analysis Done");
        }

        /// <summary>
        /// Runs the undamped solver once per EQList item in list order. Before each run it
        /// overwrites CurrentEQ with that item's Name and rewrites its TH-DAT_ file, so
        /// FreeV2-1.exe sees one earthquake at a time. With an empty list no solver runs, but the
        /// completion message is still shown.
        /// </summary>
        private void TimeHist_Click(object sender, EventArgs e)
        {
            TALDELOR_Directory dirs = new TALDELOR_Directory();


            listBox1.Items.Add("Solving, please wait ...");


            foreach (AcclerationInput Input in EQList.Items)
            {
                StreamWriter writerr1 = new StreamWriter(dirs.Dir + "\\" + "CurrentEQ");
                writerr1.WriteLine(Input.Name);
                writerr1.Close();


                Input.ToStringTHDAT();

                Process proces1 = new Process();
                proces1.StartInfo.FileName = dirs.Dir + @"\FreeV2-1.exe";
                proces1.StartInfo.WorkingDirectory = dirs.Dir;
                proces1.StartInfo.UseShellExecute = true;

                proces1.Start();
                proces1.WaitForExit();

                listBox1.Items.Add("TBPAK has run successfully and solved, Undamped Time History Analysis is ready.");

                TimeHist.Enabled = true;
                groupBox2.Enabled = true;
            }
            MessageBox.Show("Undamped Time History Analysis Done");
           
        }

        /// <summary>
        /// Same loop as TimeHist_Click, but runs FreeV3.exe for the damped analysis. It uses the
        /// DampingParameters written by Modal_Click.
        /// </summary>
        private void button5_Click_2(object sender, EventArgs e)
        {
            TALDELOR_Directory dirs = new TALDELOR_Directory();


            listBox1.Items.Add("Solving, please wait ...");


            foreach (AcclerationInput Input in EQList.Items)
            {
                StreamWriter writerr1 = new StreamWriter(dirs.Dir + "\\" + "CurrentEQ");
                writerr1.WriteLine(Input.Name);
                writerr1.Close();


                Input.ToStringTHDAT();

                Process proces1 = new Process();
                proces1.StartInfo.FileName = dirs.Dir + @"\FreeV3.exe";
                proces1.StartInfo.WorkingDirectory = dirs.Dir;
                proces1.StartInfo.UseShellExecute = true;

                proces1.Start();
                proces1.WaitForExit();

                listBox1.Items.Add("TBPAK has run successfully and solved, Damped Time History Analysis is ready.");

                TimeHist.Enabled = true;
                groupBox2.Enabled = true;
            }
            MessageBox.Show("Damped Time History Analysis Done");

        }

        /// <summary>
        /// Removes the selected record from EQList. The TH-DAT_ file it may already have written
        /// stays on disk.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            EQList.Items.Remove(EQList.SelectedItem);
        }

        /// <summary>
        /// Switches directory.dir to a folder the user picks. It then copies each file listed in
        /// $DynamicFiles$ from that folder's "Overall Structure Files" into the solver folder.
        /// Because directory.dir is shared, every later step that writes under it uses the chosen
        /// folder.
        /// </summary>
        private void LoadResults_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();


                folderDialog.RootFolder = Environment.SpecialFolder.Desktop;
                folderDialog.Description = "Get Saved Files Directory";

                folderDialog.ShowDialog();
                // A cancelled dialog normally leaves SelectedPath empty, so the method returns
                // before directory.dir is changed.
                if (folderDialog.SelectedPath == "")
                {
                    return;
                }


                directory.dir = folderDialog.SelectedPath;
                directory.LatDir = directory.dir + "\\" + "Overall Structure Files";
                TALDELOR_Directory dirs = new TALDELOR_Directory();
                string[] lines = File.ReadAllLines(dirs.Dir + "\\$DynamicFiles$");

                
                foreach (var line in lines)
                {
                    // Each $DynamicFiles$ line is a number followed by a relative path. Tokens
                    // after the first are joined back with single spaces, so "1 Mode
                    // Shapes\m1.txt" gives flag 1 and path "Mode Shapes\m1.txt". A line with no
                    // second token throws, which ends the whole load in the outer catch.
                    string relativepath = line.Split()[1];
                    for (int i=2;i< line.Split().Length;i++)
                    {
                        relativepath =  relativepath + " "+ line.Split()[i];
                    }
                    // A positive flag copies one file as named. Zero or a negative flag treats the
                    // path as a base name and copies one file per load case.
                    if (Convert.ToInt32(line.Split()[0]) > 0)
                    {
                       
                            string savedPath = directory.LatDir + "\\" + relativepath;
                            string solverPath = dirs.Dir + "\\" + relativepath;

                        try
                        {
                            // Here savedPath is the saved copy and solverPath the solver copy, so the
                            // copy runs from the saved folder into the solver folder and
                            // overwrites. An IOException, including a missing file or folder, is
                            // shown and the loop goes on. Any other exception ends the whole load
                            // in the outer catch.
                            File.Copy(savedPath, solverPath,true);
                        }
                        catch (IOException iox)
                        {
                            MessageBox.Show(iox.ToString());
                        }




                    }
                    else
                    {
                        // LCLIST is read from directory.dir. Its first line is skipped, and each
                        // later line loses its last character before it is added as an extension.
                        // For example, a line "DL1," makes base.DL1. An empty line makes Remove
                        // throw, which ends the whole load in the outer catch.
                        String[] LCLIST = File.ReadAllLines(directory.dir + "\\" + "LCLIST");
                        for (int i = 1; i < LCLIST.Length; i++)
                        {
                            string LCnameswithnoend = LCLIST[i].Remove(LCLIST[i].Length - 1);
                            string savedPath = directory.LatDir + "\\" + relativepath +"."+ LCnameswithnoend;
                            string solverPath = dirs.Dir + "\\" + relativepath + "." + LCnameswithnoend;

                            try
                            {
                                File.Copy(savedPath, solverPath,true);
                            }
                            catch (IOException iox)
                            {
                                MessageBox.Show(iox.ToString());
                            }

                        }
                    }
                }

              
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// The reverse of LoadResults: copies the files listed in $DynamicFiles$ from the solver
        /// folder into directory.dir\Overall Structure Files, overwriting existing copies. It uses
        /// whatever directory.dir holds at the time, and does not create the target folder.
        /// </summary>
        private void SaveResults_Click(object sender, EventArgs e)
        {
            try
            {
                directory.LatDir = directory.dir + "\\" + "Overall Structure Files";

                TALDELOR_Directory dirs = new TALDELOR_Directory();
                string[] lines = File.ReadAllLines(dirs.Dir + "\\$DynamicFiles$");


                foreach (var line in lines)
                {
                    string relativepath = line.Split()[1];
                    for (int i = 2; i < line.Split().Length; i++)
                    {
                        relativepath = relativepath + " " + line.Split()[i];
                    }
                    // Uses the same flag rule as LoadResults: a positive flag copies one file,
                    // otherwise one copy is made per LCLIST load case.
                    if (Convert.ToInt32(line.Split()[0]) > 0)
                    {
                        
                            string destPath = directory.LatDir + "\\" + relativepath;
                            string srcpath = dirs.Dir + "\\" + relativepath;
                        try
                        {
                            File.Copy(srcpath, destPath, true);
                        }
                        catch (IOException iox)
                        {
                            MessageBox.Show(iox.ToString());
                        }
                    }
                    else
                    {
                        // LCLIST is read again for every zero-flag line, with the same
                        // skip-first-line and drop-last-character rule as in LoadResults.
                        String[] LCLIST = File.ReadAllLines(directory.dir + "\\" + "LCLIST");
                        for (int i = 1; i < LCLIST.Length; i++)
                        {
                            string LCnameswithnoend = LCLIST[i].Remove(LCLIST[i].Length - 1);
                            string destPath = directory.LatDir + "\\" + relativepath + "." + LCnameswithnoend;
                            string srcpath = dirs.Dir + "\\" + relativepath + "." + LCnameswithnoend;
                            try
                            {
                                File.Copy(srcpath, destPath, true);
                            }
                            catch (IOException iox)
                            {
                                MessageBox.Show(iox.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// Starts MRDampGui.exe in the solver folder. The method does not wait for it, so the form
        /// stays usable while it runs.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            TALDELOR_Directory dirs = new TALDELOR_Directory();
            Process proces = new Process();
            proces.StartInfo.FileName = dirs.Dir + "\\" + "MRDampGui.exe";
            proces.StartInfo.WorkingDirectory = dirs.Dir;
            proces.StartInfo.UseShellExecute = true;

            proces.Start();

        }

        /// <summary>
        /// Toggles which program is named inv.exe. "Run CPU inv" keeps the current inv.exe as
        /// inv-gpu.exe and puts a copy of inv-cpu.exe in its place; the other state copies
        /// inv-gpu.exe back. The button label flips before the files are checked, so it changes
        /// even when the required files are missing. The button is created hidden.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            TALDELOR_Directory dirs = new TALDELOR_Directory();

            if (button6.Text== "Run CPU inv")
            {
                button6.Text = "Restore Defaults";
                if (File.Exists(dirs.Dir + "\\" + "inv.exe")&& File.Exists(dirs.Dir + "\\" + "inv-cpu.exe"))
                {
                    File.Copy(dirs.Dir + "\\" + "inv.exe", dirs.Dir + "\\" + "inv-gpu.exe",true);
                    File.Delete(dirs.Dir + "\\" + "inv.exe");
                    File.Copy(dirs.Dir + "\\" + "inv-cpu.exe", dirs.Dir + "\\" + "inv.exe", true);
                }
                else
                {
                    MessageBox.Show("Required files does not exist, Contact Administrator");
                }

               
            }
            else
            {
                button6.Text = "Run CPU inv";
                if (File.Exists(dirs.Dir + "\\" + "inv.exe") && File.Exists(dirs.Dir + "\\" + "inv-gpu.exe"))
                {
                    File.Delete(dirs.Dir + "\\" + "inv.exe");
                    File.Copy(dirs.Dir + "\\" + "inv-gpu.exe", dirs.Dir + "\\" + "inv.exe", true);
                }
                else
                {
                    MessageBox.Show("Required files does not exist, Contact Administrator");
                }
            }
        }

        /// <summary>
        /// Controls created by InitializeComponent. Several start disabled and are enabled by the
        /// step handlers as each stage completes.
        /// </summary>
        private Button button1;
        private Label label1;
        private ListBox listBox1;
        private Button button2;
        private Button button4;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label9;
        private Label label10;
        private Label label5;
        private Button MassDamping;
       
        private Label label7;
        private Label label11;
        private Label label12;
        private Button TimeHistFile;
        private Label label14;
        private Label label15;
        private TextBox NoOfSteps;
        private TextBox TimeStep;
        private TextBox DampRatio;
        private ComboBox DirOfVib;
        private ComboBox DampTech;

        private TextBox textBox1;
        private Button Browse;
        private Label label16;
        private Button button3;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private GroupBox groupBox2;
        private GroupBox groupBox1;
        private TabPage tabPage2;
        private Button button7;
        private TabPage tabPage3;
        private CheckBox checkBox1;
        private Button TimeHist;
        private Button Modal_analysis;
        private ListBox EQList;
        private Button button5;
        private Button button8;
        private Button SaveResults;
        private Button LoadResults;
        private Button button6;

        /// <summary>
        /// Disables the later steps on top of the designer settings, so export is the only first
        /// action available.
        /// </summary>
        public Dynamics()
        {

            InitializeComponent();

            button2.Enabled = false;
            button4.Enabled = false;
            MassDamping.Enabled = false;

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

        /// <summary>
        /// Creates and lays out every control and wires each Click, TextChanged and CheckedChanged
        /// event to the handlers above. It sets which controls start disabled or hidden, so the
        /// step order depends on these settings as well as on the handlers.
        /// </summary>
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
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.MassDamping = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.TimeHistFile = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.NoOfSteps = new System.Windows.Forms.TextBox();
            this.TimeStep = new System.Windows.Forms.TextBox();
            this.DampRatio = new System.Windows.Forms.TextBox();
            this.DirOfVib = new System.Windows.Forms.ComboBox();
            this.DampTech = new System.Windows.Forms.ComboBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.Browse = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.button6 = new System.Windows.Forms.Button();
            this.SaveResults = new System.Windows.Forms.Button();
            this.LoadResults = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.TimeHist = new System.Windows.Forms.Button();
            this.Modal_analysis = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button8 = new System.Windows.Forms.Button();
            this.EQList = new System.Windows.Forms.ListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.button7 = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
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
            this.label1.Size = new System.Drawing.Size(209, 39);
            this.label1.TabIndex = 1;
            this.label1.Text = "The following is the process for dynamics \r\nanalysis of a tall building on fixed " +
    "supports. \r\nFollow, the steps below sequentially. ";
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(238, 76);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(243, 95);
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
            this.button4.Location = new System.Drawing.Point(47, 203);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(108, 25);
            this.button4.TabIndex = 0;
            this.button4.Text = "Extract Stiffness";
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
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(235, 58);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 13);
            this.label9.TabIndex = 1;
            this.label9.Text = "Log of actions:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(11, 151);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(205, 13);
            this.label10.TabIndex = 1;
            this.label10.Text = "Extract Stiffness only for Dynamic Analysis";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 267);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(127, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "4- Run Dynamic Analysis.";
            // 
            // MassDamping
            // 
            this.MassDamping.Enabled = false;
            this.MassDamping.Location = new System.Drawing.Point(6, 286);
            this.MassDamping.Name = "MassDamping";
            this.MassDamping.Size = new System.Drawing.Size(206, 34);
            this.MassDamping.TabIndex = 9;
            this.MassDamping.Text = "1. Generate Condensed Stiffness and Mass matrices";
            this.MassDamping.UseVisualStyleBackColor = true;
            this.MassDamping.Click += new System.EventHandler(this.button5_Click_1);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(7, 17);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(80, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "Damping Ratio:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(7, 39);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(106, 13);
            this.label11.TabIndex = 1;
            this.label11.Text = "Damping Technique:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(8, 22);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(108, 13);
            this.label12.TabIndex = 1;
            this.label12.Text = "Direction of Vibration:";
            // 
            // TimeHistFile
            // 
            this.TimeHistFile.Enabled = false;
            this.TimeHistFile.Location = new System.Drawing.Point(31, 97);
            this.TimeHistFile.Name = "TimeHistFile";
            this.TimeHistFile.Size = new System.Drawing.Size(189, 23);
            this.TimeHistFile.TabIndex = 10;
            this.TimeHistFile.Text = "Add Ground Acceleration";
            this.TimeHistFile.UseVisualStyleBackColor = true;
            this.TimeHistFile.Click += new System.EventHandler(this.TimeHistFile_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(24, 52);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(89, 13);
            this.label14.TabIndex = 1;
            this.label14.Text = "Number of Steps:";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(8, 74);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(107, 13);
            this.label15.TabIndex = 1;
            this.label15.Text = "Time Step (seconds):";
            // 
            // NoOfSteps
            // 
            this.NoOfSteps.Enabled = false;
            this.NoOfSteps.Location = new System.Drawing.Point(132, 45);
            this.NoOfSteps.Name = "NoOfSteps";
            this.NoOfSteps.Size = new System.Drawing.Size(114, 20);
            this.NoOfSteps.TabIndex = 11;
            // 
            // TimeStep
            // 
            this.TimeStep.Enabled = false;
            this.TimeStep.Location = new System.Drawing.Point(132, 71);
            this.TimeStep.Name = "TimeStep";
            this.TimeStep.Size = new System.Drawing.Size(114, 20);
            this.TimeStep.TabIndex = 11;
            // 
            // DampRatio
            // 
            this.DampRatio.Enabled = false;
            this.DampRatio.Location = new System.Drawing.Point(132, 14);
            this.DampRatio.Name = "DampRatio";
            this.DampRatio.Size = new System.Drawing.Size(113, 20);
            this.DampRatio.TabIndex = 11;
            // 
            // DirOfVib
            // 
            this.DirOfVib.Enabled = false;
            this.DirOfVib.FormattingEnabled = true;
            this.DirOfVib.Items.AddRange(new object[] {
            "X-direction",
            "Y-direction"});
            this.DirOfVib.Location = new System.Drawing.Point(132, 19);
            this.DirOfVib.Name = "DirOfVib";
            this.DirOfVib.Size = new System.Drawing.Size(114, 21);
            this.DirOfVib.TabIndex = 12;
            // 
            // DampTech
            // 
            this.DampTech.Enabled = false;
            this.DampTech.FormattingEnabled = true;
            this.DampTech.Items.AddRange(new object[] {
            "Rayleigh Method",
            "Caughey Method"});
            this.DampTech.Location = new System.Drawing.Point(132, 36);
            this.DampTech.Name = "DampTech";
            this.DampTech.Size = new System.Drawing.Size(113, 21);
            this.DampTech.TabIndex = 12;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(238, 34);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(163, 20);
            this.textBox1.TabIndex = 13;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // Browse
            // 
            this.Browse.Location = new System.Drawing.Point(407, 33);
            this.Browse.Name = "Browse";
            this.Browse.Size = new System.Drawing.Size(75, 23);
            this.Browse.TabIndex = 14;
            this.Browse.Text = "Browse";
            this.Browse.UseVisualStyleBackColor = true;
            this.Browse.Click += new System.EventHandler(this.Browse_Click);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(235, 14);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(142, 13);
            this.label16.TabIndex = 15;
            this.label16.Text = "Browse for Installation Folder";
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(48, 492);
            this.button3.Margin = new System.Windows.Forms.Padding(2);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(107, 24);
            this.button3.TabIndex = 16;
            this.button3.Text = "OpenGL Viewer";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click_1);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(518, 725);
            this.tabControl1.TabIndex = 17;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.button6);
            this.tabPage1.Controls.Add(this.SaveResults);
            this.tabPage1.Controls.Add(this.LoadResults);
            this.tabPage1.Controls.Add(this.button5);
            this.tabPage1.Controls.Add(this.TimeHist);
            this.tabPage1.Controls.Add(this.Modal_analysis);
            this.tabPage1.Controls.Add(this.checkBox1);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.label16);
            this.tabPage1.Controls.Add(this.Browse);
            this.tabPage1.Controls.Add(this.button3);
            this.tabPage1.Controls.Add(this.textBox1);
            this.tabPage1.Controls.Add(this.button1);
            this.tabPage1.Controls.Add(this.button2);
            this.tabPage1.Controls.Add(this.button4);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.label10);
            this.tabPage1.Controls.Add(this.listBox1);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.label9);
            this.tabPage1.Controls.Add(this.MassDamping);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(510, 699);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Dynamic Analysis";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(59, 234);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(92, 23);
            this.button6.TabIndex = 25;
            this.button6.Text = "Run CPU inv";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Visible = false;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // SaveResults
            // 
            this.SaveResults.Location = new System.Drawing.Point(48, 588);
            this.SaveResults.Margin = new System.Windows.Forms.Padding(2);
            this.SaveResults.Name = "SaveResults";
            this.SaveResults.Size = new System.Drawing.Size(107, 24);
            this.SaveResults.TabIndex = 24;
            this.SaveResults.Text = "Save Results";
            this.SaveResults.UseVisualStyleBackColor = true;
            this.SaveResults.Click += new System.EventHandler(this.SaveResults_Click);
            // 
            // LoadResults
            // 
            this.LoadResults.Location = new System.Drawing.Point(48, 629);
            this.LoadResults.Margin = new System.Windows.Forms.Padding(2);
            this.LoadResults.Name = "LoadResults";
            this.LoadResults.Size = new System.Drawing.Size(107, 24);
            this.LoadResults.TabIndex = 23;
            this.LoadResults.Text = "Load Results";
            this.LoadResults.UseVisualStyleBackColor = true;
            this.LoadResults.Click += new System.EventHandler(this.LoadResults_Click);
            // 
            // button5
            // 
            this.button5.Enabled = false;
            this.button5.Location = new System.Drawing.Point(6, 434);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(206, 32);
            this.button5.TabIndex = 22;
            this.button5.Text = "3. Run Damped Time History Analysis";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click_2);
            // 
            // TimeHist
            // 
            this.TimeHist.Enabled = false;
            this.TimeHist.Location = new System.Drawing.Point(6, 333);
            this.TimeHist.Name = "TimeHist";
            this.TimeHist.Size = new System.Drawing.Size(206, 36);
            this.TimeHist.TabIndex = 21;
            this.TimeHist.Text = "2.1. Run UnDamped Time History Analysis";
            this.TimeHist.UseVisualStyleBackColor = true;
            this.TimeHist.Click += new System.EventHandler(this.TimeHist_Click);
            // 
            // Modal_analysis
            // 
            this.Modal_analysis.Enabled = false;
            this.Modal_analysis.Location = new System.Drawing.Point(6, 385);
            this.Modal_analysis.Name = "Modal_analysis";
            this.Modal_analysis.Size = new System.Drawing.Size(206, 37);
            this.Modal_analysis.TabIndex = 20;
            this.Modal_analysis.Text = "2.2. Run Modal Analysis and Generate Damping matrix";
            this.Modal_analysis.UseVisualStyleBackColor = true;
            this.Modal_analysis.Click += new System.EventHandler(this.Modal_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(24, 185);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(214, 17);
            this.checkBox1.TabIndex = 19;
            this.checkBox1.Text = "Solve on GPU (check to solve on GPU)";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button8);
            this.groupBox2.Controls.Add(this.EQList);
            this.groupBox2.Controls.Add(this.TimeStep);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.DirOfVib);
            this.groupBox2.Controls.Add(this.TimeHistFile);
            this.groupBox2.Controls.Add(this.NoOfSteps);
            this.groupBox2.Enabled = false;
            this.groupBox2.Location = new System.Drawing.Point(236, 320);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(265, 340);
            this.groupBox2.TabIndex = 18;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Ground Acceleration";
            // 
            // button8
            // 
            this.button8.Enabled = false;
            this.button8.Location = new System.Drawing.Point(26, 299);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(189, 23);
            this.button8.TabIndex = 14;
            this.button8.Text = "Remove Ground Acceleration";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.button8_Click);
            // 
            // EQList
            // 
            this.EQList.FormattingEnabled = true;
            this.EQList.Location = new System.Drawing.Point(10, 133);
            this.EQList.Name = "EQList";
            this.EQList.Size = new System.Drawing.Size(249, 160);
            this.EQList.TabIndex = 13;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.DampRatio);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.DampTech);
            this.groupBox1.Enabled = false;
            this.groupBox1.Location = new System.Drawing.Point(236, 247);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(265, 67);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Damping Properties";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.button7);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(510, 699);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "MR-Damper Control";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(6, 6);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(152, 23);
            this.button7.TabIndex = 20;
            this.button7.Text = "Run MR-Dampers";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(510, 699);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "....";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // Dynamics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 749);
            this.Controls.Add(this.tabControl1);
            this.Name = "Dynamics";
            this.Text = "Dynamic Analysis";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
