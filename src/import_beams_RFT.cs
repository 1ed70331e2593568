using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using TaldeLor_Revit_Link;
using System.Windows;
using System.Windows.Forms;


namespace DradaTec
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, so Execute must
    /// start and commit modification_2 itself before it creates any rebar, bar type or hook type.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    
    public class import_beams_RFT : IExternalCommand
    {
        /// <summary>
        /// Revit calls this entry point when the command runs. It returns Cancelled only when no
        /// file is chosen. It returns Succeeded otherwise, even when the import stopped on an
        /// error, because errors are reported only through the log. An exception thrown outside the
        /// inner try block, such as a count line that is not an integer, leaves Execute before the
        /// log is written and before the transaction is committed.
        /// </summary>
        public Autodesk.Revit.UI.Result Execute(
        ExternalCommandData commandData,
        ref string message,
        ElementSet elements)
        {
            //start standard data

            UIApplication ui_app = commandData.Application;
            // The UI document the user is working in; every bar, bar type and hook type below is
            // created in its underlying Document.
            UIDocument ui_doc = ui_app.ActiveUIDocument;
            // Used both for creating elements and for the Regenerate call that follows each
            // created bar.
            Document model = ui_doc.Document;

           
            // Keeps only elements whose structural type is Beam. The matching loop reads each of
            // them as a FamilyInstance with a location curve, so this filter decides which
            // elements are candidates at all.
            ElementStructuralTypeFilter Structural_filter = new ElementStructuralTypeFilter(StructuralType.Beam);
      
            // The collector is enumerated again for every beam record in the file, so each file
            // beam is compared against every beam in the model on every level pass.
            FilteredElementCollector beams = new FilteredElementCollector(model);

            // The transaction is created here but started only after the level names have been
            // read. One transaction holds the whole import and is committed once at the end.
            Transaction modification_2 = new Transaction(model);

            // WherePasses narrows the collector in place, so it must run before the matching loop
            // enumerates beams.
            beams.WherePasses(Structural_filter);


            //end standard data

            //Start open file dialog


            OpenFileDialog theDialog = new OpenFileDialog();
            theDialog.Title = "Slect Beams file";
            // The dialog offers only files whose extension contains BRFMT.
            theDialog.Filter = "slab file (*.BRFMT*)|*.BRFMT*";
            theDialog.FilterIndex = 2;
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so browsing for the file does not change it for the rest of the session.
            theDialog.RestoreDirectory = true;

            // Both values stay null unless the user confirms the dialog. A null Filename is the
            // cancel signal tested below.
            string Filename = null;
            string log_folder = null;

            // If the user closes or cancels the dialog, this block is skipped and Filename stays
            // null.
            if (theDialog.ShowDialog() == DialogResult.OK)
            {
                Filename = theDialog.FileName;
                // The folder of the input file; the log file is written there and its path is
                // handed to the log window at the end.
                log_folder = Convert.ToString(System.IO.Path.GetDirectoryName(theDialog.FileName));
                
            }

            // The return here happens before the transaction is started, so cancelling leaves the
            // model untouched.
            if (Filename == null)
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            //End open file dialog

            //start read input file

            List<string> log = new List<string>();
            // Every log entry starts with a 12-hour clock stamp such as [3:07:45 PM], built with
            // the same format string throughout the method.
            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] log Started");
            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Reading file " + Filename);
            List<string> file = new List<string>();
            // The whole file is loaded into a list. Every later read indexes this list at the
            // cursor x, so a file shorter than its own counts claim throws
            // ArgumentOutOfRangeException at the first missing line.
            file = File.ReadLines(Filename).ToList();
                
             

            // x is the only read cursor. Each read must advance it by exactly the lines consumed,
            // because the next field or record begins where the previous one ended.
            int x = 0;
            // kindly note that teh sequence of reading data from text file is the same in export revit

            //read number of Levels defined

            string Levels_line = file[x];
            // The first file line lists the level names separated by commas. Empty entries are
            // dropped, so "Level 1,Level 2," yields two names and a trailing comma adds nothing.
            string[] Level_names = Levels_line.Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries);

            // The number of levels is logged once, before any level is processed.
            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Found " + Level_names.Length.ToString() + " Level/s in text file");
            //End read number of Levels



            // Start modification!!!!
            modification_2.Start("BEAM Transaction" );

            // The catch block sets this flag when a beam fails. It is checked after the model-beam
            // loop and again after each level, so one failure stops all three nested loops.
            bool import_terminated = false;

            // Each pass handles one level name. x is reset to 1 inside the pass, so the material
            // and beam block is read again from the same lines for every level. Only model beams
            // whose Reference Level equals the current name can match, which is how one beam list
            // serves several levels.
            for (int j = 0; j < Level_names.Length; j++)
            {
                
                //Beam level


                string Level_name = Level_names[j];

                //Read material Defaults

                x = 1;
                // Counts are parsed with Convert.ToInt16. It throws FormatException for text that
                // is not an integer and OverflowException above 32767. This read is outside the
                // try block, so such an error ends Execute.
                int No_of_Mat_Defs = Convert.ToInt16(file[x]);

                // Counts are logged only on the first level pass, because later passes read the
                // same lines again and would only repeat them.
                if (j == 0)
                {
                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Found " + No_of_Mat_Defs.ToString() + " Material/s default in text file");
                }

                x++;
                // Each material default takes three consecutive lines, stored row by row. For
                // example, a count of 2 consumes the next 6 lines.
                string[,] Material_def_matrix = new string[No_of_Mat_Defs, 3];

                for (int i = 0; i < No_of_Mat_Defs; i++)
                {
                    for (int z = 0; z < 3; z++)
                    {
                        Material_def_matrix[i, z] = file[x];
                        x++;
                    }
                }
                //read number of beams in level

                int NO_of_Beams_in_lvl = Convert.ToInt16(file[x]);

                // NO_of_Beams_in_lvl is read from the line directly after the last
                // material-default line. Like the material count, it is logged only on the first
                // level pass.
                if (j == 0)
                {
                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Found " + NO_of_Beams_in_lvl.ToString() + " Beam/s in text file");
                }
                x++;

                //for loop for the number of beams

                log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Searching for matching beam ");

                // These two values are declared outside the model-beam loop, so they keep the last
                // value found. A model beam whose type has no parameter named "h" or "b" inherits
                // the previous beam's value.
                double H_IN = 0;
                double B_IN = 0;
                // Each iteration consumes one beam record. On a match, the record's breaks and
                // regions are read inside the try block. Otherwise the not-found branch after the
                // model loop reads and discards them, so x stays aligned either way.
                for (int BM = 0; BM < NO_of_Beams_in_lvl; BM++)
                {

                    // The flag stays "notfound" until some model beam matches this record. It
                    // decides whether the record's remaining lines must be skipped after the model
                    // loop and which closing log lines are written.
                    string found_beam_flag = "notfound";

                    //start reading beam primary data

                    string Beam_type_name = file[x];

                    // A beam's identity takes seven lines: type name, start X, start Y, end X, end
                    // Y, the value read into Beam_EP_Z_In, and section height.
                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Reading Beam  " + Beam_type_name + " identity");

                    x++;

                    //start reading beam identity to match with family instance

                    //start beam cordinates

                    double Beam_SP_X_In = Convert.ToDouble(file[x]);

                    x++;
                    double Beam_SP_Y_In = Convert.ToDouble(file[x]);

                    x++;

                    double Beam_EP_X_In = Convert.ToDouble(file[x]);

                    x++;
                    double Beam_EP_Y_In = Convert.ToDouble(file[x]);

                    x++;

                    // Beam_EP_Z_In sets the coordinate matching tolerance below: half of it plus
                    // 0.01.
                    double Beam_EP_Z_In = Convert.ToDouble(file[x]);

                    x++;
                    //end beam cordinates
                    //start beam section data

                    double Section_height_IN = Convert.ToDouble(file[x]);

                    // After this step x points at the record's section-type line. That is the
                    // first line read on a match and the first line skipped when there is none.
                    x++;

                    //end beam section data


                    //end reading stored beam identity to match and copy with family instance
                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Beam  " + Beam_type_name + "'s identity stored");

                


                    //Loop for beams in the model

                    foreach (Element e in beams)
                    {
                        //all data are stored under variable e

                        //cast beam as family instance
                        FamilyInstance Beam = e as FamilyInstance;

                        //define beam location and cordinates, rotation cordinates
                        LocationCurve Beam_Curve = Beam.Location as LocationCurve;
                        // The beam's location line. Its end points and length drive the matching
                        // and the local axis used to place every bar of this beam.
                        Curve Beam_Axis = Beam_Curve.Curve;

                    

                        //start readign beam parameters

                        string Reference_Level = null;

                        // Scans every instance parameter for one named "Reference Level". If
                        // several exist, the last one wins. If none exists, Reference_Level stays
                        // null and the beam cannot equal any level name.
                        foreach (Autodesk.Revit.DB.Parameter p in e.Parameters)
                        {
                            Definition d = p.Definition;
                            if (d.Name == "Reference Level")
                            {
                                // AsValueString gives the parameter's display text. That text is
                                // compared directly with the level names from the file.
                                Reference_Level = p.AsValueString();
                            }
                        }


                        //read beam parameters at model

                        double Beam_SP_X = Beam_Axis.GetEndPoint(0).X;
                        double Beam_SP_Y = Beam_Axis.GetEndPoint(0).Y;
                        double Beam_EP_X = Beam_Axis.GetEndPoint(1).X;
                        double Beam_EP_Y = Beam_Axis.GetEndPoint(1).Y;
                        // Only the end point's Z is kept. Every bar height below treats it as the
                        // top of the section: top bars are measured down from it, and bottom bars
                        // up from it minus h.
                        double Beam_EP_Z = Beam_Axis.GetEndPoint(1).Z;

                        // GetOrderedParameters returns the type's parameters as listed in the
                        // properties UI. Width and depth therefore come from the family type and
                        // are shared by every beam of that type.
                        IList<Autodesk.Revit.DB.Parameter> myParams = Beam.Symbol.GetOrderedParameters();
                        foreach (Autodesk.Revit.DB.Parameter p in myParams)
                        {

                            // AsDouble returns Revit internal units for lengths. H_IN and B_IN are
                            // then combined directly with cover, diameter and spacing values from
                            // the file, without any conversion.
                            if (p.Definition.Name == "h")
                            {
                                H_IN = p.AsDouble();

                            }
                        }
                        foreach (Autodesk.Revit.DB.Parameter p in myParams)
                        {

                            if (p.Definition.Name == "b")
                            {
                                B_IN = p.AsDouble();

                            }
                        }
                    



                        //end readign beam parameters

                        //draw rebar

                        double hook_angle = Math.PI / 2;

                        //Local axis and section data
                        double Local_Axis_Sin = 1;
                        // The length of the location curve. Dividing the coordinate differences by
                        // it gives the beam's unit direction in plan when the beam is level.
                        double Length = Beam_Axis.Length;
                        // Example: start (0,0), end (3,4) and length 5 give Local_Axis_Corr 0.8
                        // and Local_Axis_Cos 0.6. CORRTRANS takes these as sine and cosine, so a
                        // local Y offset moves a point at right angles to the beam in plan.
                        double Local_Axis_Corr = (Beam_EP_Y - Beam_SP_Y) / Length;
                        double Local_Axis_Cos = (Beam_EP_X - Beam_SP_X) / Length;




                        // Aliases of the type's b and h; the section width sets how far the bars
                        // and side bars spread across the beam.
                        double Beam_Width = B_IN;
                        double beam_height = H_IN;

                        //match tolerance definition


                        int match_conditions = 0;
                        // A model beam is a candidate only on the level being processed. The
                        // string comparison is exact and case-sensitive.
                        if (Level_name == Reference_Level)
                        {
                        
                            match_conditions++;
                            // Coordinates are rounded to 4 decimals before differencing, so
                            // differences below that precision do not count.
                            double Beam_SP_X_Diff = Math.Abs(Math.Round(Beam_SP_X, 4) - Math.Round(Beam_SP_X_In, 4));
                            double Beam_SP_Y_Diff = Math.Abs(Math.Round(Beam_SP_Y, 4) - Math.Round(Beam_SP_Y_In, 4));
                            double Beam_EP_X_Diff = Math.Abs(Math.Round(Beam_EP_X, 4) - Math.Round(Beam_EP_X_In, 4));
                            double Beam_EP_Y_Diff = Math.Abs(Math.Round(Beam_EP_Y, 4) - Math.Round(Beam_EP_Y_In, 4));
                            double Beam_SE_X_Flip_Diff = Math.Abs(Math.Round(Beam_EP_X, 4) - Math.Round(Beam_SP_X_In, 4));
                            double Beam_SE_Y_Flip_Diff = Math.Abs(Math.Round(Beam_EP_Y, 4) - Math.Round(Beam_SP_Y_In, 4));
                            double Beam_ES_X_Flip_Diff = Math.Abs(Math.Round(Beam_SP_X, 4) - Math.Round(Beam_EP_X_In, 4));
                            double Beam_ES_Y_Flip_Diff = Math.Abs(Math.Round(Beam_SP_Y, 4) - Math.Round(Beam_EP_Y_In, 4));
                            double Beam_Tolerance = Math.Round(Beam_EP_Z_In / 2, 4);
                        
                            // A beam matches when all four start-to-start and end-to-end
                            // differences are zero, or when each is within half of Beam_EP_Z_In
                            // plus 0.01. Example: Beam_EP_Z_In 0.3 gives 0.16, so a start X off by
                            // 0.1 still matches and one off by 0.2 does not. Only same-direction
                            // pairs enter this test, so a beam drawn from its other end is not
                            // matched through it.
                            if (((Beam_SP_X_Diff == 0 && Beam_SP_Y_Diff == 0 && Beam_EP_X_Diff == 0 && Beam_EP_Y_Diff== 0 )) ||
                               ((Beam_SP_X_Diff <= (Beam_EP_Z_In / 2) + 0.01) &&
                                (Beam_SP_Y_Diff <= (Beam_EP_Z_In / 2) + 0.01) &&
                                (Beam_EP_X_Diff <= (Beam_EP_Z_In / 2) + 0.01) &&
                                (Beam_EP_Y_Diff <= (Beam_EP_Z_In / 2) + 0.01))) 
                            {
                                log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Found match with beam " + Beam_type_name);
                                //Start beam model

                                //RFT data
                                try
                                {
                                    // Receives four values per mid-span region that has a top
                                    // layer: the start-side and end-side overlap points of its top
                                    // bar. The support top-bar pass reads this list afterwards, so
                                    // it must be filled before that pass.
                                    List<double> STIRRUPS_XY_list = new List<double>();
                                    // The flag is set before anything is read. If reading then
                                    // fails, the not-found skip is not attempted, and the catch
                                    // ends the whole import instead.
                                    found_beam_flag = "found";
                                    // The section-type line is consumed so that x moves on to the
                                    // break count that follows it.
                                    string input_beam_section_type = file[x];


                                    // read No of breaks
                                    x++;
                                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Reading breaks of " + Beam_type_name);
                                    // Break count; each break then takes three lines: name, X and
                                    // Y.
                                    int NO_OF_BREAKS = Convert.ToInt16(file[x]);
                                    x++;


                                    List<Break_Info> Breakinf = new List<Break_Info>();

                                    // Breaks are collected in file order here and sorted right
                                    // after the loop.
                                    for (int i = 0; i < NO_OF_BREAKS; i++)
                                    {
                                        Break_Info BI = new Break_Info();
                                        BI.BreakName = Convert.ToString(file[x]);
                                        x++;
                                        BI.BreakX = Convert.ToDouble(file[x]);
                                        x++;
                                        BI.BreakY = Convert.ToDouble(file[x]);
                                        x++;
                                        Breakinf.Add(BI);
                                    }
                                    // OrderBy is stable, so sorting by Y and then by X leaves the
                                    // list in X order with Y breaking ties. Later code treats the
                                    // first entry and the last entry as the beam's end supports.
                                    Breakinf = Breakinf.OrderBy(Break_Info => Break_Info.BreakY).ToList();
                                    Breakinf = Breakinf.OrderBy(Break_Info => Break_Info.BreakX).ToList();

                                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Beam  " + Beam_type_name + "'s breaks stored");




                                    SPANS Span_Data = new SPANS(Breakinf);


                                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Reading RFT for " + Beam_type_name);
                                    // Number of design regions that follow the breaks in this
                                    // record.
                                    int Desgn_region_size = Convert.ToInt16(file[x]);
                                    x++;
                                    List<Designs_Regions> O_L_Designs_Regions = new List<Designs_Regions>();


                                    for (int z = 0; z < Desgn_region_size; z++)
                                    {

                                        // The value argument is copied when the call starts, and x
                                        // is overwritten only when the constructor assigns its out
                                        // parameter at the end. The cursor therefore moves exactly
                                        // past this region's lines.
                                        Designs_Regions NDR = new Designs_Regions(x, file,Breakinf,out x);



                                        O_L_Designs_Regions.Add(NDR);

                                        // The list is sorted again after each addition. Because
                                        // OrderBy is stable, the final order is by section X with
                                        // Y breaking ties, the same ordering as the breaks.
                                        O_L_Designs_Regions = O_L_Designs_Regions.OrderBy(Designs_Regions => Designs_Regions.Section_Corrdinates.Y).ToList();
                                        O_L_Designs_Regions = O_L_Designs_Regions.OrderBy(Designs_Regions => Designs_Regions.Section_Corrdinates.X).ToList();

                                    }
                            


                                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Beam  " + Beam_type_name + "'s RFT stored");




                                    //RFT data
                                
                                    /////Modelingggggg RFT/////

                                    //Start Draw Mid span Bars  

                                    foreach(Designs_Regions REGION in O_L_Designs_Regions)
                                    { 
                                        // The mid-span pass walks the sorted regions. The later
                                        // passes depend on the lists this pass fills.
                                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Start modeling MID RFT for " + Beam_type_name);


                                        // Counts the top layers processed in this region. Only the
                                        // first top layer records overlap points, so a region adds
                                        // at most four values to STIRRUPS_XY_list.
                                        int Count = 0; 

                                        // The region is a mid-span region unless its section point
                                        // is found next to one of the beam's breaks.
                                        string SUPPORT_or_MID_Flage = "MID";
                                        //check supports or mid span

                                        foreach (Break_Info brk in Breakinf)
                                        {

                                            double Diff_checker_SPX_msp = Math.Abs(Math.Round(REGION.Section_Corrdinates.X - brk.BreakX, 5));
                                            double Diff_checker_SPY_msp = Math.Abs(Math.Round(REGION.Section_Corrdinates.Y - brk.BreakY, 5));

                                       
                                            // A region is a support when its section point lies
                                            // within 1 of some break in both X and Y. The test
                                            // here is strictly less than 1. Example: section (3.4,
                                            // 0) against break (3.0, 0) differs by 0.4 and 0, so
                                            // the region is a support and gets no mid-span bars.
                                            if(Diff_checker_SPX_msp < 1 && Diff_checker_SPY_msp < 1)
                                            {
                                                SUPPORT_or_MID_Flage = "SUPPORT";
                                            
                                            }

                                        }


                                        if(SUPPORT_or_MID_Flage == "MID")
                                        {

                                            // Each layer is drawn on its own, with its own new bar
                                            // type, bar count, spacing and height.
                                            for (int d = 0; d < REGION.No_Layers; d++)
                                            {
                                                // Position 1 is drawn as a bottom layer; any other
                                                // value goes to the top-layer branch.
                                                if ((REGION.Layers_info[d].Position) == 1)
                                                {

                                           
                                                    double Y_displacement = REGION.Covers.Bottom_Cover; //mm

                                            



                                                    // The bar count is held as a double. The loop bound
                                                    // below and the division by No_of_bars - 1 are
                                                    // therefore done in floating point.
                                                    double No_of_bars = REGION.Layers_info[d].Numbers;
                                                    double Bars_diameter = REGION.Layers_info[d].DIA;
                                                    double Mid_Rebarl_Bar_Offset = 0;
                                                    double Mid_Rebarl_Bar_Offset_space = 0;
                                                    double Mid_Rebarl_Bar_Offset_Start = 0;
                                                    double Mid_Rebarl_Bar_Offset_Y = 0;
                                                    double Mid_Rebarl_Bar_Length = 0;
                                                    double Diameter_of_stirrup = REGION.Stirrup.dia;
                                                    // A new bar type is added to the document for every
                                                    // layer and given this layer's diameter. Existing
                                                    // bar types are never looked up or reused.
                                                    RebarBarType Mid_Rebar_T_Type = RebarBarType.Create(model);


                                                    //Start modeling bot rebar
                                                    //set up variables


                                                    Mid_Rebarl_Bar_Offset = Beam_Width - (REGION.Covers.Left_Side_Cover + REGION.Covers.Right_Side_Cover + (2 * (Diameter_of_stirrup))) - (Bars_diameter);
                                                    // Mid_Rebarl_Bar_Offset, set just above, is the
                                                    // centre-to-centre distance between the two
                                                    // outermost bars: the width minus both side covers,
                                                    // two stirrup diameters and one bar diameter.
                                                    // Example: width 0.3, covers 0.025 each, stirrup
                                                    // 0.01 and bar 0.02 give 0.3 - 0.07 - 0.02 = 0.21.
                                                    Mid_Rebar_T_Type.BarDiameter = Bars_diameter;

                                                    // The spacing divides that distance into No_of_bars
                                                    // - 1 gaps; 3 bars over 0.21 gives 0.105. With one
                                                    // bar or none, the division would be by zero or by
                                                    // -1, so the whole distance is used instead.
                                                    if (!((No_of_bars == 1) || (No_of_bars == 0)))
                                                    {
                                                        Mid_Rebarl_Bar_Offset_space = Mid_Rebarl_Bar_Offset / (No_of_bars - 1);
                                                    }
                                                    else
                                                    {
                                                        Mid_Rebarl_Bar_Offset_space = Mid_Rebarl_Bar_Offset;
                                                    }

                                                    // Bar centre height equals the beam bottom (top Z
                                                    // minus h) plus the bottom cover, the stirrup
                                                    // diameter, half the bar diameter and the layer
                                                    // depth. Example: top 3.0, h 0.6, cover 0.025,
                                                    // stirrup 0.01, bar 0.02 and depth 0 give 2.445.
                                                    Mid_Rebarl_Bar_Offset_Y = Beam_EP_Z - H_IN + Y_displacement + Diameter_of_stirrup + (Bars_diameter / 2) + (REGION.Layers_info[d].Layerdepth);

                                                    Mid_Rebarl_Bar_Length = 0.0;
                                                    // The first bar sits half the spread to one side of
                                                    // the beam axis: -0.105 for a spread of 0.21. Each
                                                    // later bar steps by the spacing, so with 3 bars the
                                                    // last one lands at +0.105.
                                                    Mid_Rebarl_Bar_Offset_Start = -Mid_Rebarl_Bar_Offset / 2;

                                                    // This 4x1 buffer is shared. Each CORRTRANS
                                                    // construction overwrites it, so every result is
                                                    // copied into locals right after its call and before
                                                    // the next call.
                                                    double[,] point_global_corr_1S = new double[4, 1];

                                                    // The start of the first bar is the region's start
                                                    // break, moved sideways by the start offset and
                                                    // placed at the bar height. The constructor does its
                                                    // work by writing into the buffer.
                                                    CORRTRANS B = new CORRTRANS(0,
                                                    Mid_Rebarl_Bar_Offset_Start,
                                                    0,
                                                    REGION.Breaks.Start_Break_PTX,
                                                    REGION.Breaks.Start_Break_PTY,
                                                    Mid_Rebarl_Bar_Offset_Y,
                                                    Local_Axis_Corr,
                                                    Local_Axis_Cos,
                                                    point_global_corr_1S);
                                                    // pass bar cordinates to corr_x,_y and _z
                                                    double corr_x_1S = point_global_corr_1S[0, 0];
                                                    double corr_y_1S = point_global_corr_1S[1, 0];
                                                    double corr_z_1S = point_global_corr_1S[2, 0];

                                                    //End point of the bar

                                                    CORRTRANS E = new CORRTRANS(0,
                                                     Mid_Rebarl_Bar_Offset_Start,
                                                   0,
                                                    REGION.Breaks.End_Break_PTX,
                                                    REGION.Breaks.End_Break_PTY,
                                                    Mid_Rebarl_Bar_Offset_Y,
                                                    Local_Axis_Corr,
                                                    Local_Axis_Cos,
                                                    point_global_corr_1S);


                                                    // The end of the first bar comes from the region's
                                                    // end break with the same sideways offset, so each
                                                    // bottom bar runs the full break-to-break length of
                                                    // the region.
                                                    double corr_x_2S = point_global_corr_1S[0, 0];
                                                    double corr_y_2S = point_global_corr_1S[1, 0];
                                                    double corr_z_2S = point_global_corr_1S[2, 0];



                                                    //middle bar calc

                                                    for (int bar_no = 0; bar_no < No_of_bars; bar_no++)
                                                    {
                                                        //define start and end bar points 
                                                        if (bar_no != 0)
                                                        {
                                                            Mid_Rebarl_Bar_Offset_Start = Mid_Rebarl_Bar_Offset_Start + Mid_Rebarl_Bar_Offset_space;

                                                            // Each later bar is the previous bar moved one
                                                            // spacing at right angles to the beam axis. The
                                                            // spacing, taken as a local Y offset, is rotated by
                                                            // the axis sine and cosine and added to the previous
                                                            // start point.
                                                            CORRTRANS C = new CORRTRANS(0,
                                                             Mid_Rebarl_Bar_Offset_space,
                                                             0,
                                                             corr_x_1S,
                                                             corr_y_1S,
                                                             corr_z_1S,
                                                             Local_Axis_Corr,
                                                             Local_Axis_Cos,
                                                             point_global_corr_1S);


                                                            // The start point must be copied here, because D
                                                            // writes its result into the same buffer.
                                                            corr_x_1S = point_global_corr_1S[0, 0];
                                                            corr_y_1S = point_global_corr_1S[1, 0];
                                                            corr_z_1S = point_global_corr_1S[2, 0];


                                                            // The same sideways shift is applied to the previous
                                                            // end point.
                                                            CORRTRANS D = new CORRTRANS(0,
                                                             Mid_Rebarl_Bar_Offset_space,
                                                            0,
                                                             corr_x_2S,
                                                             corr_y_2S,
                                                             corr_z_2S,
                                                             Local_Axis_Corr,
                                                             Local_Axis_Cos,
                                                             point_global_corr_1S);




                                                            corr_x_2S = point_global_corr_1S[0, 0];
                                                            corr_y_2S = point_global_corr_1S[1, 0];
                                                            corr_z_2S = point_global_corr_1S[2, 0];

                                                            XYZ Mid_Start_Point = new XYZ(corr_x_1S, corr_y_1S, corr_z_1S);
                                                            XYZ Mid_End_Point = new XYZ(corr_x_2S, corr_y_2S, corr_z_2S);
                                                            // With a normal of (0,0,1), the straight bar lies in
                                                            // a horizontal plane at its own height.
                                                            XYZ bar_normal_middle = new XYZ(0, 0, 1);
                                                            //define bar midddle

                                                            //start middle bar modeling

                                                            Line Mid_line_bound = Line.CreateBound(Mid_Start_Point, Mid_End_Point);
                                                            List<Curve> Mid_curveArray = new List<Curve>();
                                                            Mid_curveArray.Add(Mid_line_bound);
                                                            RebarHookType Mid_rebarHookType = RebarHookType.Create(model, hook_angle, Local_Axis_Sin);
                                                            // Creates one straight bar hosted by the matched
                                                            // beam, using the new bar type. Both hook types are
                                                            // null, so no hooks are added. The final two flags
                                                            // ask Revit not to reuse an existing shape and to
                                                            // create a new shape when needed.
                                                            Rebar Mid_bar = Rebar.CreateFromCurves(model, RebarStyle.Standard, Mid_Rebar_T_Type, null, null, Beam, bar_normal_middle, Mid_curveArray, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);


                                                            // The document is regenerated after every bar, so
                                                            // each following creation call works on an updated
                                                            // model.
                                                            model.Regenerate();

                                                            //finsih middle bar modeling
                                                            //continue middle bar in loop
                                                        }
                                                        else
                                                        {
                                                            // Bar index 0 uses the two points computed before
                                                            // the loop, without any shift.
                                                            XYZ Mid_Start_Point = new XYZ(corr_x_1S, corr_y_1S, corr_z_1S);
                                                            XYZ Mid_End_Point = new XYZ(corr_x_2S, corr_y_2S, corr_z_2S);
                                                            XYZ bar_normal_middle = new XYZ(0, 0, 1);
                                                            //define bar midddle

                                                            //start middle bar modeling

                                                            Line Mid_line_bound = Line.CreateBound(Mid_Start_Point, Mid_End_Point);
                                                            List<Curve> Mid_curveArray = new List<Curve>();
                                                            Mid_curveArray.Add(Mid_line_bound);
                                                            RebarHookType Mid_rebarHookType = RebarHookType.Create(model, hook_angle, Local_Axis_Sin);
                                                            Rebar Mid_bar = Rebar.CreateFromCurves(model, RebarStyle.Standard, Mid_Rebar_T_Type, null, null, Beam, bar_normal_middle, Mid_curveArray, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);


                                                            model.Regenerate();
                                                        }


                                                    }


                                                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Start modeling " + REGION.Name + " bottom RFT at mid span for " + Beam_type_name);
                                                }
                                                else
                                                {
                                               

                                                    // Top layers are measured down from the beam's top
                                                    // using the top cover.
                                                    double Y_displacement_1 = REGION.Covers.Top_Cover; //mm

                                                    double No_of_bars = REGION.Layers_info[d].Numbers;
                                                    double Bars_diameter = REGION.Layers_info[d].DIA;
                                                    double Mid_Rebarl_Bar_Offset = 0;
                                                    double Mid_Rebarl_Bar_Offset_space = 0;
                                                    double Mid_Rebarl_Bar_Offset_Start = 0;
                                                    double Mid_Rebarl_Bar_Offset_Y = 0;
                                                    double Mid_Rebarl_Bar_Length = 0;
                                                    double Diameter_of_stirrup = REGION.Stirrup.dia;
                                                    RebarBarType Mid_Rebar_T_Type = RebarBarType.Create(model);


                                                    //Start modeling mid span top rebar
                                                    //set up variables


                                                    Mid_Rebarl_Bar_Offset = Beam_Width - (REGION.Covers.Left_Side_Cover + REGION.Covers.Right_Side_Cover + (2 * (Diameter_of_stirrup))) - (Bars_diameter);
                                                    Mid_Rebar_T_Type.BarDiameter = Bars_diameter;

                                                    if (!((No_of_bars == 1) || (No_of_bars == 0)))
                                                    {
                                                        Mid_Rebarl_Bar_Offset_space = Mid_Rebarl_Bar_Offset / (No_of_bars - 1);
                                                    }
                                                    else
                                                    {
                                                        Mid_Rebarl_Bar_Offset_space = Mid_Rebarl_Bar_Offset;
                                                    }

                                                    // Top-layer centre height equals the top Z minus the
                                                    // top cover, the stirrup diameter, half the bar
                                                    // diameter and the layer depth. Example: 3.0 - 0.025
                                                    // - 0.01 - 0.01 - 0 gives 2.955.
                                                    Mid_Rebarl_Bar_Offset_Y = Beam_EP_Z - Y_displacement_1 - (Diameter_of_stirrup) - Bars_diameter / 2 - REGION.Layers_info[d].Layerdepth;

                                                    Mid_Rebarl_Bar_Length = 0.0;
                                                    Mid_Rebarl_Bar_Offset_Start = -Mid_Rebarl_Bar_Offset / 2;



                                                    // this area is just for defining the x displacment

                                                    double Bar_Supported_Factor_X = REGION.Breaks.Start_Break_PTX - REGION.Breaks.End_Break_PTX;
                                                    // Squared differences of the region's start and end
                                                    // break coordinates; their root below is the
                                                    // region's plan length.
                                                    Bar_Supported_Factor_X = Bar_Supported_Factor_X * Bar_Supported_Factor_X;

                                                    double Bar_Supported_Factor_Y = REGION.Breaks.Start_Break_PTY - REGION.Breaks.End_Break_PTY;
                                                    Bar_Supported_Factor_Y = Bar_Supported_Factor_Y * Bar_Supported_Factor_Y;
                                                    // Example: breaks at (0,0) and (6,0) give a region
                                                    // length of 6.
                                                    double Bar_Supported_Factor_F = (Math.Sqrt(Bar_Supported_Factor_X + Bar_Supported_Factor_Y));

                                                    // Incremented once per top layer of this region; see
                                                    // the Count == 1 test below.
                                                    Count++;

                                                    double[,] point_global_corr_1S = new double[4, 1];

                                                    // The anchorage length is 60 bar diameters; for
                                                    // example, a diameter of 0.016 gives 0.96.
                                                    double Anchorage_length = 60 * Bars_diameter;
                                                    //move points towards supports at first mid ptn
                                                    double Span_third = Bar_Supported_Factor_F / 3;

                                                    // Both break points are first turned into points on
                                                    // the first bar's line, using the sideways start
                                                    // offset and the layer height. The middle third is
                                                    // then cut from the segment between them.
                                                    CORRTRANS H = new CORRTRANS(0,
                                                    Mid_Rebarl_Bar_Offset_Start,
                                                    0,
                                                    REGION.Breaks.Start_Break_PTX,
                                                    REGION.Breaks.Start_Break_PTY,
                                                    Mid_Rebarl_Bar_Offset_Y,
                                                    Local_Axis_Corr,
                                                    Local_Axis_Cos,
                                                    point_global_corr_1S);
                                                    // pass bar cordinates to corr_x,_y and _z
                                                    double Mid_Rebar_x_start = point_global_corr_1S[0, 0];
                                                    double Mid_Rebar_y_start = point_global_corr_1S[1, 0];
                                                    double corr_z_1S = point_global_corr_1S[2, 0];

                                                    CORRTRANS I = new CORRTRANS(0,
                                                    Mid_Rebarl_Bar_Offset_Start,
                                                    0,
                                                    REGION.Breaks.End_Break_PTX,
                                                    REGION.Breaks.End_Break_PTY,
                                                    Mid_Rebarl_Bar_Offset_Y,
                                                    Local_Axis_Corr,
                                                    Local_Axis_Cos,
                                                    point_global_corr_1S);

                                                    double Mid_Rebar_x_end = point_global_corr_1S[0, 0];
                                                    double Mid_Rebar_y_end = point_global_corr_1S[1, 0];
                                                    double corr_z_2S = point_global_corr_1S[2, 0];

                                                    //order the points so the bar runs from the lower point
                                                    if (Mid_Rebar_y_start > Mid_Rebar_y_end || Mid_Rebar_x_start > Mid_Rebar_x_end)
                                                    {
                                                        // Example: start (6,0) and end (0,0) are swapped, so
                                                        // the bar is measured from x = 0 toward x = 6. The
                                                        // test swaps whenever either coordinate decreases,
                                                        // so a segment rising in X but falling in Y is
                                                        // reversed as well.
                                                        double temp_y = Mid_Rebar_y_start;
                                                        double temp_x = Mid_Rebar_x_start;
                                                        Mid_Rebar_y_start = Mid_Rebar_y_end;
                                                        Mid_Rebar_x_start = Mid_Rebar_x_end;
                                                        Mid_Rebar_y_end = temp_y;
                                                        Mid_Rebar_x_end = temp_x;
                                                    }

                                                    //calc angle 
                                                    double angle_1 = Mid_Rebar_y_end - Mid_Rebar_y_start;
                                                    // dy and dx of the ordered segment. Their signs pick
                                                    // the quadrant of the direction below.
                                                    double angle_2 = Mid_Rebar_x_end - Mid_Rebar_x_start;

                                                    // angle is the acute angle between the segment and
                                                    // the X axis. Example: dx -3 and dy 4 give atan(4/3)
                                                    // of about 0.927, and the dy > 0, dx < 0 branch
                                                    // below turns it into π - 0.927, about 2.214.
                                                    double angle = Math.Abs(Math.Atan(angle_1 / angle_2));

                                                    double quick_angl = 0;

                                                    // A horizontal segment gets direction 0 when it runs
                                                    // toward +X and π otherwise. When both differences
                                                    // are 0, this branch also gives π.
                                                    if (angle_1 == 0)
                                                    {
                                                        if (angle_2 > 0)
                                                        {
                                                            quick_angl = 0;

                                                        }
                                                        else
                                                        {
                                                            quick_angl = System.Math.PI;
                                                        }
                                                    }
                                                    else if (angle_2 == 0)
                                                    {

                                                        if (angle_2 == 0)
                                                            if (angle_1 > 0)
                                                            {
                                                                // A vertical segment running toward +Y points at
                                                                // π/2.
                                                                quick_angl = System.Math.PI / 2;

                                                            }
                                                            else
                                                            {
                                                                quick_angl = (System.Math.PI * 3) / 4;

                                                            }
                                                    }
                                                    else
                                                    {
                                                        // General case: the quadrant comes from the signs of
                                                        // dy and dx, and the acute angle is added to or
                                                        // subtracted from the quadrant's base angle.
                                                        if (angle_1 > 0 && angle_2 > 0)
                                                        {
                                                            quick_angl = angle;

                                                        }
                                                        else if (angle_1 < 0 && angle_2 < 0)
                                                        {
                                                            quick_angl = System.Math.PI + angle;
                                                        }
                                                        else if (angle_1 > 0 && angle_2 < 0)
                                                        {
                                                            quick_angl = System.Math.PI - angle;
                                                        }
                                                        else if (angle_1 < 0 && angle_2 > 0)
                                                        {
                                                            quick_angl = (System.Math.PI * 2) - angle;

                                                        }
                                                    }
                                                    //end declaring angle

                                                    //top bar runs over the middle third of the span
                                                    double Bar_x_start = Mid_Rebar_x_start + Span_third * System.Math.Cos(quick_angl);
                                                    // The top bar covers the region from one third to
                                                    // two thirds of its length along the direction,
                                                    // measured from the ordered start point. Example:
                                                    // breaks at x = 0 and x = 6 give a bar from x = 2 to
                                                    // x = 4.
                                                    double Bar_y_start = Mid_Rebar_y_start + Span_third * System.Math.Sin(quick_angl);
                                                    double Bar_x_end = Mid_Rebar_x_start + 2 * Span_third * System.Math.Cos(quick_angl);
                                                    double Bar_y_end = Mid_Rebar_y_start + 2 * Span_third * System.Math.Sin(quick_angl);

                                                    // The overlap points are pulled inward from each bar
                                                    // end by the anchorage length. With a bar from 2 to
                                                    // 4 and an anchorage of 0.96, they sit at 2.96 and
                                                    // 3.04. Support top bars later run between the
                                                    // end-side point of one region and the start-side
                                                    // point of the next, so they overlap the mid bars by
                                                    // one anchorage length.
                                                    double Stirrup_x_start = Bar_x_start + Anchorage_length * System.Math.Cos(quick_angl);
                                                    double Stirrup_y_start = Bar_y_start + Anchorage_length * System.Math.Sin(quick_angl);
                                                    double Stirrup_x_end = Bar_x_end - Anchorage_length * System.Math.Cos(quick_angl);
                                                    double Stirrup_y_end = Bar_y_end - Anchorage_length * System.Math.Sin(quick_angl);

                                                    // From here on the bar ends are the middle-third
                                                    // points, and the loop below draws every bar of the
                                                    // layer from them.
                                                    Mid_Rebar_x_start = Bar_x_start;
                                                    Mid_Rebar_y_start = Bar_y_start;
                                                    Mid_Rebar_x_end = Bar_x_end;
                                                    Mid_Rebar_y_end = Bar_y_end;

                                                    // Only the first top layer of the region records its
                                                    // overlap points, giving exactly four values per mid
                                                    // region that has a top layer. The points already
                                                    // include that layer's sideways start offset.
                                                    if (Count == 1)
                                                    {
                                                        STIRRUPS_XY_list.Add(Stirrup_x_start);
                                                        STIRRUPS_XY_list.Add(Stirrup_y_start);
                                                        STIRRUPS_XY_list.Add(Stirrup_x_end);
                                                        STIRRUPS_XY_list.Add(Stirrup_y_end);
                                                    }

                                                    //start model rebar
                                                    for (int z = 0; z < No_of_bars; z++)
                                                    {
                                                        //define start and end bar points 
                                                        if (z != 0)
                                                        {
                                                            // Later top bars shift both ends of the previous bar
                                                            // one spacing sideways. The middle-third extent
                                                            // along the beam stays the same.
                                                            Mid_Rebarl_Bar_Offset_Start = Mid_Rebarl_Bar_Offset_Start + Mid_Rebarl_Bar_Offset_space;

                                                            CORRTRANS J = new CORRTRANS(0,
                                                             Mid_Rebarl_Bar_Offset_space,
                                                             0,
                                                             Mid_Rebar_x_start,
                                                             Mid_Rebar_y_start,
                                                             corr_z_1S,
                                                             Local_Axis_Corr,
                                                             Local_Axis_Cos,
                                                             point_global_corr_1S);


                                                            // The start point is copied before K writes the end
                                                            // point into the same buffer.
                                                            Mid_Rebar_x_start = point_global_corr_1S[0, 0];
                                                            Mid_Rebar_y_start = point_global_corr_1S[1, 0];
                                                            corr_z_1S = point_global_corr_1S[2, 0];


                                                            CORRTRANS K = new CORRTRANS(0,
                                                             Mid_Rebarl_Bar_Offset_space,
                                                            0,
                                                             Mid_Rebar_x_end,
                                                             Mid_Rebar_y_end,
                                                             corr_z_2S,
                                                             Local_Axis_Corr,
                                                             Local_Axis_Cos,
                                                             point_global_corr_1S);


                                                            Mid_Rebar_x_end = point_global_corr_1S[0, 0];
                                                            Mid_Rebar_y_end = point_global_corr_1S[1, 0];
                                                            corr_z_2S = point_global_corr_1S[2, 0];
                                                        }

                                                        // The Z values come from CORRTRANS and stay at the
                                                        // layer height, since the sideways shift has no
                                                        // vertical part.
                                                        XYZ Mid_Start_Point = new XYZ(Mid_Rebar_x_start, Mid_Rebar_y_start, corr_z_1S);
                                                        XYZ Mid_End_Point = new XYZ(Mid_Rebar_x_end, Mid_Rebar_y_end, corr_z_2S);
                                                        XYZ bar_normal_middle = new XYZ(0, 0, 1);
                                                        //define bar midddle

                                                        //start middle bar modeling

                                                        Line Mid_line_bound = Line.CreateBound(Mid_Start_Point, Mid_End_Point);
                                                        List<Curve> Mid_curveArray = new List<Curve>();
                                                        Mid_curveArray.Add(Mid_line_bound);
                                                        RebarHookType Mid_rebarHookType = RebarHookType.Create(model, hook_angle, Local_Axis_Sin);
                                                        Rebar Mid_bar = Rebar.CreateFromCurves(model, RebarStyle.Standard, Mid_Rebar_T_Type, null, null, Beam, bar_normal_middle, Mid_curveArray, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);


                                                        model.Regenerate();

                                                        //finsih middle bar modeling
                                                        //continue middle bar in loop
                                                    }
                                                    //end model rebar

                                                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Start modeling " + REGION.Name + " top RFT at mid span for " + Beam_type_name);
                                                }
                                                log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Finihed modeling " + REGION.Name + " bottom RFT at mid span for " + Beam_type_name);
                                            }
                                        }
                                    }

                                    //End Draw Mid span Bars

                                    //Draw Supp span Bars

                                    int loop_count = 0;

                                    // This second pass over the same sorted regions draws the top
                                    // bars at supports. It reads STIRRUPS_XY_list, which the
                                    // mid-span pass has just filled.
                                    foreach (Designs_Regions REGION in O_L_Designs_Regions)
                                    {
                                        // loop_count, declared above, is shared by all support
                                        // regions of this beam and limits the intermediate-support
                                        // branch to a single run.
                                        string SUPPORT_or_MID_Flage = "MID";
                                        //check supports or mid span

                                        foreach (Break_Info brk in Breakinf)
                                        {

                                            double Diff_checker_SPX_msp = Math.Abs(Math.Round(REGION.Section_Corrdinates.X - brk.BreakX, 5));
                                            double Diff_checker_SPY_msp = Math.Abs(Math.Round(REGION.Section_Corrdinates.Y - brk.BreakY, 5));


                                            // The support test is the same as in the mid-span pass
                                            // but inclusive (<= 1), so a section exactly 1 away
                                            // from a break counts as a support here.
                                            if (Diff_checker_SPX_msp <= 1 && Diff_checker_SPY_msp <= 1)
                                            {
                                                SUPPORT_or_MID_Flage = "SUPPORT";

                                            }

                                        }

                                        if (SUPPORT_or_MID_Flage == "SUPPORT")
                                        {
                                            for (int d = 0; d < REGION.No_Layers; d++)
                                            {
                                                // Only top layers (Position other than 1) get
                                                // support bars in this pass; bottom layers at
                                                // supports are not drawn here.
                                                if ((REGION.Layers_info[d].Position) != 1)
                                                {
                                                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Start modeling " + REGION.Name + " top RFT at supports for " + Beam_type_name);

                                                    double Y_displacement_1 = REGION.Covers.Top_Cover; //mm

                                                    double No_of_bars = REGION.Layers_info[d].Numbers;
                                                    double Bars_diameter = REGION.Layers_info[d].DIA;
                                                    double Sup_Rebarl_Bar_Offset = 0;
                                                    double Sup_Rebarl_Bar_Offset_space = 0;
                                                    double Sup_Rebarl_Bar_Offset_Y = 0;
                                                    double Sup_Rebarl_Bar_Offset_Start = 0;
                                                    double Diameter_of_stirrup = REGION.Stirrup.dia;
                                                    // As in the mid-span pass, each layer gets a new bar
                                                    // type with its own diameter.
                                                    RebarBarType Sup_Rebar_T_Type = RebarBarType.Create(model);
                                                    Sup_Rebar_T_Type.BarDiameter = Bars_diameter;

                                                    double[,] point_global_corr_1S = new double[4, 1];
                                                    // The anchorage length is 60 bar diameters, the same
                                                    // rule used for the mid-span overlap points.
                                                    double Anchorage_length = 60 * Bars_diameter;

                                                    double Sup_Rebar_x_start = 0;
                                                    double Sup_Rebar_y_start = 0;
                                                    double Sup_Rebar_x_end = 0;
                                                    double Sup_Rebar_y_end = 0;

                                                    // Whether this region sits at the first break is
                                                    // decided on coordinates rounded to whole units,
                                                    // with a difference of up to 1 allowed. Example:
                                                    // section (0.4, 0) and first break (0, 0) both round
                                                    // to (0, 0), so the end-support branch runs.
                                                    double Diff_x_StBreak = Math.Abs(Math.Round(REGION.Section_Corrdinates.X, 0) - Math.Round(Breakinf[0].BreakX, 0));
                                                    double Diff_y_StBreak = Math.Abs(Math.Round(REGION.Section_Corrdinates.Y, 0) - Math.Round(Breakinf[0].BreakY, 0));

                                                    // Same spread of the outermost bars as in the
                                                    // mid-span pass: width minus side covers, two
                                                    // stirrup diameters and one bar diameter.
                                                    Sup_Rebarl_Bar_Offset = Beam_Width - (REGION.Covers.Left_Side_Cover + REGION.Covers.Right_Side_Cover + (2 * (Diameter_of_stirrup))) - (Bars_diameter);

                                                    // One bar or none uses the whole spread as the
                                                    // spacing, which avoids dividing by zero or by -1.
                                                    if (!((No_of_bars == 1) || (No_of_bars == 0)))
                                                    {
                                                        Sup_Rebarl_Bar_Offset_space = Sup_Rebarl_Bar_Offset / (No_of_bars - 1);
                                                    }
                                                    else
                                                    {
                                                        Sup_Rebarl_Bar_Offset_space = Sup_Rebarl_Bar_Offset;
                                                    }

                                                    // The top-layer height formula is the same as for
                                                    // mid-span top bars, so support and span bars of a
                                                    // layer lie at the same level.
                                                    Sup_Rebarl_Bar_Offset_Y = Beam_EP_Z - Y_displacement_1 - (Diameter_of_stirrup) - Bars_diameter / 2 - REGION.Layers_info[d].Layerdepth;
                                                    // The first bar starts half the spread to one side
                                                    // of the axis, matching the lateral position used
                                                    // for the mid-span overlap points.
                                                    Sup_Rebarl_Bar_Offset_Start = -Sup_Rebarl_Bar_Offset / 2;

                                                    double Bar_Supported_Factor_X = REGION.Breaks.Start_Break_PTX - REGION.Breaks.End_Break_PTX;
                                                    Bar_Supported_Factor_X = Bar_Supported_Factor_X * Bar_Supported_Factor_X;

                                                    double Bar_Supported_Factor_Y = REGION.Breaks.Start_Break_PTY - REGION.Breaks.End_Break_PTY;
                                                    Bar_Supported_Factor_Y = Bar_Supported_Factor_Y * Bar_Supported_Factor_Y;
                                                    double Bar_Supported_Factor_F = (Math.Sqrt(Bar_Supported_Factor_X + Bar_Supported_Factor_Y));
                                                    // One third of this region's own break-to-break
                                                    // length; it sizes the bars that run out from the
                                                    // end supports.
                                                    double Span_third = Bar_Supported_Factor_F / 3;

                                                    // A top layer of the region at the first break draws
                                                    // the bars for both end supports of the beam. Any
                                                    // other support region takes the intermediate
                                                    // branch, which draws bars only once for the whole
                                                    // beam.
                                                    if (Diff_x_StBreak <= 1 && Diff_y_StBreak <= 1)
                                                    {
                                                        //end supports of the beam
                                                        for (int G = 0; G < STIRRUPS_XY_list.Count; G++)
                                                        {
                                                            // An empty STIRRUPS_XY_list, where no mid region had
                                                            // a top layer, means this loop does not run and no
                                                            // end bars are drawn. G == 0 draws the bars at the
                                                            // first break and G == Count - 1 those at the last
                                                            // break; other indices draw nothing.
                                                            if (G == 0)
                                                            {
                                                                //bar from the first support towards the span

                                                                CORRTRANS H = new CORRTRANS(0,
                                                                Sup_Rebarl_Bar_Offset_Start,
                                                                0,
                                                                Breakinf[0].BreakX,
                                                                Breakinf[0].BreakY,
                                                                Sup_Rebarl_Bar_Offset_Y,
                                                                Local_Axis_Corr,
                                                                Local_Axis_Cos,
                                                                point_global_corr_1S);

                                                                // The first bar starts at the first break, moved by
                                                                // the sideways start offset.
                                                                Sup_Rebar_x_start = point_global_corr_1S[0, 0];
                                                                Sup_Rebar_y_start = point_global_corr_1S[1, 0];

                                                                // The last break is used only to set the direction
                                                                // from the first support toward the span.
                                                                CORRTRANS I = new CORRTRANS(0,
                                                                Sup_Rebarl_Bar_Offset_Start,
                                                                0,
                                                                Breakinf[Breakinf.Count - 1].BreakX,
                                                                Breakinf[Breakinf.Count - 1].BreakY,
                                                                Sup_Rebarl_Bar_Offset_Y,
                                                                Local_Axis_Corr,
                                                                Local_Axis_Cos,
                                                                point_global_corr_1S);

                                                                // This end point only fixes the direction. It is
                                                                // replaced below by a point at the bar's own length.
                                                                Sup_Rebar_x_end = point_global_corr_1S[0, 0];
                                                                Sup_Rebar_y_end = point_global_corr_1S[1, 0];

                                                                //calc angle 
                                                                double angle_1 = Sup_Rebar_y_end - Sup_Rebar_y_start;
                                                                double angle_2 = Sup_Rebar_x_end - Sup_Rebar_x_start;

                                                                // The quadrant mapping is the same as in the
                                                                // mid-span pass: the acute angle combined with the
                                                                // signs of dy and dx.
                                                                double angle = Math.Abs(Math.Atan(angle_1 / angle_2));

                                                                double quick_angl = 0;

                                                                // A horizontal run points at 0 toward +X and at π
                                                                // otherwise.
                                                                if (angle_1 == 0)
                                                                {
                                                                    if (angle_2 > 0)
                                                                    {
                                                                        quick_angl = 0;
                                                                    }
                                                                    else
                                                                    {
                                                                        quick_angl = System.Math.PI;
                                                                    }
                                                                }
                                                                else if (angle_2 == 0)
                                                                {
                                                                    // A vertical run points at π/2 toward +Y and at 3π/2
                                                                    // toward -Y.
                                                                    if (angle_1 > 0)
                                                                    {
                                                                        quick_angl = System.Math.PI / 2;
                                                                    }
                                                                    else
                                                                    {
                                                                        quick_angl = (System.Math.PI * 3) / 2;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // General case: the base angle comes from the
                                                                    // quadrant set by the signs of dy and dx.
                                                                    if (angle_1 > 0 && angle_2 > 0)
                                                                    {
                                                                        quick_angl = angle;
                                                                    }
                                                                    else if (angle_1 < 0 && angle_2 < 0)
                                                                    {
                                                                        quick_angl = System.Math.PI + angle;
                                                                    }
                                                                    else if (angle_1 > 0 && angle_2 < 0)
                                                                    {
                                                                        quick_angl = System.Math.PI - angle;
                                                                    }
                                                                    else if (angle_1 < 0 && angle_2 > 0)
                                                                    {
                                                                        quick_angl = (System.Math.PI * 2) - angle;
                                                                    }
                                                                }
                                                                //end declaring angle

                                                                Sup_Rebar_x_end = Sup_Rebar_x_start + (Span_third + Anchorage_length) * System.Math.Cos(quick_angl);
                                                                // The bar runs from the break into the span for one
                                                                // third of the region length plus the anchorage.
                                                                // Example: a third of 2 and an anchorage of 0.96
                                                                // give a bar 2.96 long.
                                                                Sup_Rebar_y_end = Sup_Rebar_y_start + (Span_third + Anchorage_length) * System.Math.Sin(quick_angl);

                                                                // Bars of the layer are placed side by side across
                                                                // the beam, starting from the offset start position.
                                                                for (int z = 0; z < No_of_bars; z++)
                                                                {
                                                                    if (z != 0)
                                                                    {
                                                                        // Later bars shift both ends one spacing sideways; Z
                                                                        // stays at the layer height.
                                                                        CORRTRANS J = new CORRTRANS(0,
                                                                         Sup_Rebarl_Bar_Offset_space,
                                                                         0,
                                                                         Sup_Rebar_x_start,
                                                                         Sup_Rebar_y_start,
                                                                         Sup_Rebarl_Bar_Offset_Y,
                                                                         Local_Axis_Corr,
                                                                         Local_Axis_Cos,
                                                                         point_global_corr_1S);

                                                                        Sup_Rebar_x_start = point_global_corr_1S[0, 0];
                                                                        Sup_Rebar_y_start = point_global_corr_1S[1, 0];

                                                                        CORRTRANS K = new CORRTRANS(0,
                                                                         Sup_Rebarl_Bar_Offset_space,
                                                                         0,
                                                                         Sup_Rebar_x_end,
                                                                         Sup_Rebar_y_end,
                                                                         Sup_Rebarl_Bar_Offset_Y,
                                                                         Local_Axis_Corr,
                                                                         Local_Axis_Cos,
                                                                         point_global_corr_1S);

                                                                        Sup_Rebar_x_end = point_global_corr_1S[0, 0];
                                                                        Sup_Rebar_y_end = point_global_corr_1S[1, 0];
                                                                    }

                                                                    // Both ends take their Z directly from the layer
                                                                    // height, so the bar is level.
                                                                    XYZ Sup_Start_Point = new XYZ(Sup_Rebar_x_start, Sup_Rebar_y_start, Sup_Rebarl_Bar_Offset_Y);
                                                                    XYZ Sup_End_Point = new XYZ(Sup_Rebar_x_end, Sup_Rebar_y_end, Sup_Rebarl_Bar_Offset_Y);
                                                                    XYZ bar_normal_support = new XYZ(0, 0, 1);

                                                                    Line Sup_line_bound = Line.CreateBound(Sup_Start_Point, Sup_End_Point);
                                                                    List<Curve> Sup_curveArray = new List<Curve>();
                                                                    Sup_curveArray.Add(Sup_line_bound);
                                                                    RebarHookType Sup_rebarHookType = RebarHookType.Create(model, hook_angle, Local_Axis_Sin);
                                                                    // The bar is hosted by the matched beam and has no
                                                                    // hooks, the same as the mid-span bars.
                                                                    Rebar Sup_bar = Rebar.CreateFromCurves(model, RebarStyle.Standard, Sup_Rebar_T_Type, null, null, Beam, bar_normal_support, Sup_curveArray, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);

                                                                    // The document is regenerated after each support
                                                                    // bar.
                                                                    model.Regenerate();
                                                                }
                                                            }
                                                            else if (G == STIRRUPS_XY_list.Count - 1)
                                                            {
                                                                //bar from the last support towards the span

                                                                CORRTRANS H = new CORRTRANS(0,
                                                                Sup_Rebarl_Bar_Offset_Start,
                                                                0,
                                                                Breakinf[Breakinf.Count - 1].BreakX,
                                                                Breakinf[Breakinf.Count - 1].BreakY,
                                                                Sup_Rebarl_Bar_Offset_Y,
                                                                Local_Axis_Corr,
                                                                Local_Axis_Cos,
                                                                point_global_corr_1S);

                                                                // This mirrors the G == 0 case: the bar starts at
                                                                // the last break and points back toward the first
                                                                // break.
                                                                Sup_Rebar_x_start = point_global_corr_1S[0, 0];
                                                                Sup_Rebar_y_start = point_global_corr_1S[1, 0];

                                                                // The first break here only sets the direction into
                                                                // the span.
                                                                CORRTRANS I = new CORRTRANS(0,
                                                                Sup_Rebarl_Bar_Offset_Start,
                                                                0,
                                                                Breakinf[0].BreakX,
                                                                Breakinf[0].BreakY,
                                                                Sup_Rebarl_Bar_Offset_Y,
                                                                Local_Axis_Corr,
                                                                Local_Axis_Cos,
                                                                point_global_corr_1S);

                                                                // Direction-only end point, replaced below after the
                                                                // angle is known.
                                                                Sup_Rebar_x_end = point_global_corr_1S[0, 0];
                                                                Sup_Rebar_y_end = point_global_corr_1S[1, 0];

                                                                //calc angle 
                                                                double angle_1 = Sup_Rebar_y_end - Sup_Rebar_y_start;
                                                                // The same quadrant mapping as for the first
                                                                // support, now for the reversed direction.
                                                                double angle_2 = Sup_Rebar_x_end - Sup_Rebar_x_start;

                                                                double angle = Math.Abs(Math.Atan(angle_1 / angle_2));

                                                                double quick_angl = 0;

                                                                if (angle_1 == 0)
                                                                {
                                                                    if (angle_2 > 0)
                                                                    {
                                                                        quick_angl = 0;
                                                                    }
                                                                    else
                                                                    {
                                                                        quick_angl = System.Math.PI;
                                                                    }
                                                                }
                                                                else if (angle_2 == 0)
                                                                {
                                                                    if (angle_1 > 0)
                                                                    {
                                                                        quick_angl = System.Math.PI / 2;
                                                                    }
                                                                    else
                                                                    {
                                                                        quick_angl = (System.Math.PI * 3) / 2;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (angle_1 > 0 && angle_2 > 0)
                                                                    {
                                                                        quick_angl = angle;
                                                                    }
                                                                    else if (angle_1 < 0 && angle_2 < 0)
                                                                    {
                                                                        quick_angl = System.Math.PI + angle;
                                                                    }
                                                                    else if (angle_1 > 0 && angle_2 < 0)
                                                                    {
                                                                        quick_angl = System.Math.PI - angle;
                                                                    }
                                                                    else if (angle_1 < 0 && angle_2 > 0)
                                                                    {
                                                                        quick_angl = (System.Math.PI * 2) - angle;
                                                                    }
                                                                }
                                                                //end declaring angle

                                                                Sup_Rebar_x_end = Sup_Rebar_x_start + (Span_third + Anchorage_length) * System.Math.Cos(quick_angl);
                                                                // The bar reaches a third of the region length plus
                                                                // the anchorage into the span, measured from the
                                                                // last break.
                                                                Sup_Rebar_y_end = Sup_Rebar_y_start + (Span_third + Anchorage_length) * System.Math.Sin(quick_angl);

                                                                // The same side-by-side placement of the layer's
                                                                // bars as at the first support.
                                                                for (int z = 0; z < No_of_bars; z++)
                                                                {
                                                                    if (z != 0)
                                                                    {
                                                                        CORRTRANS J = new CORRTRANS(0,
                                                                         Sup_Rebarl_Bar_Offset_space,
                                                                         0,
                                                                         Sup_Rebar_x_start,
                                                                         Sup_Rebar_y_start,
                                                                         Sup_Rebarl_Bar_Offset_Y,
                                                                         Local_Axis_Corr,
                                                                         Local_Axis_Cos,
                                                                         point_global_corr_1S);

                                                                        Sup_Rebar_x_start = point_global_corr_1S[0, 0];
                                                                        Sup_Rebar_y_start = point_global_corr_1S[1, 0];

                                                                        CORRTRANS K = new CORRTRANS(0,
                                                                         Sup_Rebarl_Bar_Offset_space,
                                                                         0,
                                                                         Sup_Rebar_x_end,
                                                                         Sup_Rebar_y_end,
                                                                         Sup_Rebarl_Bar_Offset_Y,
                                                                         Local_Axis_Corr,
                                                                         Local_Axis_Cos,
                                                                         point_global_corr_1S);

                                                                        Sup_Rebar_x_end = point_global_corr_1S[0, 0];
                                                                        Sup_Rebar_y_end = point_global_corr_1S[1, 0];
                                                                    }

                                                                    // The bar is level at the layer height, like the
                                                                    // other support bars.
                                                                    XYZ Sup_Start_Point = new XYZ(Sup_Rebar_x_start, Sup_Rebar_y_start, Sup_Rebarl_Bar_Offset_Y);
                                                                    XYZ Sup_End_Point = new XYZ(Sup_Rebar_x_end, Sup_Rebar_y_end, Sup_Rebarl_Bar_Offset_Y);
                                                                    XYZ bar_normal_support = new XYZ(0, 0, 1);

                                                                    Line Sup_line_bound = Line.CreateBound(Sup_Start_Point, Sup_End_Point);
                                                                    List<Curve> Sup_curveArray = new List<Curve>();
                                                                    Sup_curveArray.Add(Sup_line_bound);
                                                                    RebarHookType Sup_rebarHookType = RebarHookType.Create(model, hook_angle, Local_Axis_Sin);
                                                                    // Creation, like the other support bars: the matched
                                                                    // beam as host, the new bar type and no hooks.
                                                                    Rebar Sup_bar = Rebar.CreateFromCurves(model, RebarStyle.Standard, Sup_Rebar_T_Type, null, null, Beam, bar_normal_support, Sup_curveArray, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);

                                                                    model.Regenerate();
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        //intermediate supports are modeled once

                                                        loop_count++;

                                                        // loop_count rises for each top layer that reaches
                                                        // this branch, across all support regions of the
                                                        // beam. Only the first of them draws intermediate
                                                        // bars; later layers and regions draw none here.
                                                        if (loop_count == 1)
                                                        {

                                                            // Intermediate supports exist only when there are
                                                            // more than two breaks; with two breaks this branch
                                                            // draws nothing.
                                                            if (NO_OF_BREAKS > 2)
                                                            {
                                                                //define correction for supported beams
                                                                for (int G = 0; G < STIRRUPS_XY_list.Count; G++)
                                                                {
                                                                    // Skips the first region's start-side pair, which
                                                                    // lies next to the first end support that the other
                                                                    // branch covers.
                                                                    if (G == 0 || G == 1)
                                                                    {
                                                                        continue;
                                                                    }

                                                                    // Skips the last region's end-side pair, which lies
                                                                    // next to the last end support.
                                                                    if (G == STIRRUPS_XY_list.Count - 1 || G == STIRRUPS_XY_list.Count - 2)
                                                                    {
                                                                        continue;
                                                                    }

                                                                    //define start and end bar points 

                                                                    Sup_Rebar_x_start = STIRRUPS_XY_list[G];
                                                                    // Reads four values in a row: the end-side point of
                                                                    // one mid region and the start-side point of the
                                                                    // next, so the bar spans the support between them. G
                                                                    // advances 3 here and once more in the for
                                                                    // statement. Example: three mid regions (12 values)
                                                                    // give bars from indices 2 to 5 and from 6 to 9.
                                                                    G++;

                                                                    // The Y of the end-side point follows its X directly
                                                                    // in the list.
                                                                    Sup_Rebar_y_start = STIRRUPS_XY_list[G];
                                                                    G++;

                                                                    // Start-side X of the next mid region's overlap
                                                                    // points.
                                                                    Sup_Rebar_x_end = STIRRUPS_XY_list[G];
                                                                    G++;

                                                                    // This completes the four values for one
                                                                    // intermediate bar; the for statement moves G on to
                                                                    // the next group.
                                                                    Sup_Rebar_y_end = STIRRUPS_XY_list[G];

                                                                    //start model rebar
                                                                    for (int z = 0; z < No_of_bars; z++)
                                                                    {
                                                                        //define start and end bar points 
                                                                        if (z != 0)
                                                                        {
                                                                            // The list points already include the sideways start
                                                                            // offset of the mid regions' first top layer. The
                                                                            // first bar therefore lies on that line, and later
                                                                            // bars step by this layer's spacing.
                                                                            CORRTRANS J = new CORRTRANS(0,
                                                                             Sup_Rebarl_Bar_Offset_space,
                                                                             0,
                                                                             Sup_Rebar_x_start,
                                                                             Sup_Rebar_y_start,
                                                                             Sup_Rebarl_Bar_Offset_Y,
                                                                             Local_Axis_Corr,
                                                                             Local_Axis_Cos,
                                                                             point_global_corr_1S);


                                                                            Sup_Rebar_x_start = point_global_corr_1S[0, 0];
                                                                            Sup_Rebar_y_start = point_global_corr_1S[1, 0];


                                                                            CORRTRANS K = new CORRTRANS(0,
                                                                             Sup_Rebarl_Bar_Offset_space,
                                                                            0,
                                                                             Sup_Rebar_x_end,
                                                                             Sup_Rebar_y_end,
                                                                             Sup_Rebarl_Bar_Offset_Y,
                                                                             Local_Axis_Corr,
                                                                             Local_Axis_Cos,
                                                                             point_global_corr_1S);


                                                                            Sup_Rebar_x_end = point_global_corr_1S[0, 0];
                                                                            Sup_Rebar_y_end = point_global_corr_1S[1, 0];
                                                                        }

                                                                        // The bar is level at this support layer's height.
                                                                        XYZ Sup_Start_Point = new XYZ(Sup_Rebar_x_start, Sup_Rebar_y_start, Sup_Rebarl_Bar_Offset_Y);
                                                                        XYZ Sup_End_Point = new XYZ(Sup_Rebar_x_end, Sup_Rebar_y_end, Sup_Rebarl_Bar_Offset_Y);
                                                                        XYZ bar_normal_support = new XYZ(0, 0, 1);

                                                                        Line Sup_line_bound = Line.CreateBound(Sup_Start_Point, Sup_End_Point);
                                                                        List<Curve> Sup_curveArray = new List<Curve>();
                                                                        Sup_curveArray.Add(Sup_line_bound);
                                                                        RebarHookType Sup_rebarHookType = RebarHookType.Create(model, hook_angle, Local_Axis_Sin);
                                                                        // The intermediate bar is hosted by the same beam
                                                                        // with no hooks.
                                                                        Rebar Sup_bar = Rebar.CreateFromCurves(model, RebarStyle.Standard, Sup_Rebar_T_Type, null, null, Beam, bar_normal_support, Sup_curveArray, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);


                                                                        model.Regenerate();
                                                                    }
                                                                    //end model rebar
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // Written for every top layer of a support region,
                                                    // whether or not it drew bars.
                                                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] finished modeling " + REGION.Name + " top RFT at supports for " + Beam_type_name);
                                                }
                                            }
                                        }
                                    }

                                    //end drawing support span bars



                                    //Start Draw Mid span side bars  

                                    foreach (Designs_Regions REGION in O_L_Designs_Regions)
                                    { 

                                        // This third pass adds side bars to mid-span regions only.
                                        string SUPPORT_or_MID_Flage = "MID";
                                        //check supports or mid span

                                        foreach (Break_Info brk in Breakinf)
                                        {

                                            // Here a region is a support only when the ceilings of
                                            // its coordinates equal the ceilings of a break's
                                            // coordinates. Example: section X 3.2 and break X 3.9
                                            // both give 4 and match; 3.9 and 4.1 give 4 and 5 and
                                            // do not.
                                            if ((Math.Ceiling(REGION.Section_Corrdinates.X) == Math.Ceiling(brk.BreakX)) &&
                                                 (Math.Ceiling(REGION.Section_Corrdinates.Y) == Math.Ceiling(brk.BreakY)))
                                            {
                                                SUPPORT_or_MID_Flage = "SUPPORT";
                                            
                                            }

                                        }


                                        if (SUPPORT_or_MID_Flage == "MID")
                                        {
                                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Start modeling " + REGION.Name + " side bars RFT at mid span for " + Beam_type_name);


                                            // One bar is drawn per side-bar record, each with its
                                            // own diameter and position.
                                            double Side_Bar_Mid_Number = REGION.No_SideBars;
                                    


                                            // Each side bar runs the full break-to-break length of
                                            // its region.
                                            for (int z = 0; z < Side_Bar_Mid_Number; z++)
                                            {
                                                double Side_Bars_z_Corrd = 0;

                                                double Side_Bars_x_Corrd_mul = 0;

                                                // A height: beam bottom (top Z minus h) plus the
                                                // side bar's y.
                                                Side_Bars_z_Corrd = Beam_EP_Z - H_IN + REGION.Side_Bar[z].y ; 
                                                // The side bar's x is a sideways distance measured
                                                // from the face at local Y = -width/2.
                                                Side_Bars_x_Corrd_mul = REGION.Side_Bar[z].x;

                                       
                                                // The buffer is shared by the four CORRTRANS calls
                                                // below, and each result is read before the next
                                                // call.
                                                double[,] point_global_corr_1S = new double[4, 1];

                                                // The break points are first moved to the face at
                                                // -width/2 and placed at the bar height. A and F
                                                // then add the side bar's x sideways. Example: width
                                                // 0.3 and x 0.05 put the bar at local Y -0.1.
                                                CORRTRANS B = new CORRTRANS(0,
                                                -(Beam_Width / 2),
                                                0,
                                                REGION.Breaks.Start_Break_PTX,
                                                REGION.Breaks.Start_Break_PTY,
                                                Side_Bars_z_Corrd,
                                                Local_Axis_Corr,
                                                Local_Axis_Cos,
                                                point_global_corr_1S);
                                                // pass bar cordinates to corr_x,_y and _z
                                                double corr_x_1S = point_global_corr_1S[0, 0];
                                                double corr_y_1S = point_global_corr_1S[1, 0];
                                                double corr_z_1S = point_global_corr_1S[2, 0];

                                                //End point of the bar

                                                CORRTRANS E = new CORRTRANS(0,
                                                 -(Beam_Width / 2),
                                               0,
                                                REGION.Breaks.End_Break_PTX,
                                                REGION.Breaks.End_Break_PTY,
                                                Side_Bars_z_Corrd,
                                                Local_Axis_Corr,
                                                Local_Axis_Cos,
                                                point_global_corr_1S);


                                                double corr_x_2S = point_global_corr_1S[0, 0];
                                                double corr_y_2S = point_global_corr_1S[1, 0];
                                                double corr_z_2S = point_global_corr_1S[2, 0];

                                                // The start point is moved from the face by the side
                                                // bar's x.
                                                CORRTRANS A = new CORRTRANS(0,
                                                Side_Bars_x_Corrd_mul,
                                                0,
                                                corr_x_1S,
                                                corr_y_1S,
                                                corr_z_1S,
                                                Local_Axis_Corr,
                                                Local_Axis_Cos,
                                                point_global_corr_1S);




                                                // The start point is read straight from the buffer,
                                                // before F overwrites it.
                                                XYZ Mid_Start_Point = new XYZ(point_global_corr_1S[0, 0], point_global_corr_1S[1, 0], point_global_corr_1S[2, 0]);

                                                // The end point gets the same sideways move.
                                                CORRTRANS F = new CORRTRANS(0,
                                                Side_Bars_x_Corrd_mul,
                                                0,
                                                corr_x_2S,
                                                corr_y_2S,
                                                corr_z_2S,
                                                Local_Axis_Corr,
                                                Local_Axis_Cos,
                                                point_global_corr_1S);
                                           
                                    

                                                // The end point is read from the buffer right after
                                                // F writes it.
                                                XYZ Mid_End_Point = new XYZ(point_global_corr_1S[0, 0], point_global_corr_1S[1, 0], point_global_corr_1S[2, 0]);

                                                XYZ bar_normal_middle = new XYZ(0, 0, 1);
                                                //define bar midddle

                                                //start middle bar modeling

                                                Line Mid_line_bound = Line.CreateBound(Mid_Start_Point, Mid_End_Point);
                                                List<Curve> Mid_curveArray = new List<Curve>();
                                                Mid_curveArray.Add(Mid_line_bound);
                                                RebarHookType Mid_rebarHookType = RebarHookType.Create(model, hook_angle, Local_Axis_Sin);
                                                // Each side bar gets a new bar type with its own
                                                // diameter.
                                                RebarBarType Mid_Rebar_T_Type = RebarBarType.Create(model);
                                                // Diameter from the side-bar record, not from any
                                                // layer.
                                                Mid_Rebar_T_Type.BarDiameter = REGION.Side_Bar[z].Dia;

                                                // The straight side bar is hosted by the beam, has
                                                // no hooks and lies in a horizontal plane.
                                                Rebar Mid_bar = Rebar.CreateFromCurves(model, RebarStyle.Standard, Mid_Rebar_T_Type, null, null, Beam, bar_normal_middle, Mid_curveArray, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);


                                                model.Regenerate();


                                            }
                                            // Logged once per mid region after all of its side
                                            // bars.
                                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Finished modeling " + REGION.Name + " side bars RFT at mid span for " + Beam_type_name);
                                        }

                                    }

                                    //End Draw Mid span side bars


                                    //Start Draw Mid span stirrups  

                                    List<double> mid_stirrup_xy = new List<double>();
                                    // cor and mid_stirrup_xy receive the first and last stirrup
                                    // positions of each mid region. The support stirrup pass uses
                                    // cor to fill the gaps between mid regions and supports.
                                    List<STIRUPS_CORR> cor = new List<STIRUPS_CORR>();


                                    // The stepping direction for mid-span stirrups starts as the
                                    // beam's own start-to-end direction.
                                    double Stirrup_P_S_X = Beam_SP_X;
                                    double Stirrup_P_E_X = Beam_EP_X;
                                    double Stirrup_P_S_Y = Beam_SP_Y;
                                    double Stirrup_P_E_Y = Beam_EP_Y;

                                    // When both axis ratios are 0 or negative, the end points are
                                    // swapped so stirrups step the other way. Example: a beam from
                                    // (10,5) to (0,5) has ratios 0 and -1, so stepping goes toward
                                    // +X.
                                    if ((Local_Axis_Corr <= 0 && Local_Axis_Cos <= 0))
                                    {

                                        Stirrup_P_S_X = Beam_EP_X;
                                        Stirrup_P_E_X = Beam_SP_X;
                                        Stirrup_P_S_Y = Beam_EP_Y;
                                        Stirrup_P_E_Y = Beam_SP_Y;


                                    }
                                    //Local axis and section data
                                    double Stirrup_Point_IncrY = (Stirrup_P_E_Y - Stirrup_P_S_Y) / Length;
                                    // Unit step along the beam axis, possibly reversed. Mid-span
                                    // stirrups advance by the spacing times these components, and
                                    // the support stirrup branches later overwrite them.
                                    double Stirrup_Point_IncrX = (Stirrup_P_E_X - Stirrup_P_S_X) / Length;


                                    //begin each setion stirrups
                                    
                                    foreach (Designs_Regions REGION in O_L_Designs_Regions)
                                    { 
                                        // Stirrup width from the region record; the rectangle
                                        // spans ±width/2 across the beam.
                                        double Stirrup_width = REGION.Stirrup.width;
                                        double Top_Cover_offset = REGION.Covers.Top_Cover;
                                        double Bottom_Cover_offset = REGION.Covers.Bottom_Cover;
                                        double Left_Side_Cover = REGION.Covers.Left_Side_Cover;
                                        double Right_Side_Cover = REGION.Covers.Right_Side_Cover;
                                        double Combine_side_cover = Left_Side_Cover + Right_Side_Cover;
                                        double Diameter_of_stirrup = REGION.Stirrup.dia;


                                        //Local axis and section data
                                        double Stirrup_height = H_IN - (Top_Cover_offset + Bottom_Cover_offset + Diameter_of_stirrup);
                                        // The stirrup height runs from the top cover to the bottom
                                        // cover less one stirrup diameter, which is the
                                        // centre-line height. Y_mod is the height of the top leg's
                                        // centre. Example: h 0.6, covers 0.025 each and stirrup
                                        // 0.01 give a height of 0.54 with the top leg at top minus
                                        // 0.03.
                                        double Y_mod = Beam_EP_Z - Top_Cover_offset - (Diameter_of_stirrup / 2);

                                        // Each region gets a new bar type for its stirrups, sized
                                        // to the stirrup diameter.
                                        RebarBarType Stirrup_Type = RebarBarType.Create(model);
                                        Stirrup_Type.BarDiameter = Diameter_of_stirrup;


                                        //for mid spans
                                        double space_of_stirrup = REGION.Stirrup.spacing;


                                        // Working copies of the region's break points. The start
                                        // copy is moved as stirrups are placed, while the region's
                                        // own break values stay unchanged.
                                        double Start_Break_PTX = REGION.Breaks.Start_Break_PTX;
                                        double End_Break_PTX = REGION.Breaks.End_Break_PTX;
                                        double Start_Break_PTY = REGION.Breaks.Start_Break_PTY;
                                        double End_Break_PTY = REGION.Breaks.End_Break_PTY;
                                        double Start_Break_PTZ = Beam_EP_Z;


                                        double Bar_Supported_Factor_X = REGION.Breaks.Start_Break_PTX - REGION.Breaks.End_Break_PTX;
                                        Bar_Supported_Factor_X = Bar_Supported_Factor_X * Bar_Supported_Factor_X;

                                        double Bar_Supported_Factor_Y = REGION.Breaks.Start_Break_PTY - REGION.Breaks.End_Break_PTY;
                                        Bar_Supported_Factor_Y = Bar_Supported_Factor_Y * Bar_Supported_Factor_Y;
                                        // The region's plan length between its start and end
                                        // breaks.
                                        double Bar_Supported_Factor_F = (Math.Sqrt(Bar_Supported_Factor_X + Bar_Supported_Factor_Y));
                                    

                                        // The same strict within-1 test as the mid-span bar pass
                                        // decides which regions get stirrups here.
                                        string SUPPORT_or_MID_Flage = "MID";
                                        //check supports or mid span


                                        foreach (Break_Info brk in Breakinf)
                                        {

                                            double Diff_checker_SPX_msp = Math.Abs(Math.Round(REGION.Section_Corrdinates.X - brk.BreakX, 5));
                                            double Diff_checker_SPY_msp = Math.Abs(Math.Round(REGION.Section_Corrdinates.Y - brk.BreakY, 5));

                                        
                                            if (Diff_checker_SPX_msp < 1 && Diff_checker_SPY_msp < 1)
                                            {
                                                SUPPORT_or_MID_Flage = "SUPPORT";
                                            
                                            }

                                        }


                                        // Only mid regions get stirrups in this pass. Support
                                        // regions are filled by the next pass, which needs cor to
                                        // be complete.
                                        if(SUPPORT_or_MID_Flage == "MID")
                                        {
                                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Start modeling " + REGION.Name + " Stirrups at mid span for " + Beam_type_name);

                                            // Mid-span stirrups cover the middle half of the
                                            // region: the first one sits a quarter of the length
                                            // in, and the count is half the length divided by the
                                            // spacing, rounded. Example: length 6 and spacing 0.15
                                            // give a start 1.5 in and round(3 / 0.15) = 20
                                            // stirrups, the last at 1.5 + 19 × 0.15 = 4.35.
                                            double Stirrup_Spacing_checker = Bar_Supported_Factor_F / 4;
                                            // Math.Round with no mode rounds halves to even, so a
                                            // ratio of 2.5 gives 2 stirrups and 3.5 gives 4.
                                            double Stirrups_loop_checker = Math.Round((Stirrup_Spacing_checker * 2) / space_of_stirrup, 0);

                                            //start model break to break stirrups
                                            //Define angle between each breaks to create bar from one break to anothe rinto points and lines

                                            double break_Angle = End_Break_PTY - Start_Break_PTY;
                                            // dy and dx from the region's start break to its end
                                            // break, used to find the direction teta.
                                            double break_Angle_2 = End_Break_PTX - Start_Break_PTX;

                                            // The acute angle of the break segment. The branches
                                            // below place it in the quadrant given by the signs of
                                            // dy and dx.
                                            double break_Angle_3 = Math.Abs(Math.Atan(break_Angle / break_Angle_2));

                                            double teta = 0;
                                            // A horizontal region points at 0 toward +X and at π
                                            // otherwise.
                                            if (break_Angle == 0)
                                            {
                                                if (break_Angle_2 > 0)
                                                {
                                                    teta = 0;

                                                }
                                                else
                                                {
                                                    teta = System.Math.PI;
                                                }
                                            }
                                            else if (break_Angle_2 == 0)
                                            {

                                                if (break_Angle_2 == 0)
                                                    if (break_Angle > 0)
                                                    {
                                                        teta = System.Math.PI / 2;

                                                    }
                                                    else
                                                    {
                                                        teta = (System.Math.PI * 3) / 2;

                                                    }
                                            }
                                            else
                                            {
                                                if (break_Angle > 0 && break_Angle_2 > 0)
                                                {
                                                    teta = break_Angle_3;

                                                }
                                                else if (break_Angle < 0 && break_Angle_2 < 0)
                                                {
                                                    teta = System.Math.PI + break_Angle_3;
                                                }
                                                else if (break_Angle > 0 && break_Angle_2 < 0)
                                                {
                                                    teta = System.Math.PI - break_Angle_3;
                                                }
                                                else if (break_Angle < 0 && break_Angle_2 > 0)
                                                {
                                                    teta = (System.Math.PI * 2) - break_Angle_3;

                                                }
                                            }

                                            End_Break_PTX = Start_Break_PTX + (((Stirrup_Spacing_checker * 3 / 4)) * System.Math.Cos(teta));
                                            End_Break_PTY = Start_Break_PTY + (((Stirrup_Spacing_checker * 3 / 4)) * System.Math.Sin(teta));

                                            // The first stirrup is placed a quarter of the region
                                            // length from the start break, along teta.
                                            Start_Break_PTX = Start_Break_PTX + (((Stirrup_Spacing_checker)) * System.Math.Cos(teta));
                                            Start_Break_PTY = Start_Break_PTY + (((Stirrup_Spacing_checker)) * System.Math.Sin(teta));


                                            //end model break to break stirrups


                                            //define NO of stirrups

                                            for (double sloop = 0; sloop < Stirrups_loop_checker; sloop++)
                                            {
                                                // Only the first and last stirrup positions of each
                                                // mid region are recorded in cor and mid_stirrup_xy. The
                                                // last-position test comes first, so a region with
                                                // one stirrup adds a single entry and a region whose
                                                // count rounds to 0 adds none.
                                                if (sloop == (Stirrups_loop_checker - 1))
                                                {
                                                    STIRUPS_CORR stirrup_point = new STIRUPS_CORR();
                                                    stirrup_point.PTX = Start_Break_PTX;
                                                    stirrup_point.PTY = Start_Break_PTY;

                                                    cor.Add(stirrup_point);
                                                    mid_stirrup_xy.Add(Start_Break_PTX);
                                                    mid_stirrup_xy.Add(Start_Break_PTY);
                                                    
                                                }
                                                else if (sloop == 0)
                                                {


                                                    STIRUPS_CORR stirrup_point = new STIRUPS_CORR();
                                                    stirrup_point.PTX = Start_Break_PTX;
                                                    stirrup_point.PTY = Start_Break_PTY;

                                                    cor.Add(stirrup_point);
                                                    mid_stirrup_xy.Add(Start_Break_PTX);
                                                    mid_stirrup_xy.Add(Start_Break_PTY);
                                                }
                                                //define start and end bar points 
                                                //define calcualted stirrup spacing to chagne point of beginig 

                                                double[,] point_global_corr_12 = new double[4, 1];

                                                //define corr rotation 

                                                CORRTRANS Local_Cord_Corr = new CORRTRANS(0,
                                                 -Stirrup_width / 2,
                                                 0,
                                                 Start_Break_PTX,
                                                 Start_Break_PTY,
                                                 Y_mod,
                                                 Stirrup_Point_IncrY,
                                                 Stirrup_Point_IncrX,
                                                 point_global_corr_12);

                                                // The stirrup's four corners lie in the plane across
                                                // the beam: local Y gives ±width/2, and local Z
                                                // drops by the stirrup height. p1 and p2 are the top
                                                // corners at Y_mod, and p3 and p4 the bottom
                                                // corners.
                                                XYZ stirrup_p1 = new XYZ(
                                                point_global_corr_12[0, 0],
                                                point_global_corr_12[1, 0],
                                                point_global_corr_12[2, 0]);


                                                // The other top corner, on the opposite side of the
                                                // axis.
                                                CORRTRANS Local_Cord_2 = new CORRTRANS(0,
                                                 Stirrup_width / 2,
                                                 0,
                                                 Start_Break_PTX,
                                                 Start_Break_PTY,
                                                 Y_mod,
                                                 Stirrup_Point_IncrY,
                                                Stirrup_Point_IncrX,
                                                 point_global_corr_12);

                                                XYZ stirrup_p2 = new XYZ(
                                                point_global_corr_12[0, 0],
                                                point_global_corr_12[1, 0],
                                                point_global_corr_12[2, 0]);

                                                // The bottom corner below p2, one stirrup height
                                                // lower.
                                                CORRTRANS Local_Cord_3 = new CORRTRANS(0,
                                                 Stirrup_width / 2,
                                                 -Stirrup_height,
                                                 Start_Break_PTX,
                                                 Start_Break_PTY,
                                                 Y_mod,
                                                 Stirrup_Point_IncrY,
                                                 Stirrup_Point_IncrX,
                                                 point_global_corr_12);

                                                XYZ stirrup_p3 = new XYZ(
                                                point_global_corr_12[0, 0],
                                                point_global_corr_12[1, 0],
                                                point_global_corr_12[2, 0]);

                                                // The bottom corner below p1, which closes the
                                                // rectangle.
                                                CORRTRANS Local_Cord_4 = new CORRTRANS(0,
                                                -Stirrup_width / 2,
                                                -Stirrup_height,
                                                Start_Break_PTX,
                                                Start_Break_PTY,
                                                Y_mod,
                                                Stirrup_Point_IncrY,
                                                Stirrup_Point_IncrX,
                                                point_global_corr_12);

                                                XYZ stirrup_p4 = new XYZ(
                                                point_global_corr_12[0, 0],
                                                point_global_corr_12[1, 0],
                                                point_global_corr_12[2, 0]);
                                                // The bar plane's normal is the beam axis, so the
                                                // rectangle stands across the beam. A reversed
                                                // stepping direction only swaps the ±width/2
                                                // corners, which gives the same rectangle.
                                                XYZ normal = new XYZ(Local_Axis_Cos, Local_Axis_Corr, 0);
                                                //start model
                                                Line Diagonal_line_1 = Line.CreateBound(stirrup_p1, stirrup_p2);
                                                // The four edges form a closed loop p1-p2-p3-p4-p1
                                                // for one closed stirrup.
                                                Line Diagonal_line_2 = Line.CreateBound(stirrup_p2, stirrup_p3);
                                                Line Diagonal_line_3 = Line.CreateBound(stirrup_p3, stirrup_p4);
                                                Line Diagonal_line_4 = Line.CreateBound(stirrup_p4, stirrup_p1);
                                                // The edges go into the curve list in loop order,
                                                // which the rebar shape is built from.
                                                List<Curve> stirrup_curveArray_dismensions = new List<Curve>();
                                                stirrup_curveArray_dismensions.Add(Diagonal_line_1);
                                                stirrup_curveArray_dismensions.Add(Diagonal_line_2);
                                                stirrup_curveArray_dismensions.Add(Diagonal_line_3);
                                                stirrup_curveArray_dismensions.Add(Diagonal_line_4);

                                                RebarHookType rebarHookType_mid_span = RebarHookType.Create(model, hook_angle, Local_Axis_Sin);
                                                // Each stirrup is a separate rebar hosted by the
                                                // beam, with the region's stirrup bar type and no
                                                // hooks.
                                                Rebar Dia_Stirrup = Rebar.CreateFromCurves(model, RebarStyle.Standard, Stirrup_Type, null, null, Beam, normal, stirrup_curveArray_dismensions, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);



                                                // Advance one spacing along the beam for the next
                                                // stirrup.
                                                Start_Break_PTX = Start_Break_PTX + (space_of_stirrup) * Stirrup_Point_IncrX;
                                                Start_Break_PTY = Start_Break_PTY + (space_of_stirrup) * Stirrup_Point_IncrY;
                                                // The document is regenerated after each stirrup.
                                                model.Regenerate();
                                            }
                                            // Logged after all stirrups of one mid region are
                                            // placed.
                                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Finished modeling " + REGION.Name + " Stirrups at mid span for " + Beam_type_name);
                                        }
                                    }

                                    //End Draw Mid span stirrups

                                    //Draw Support stirrups

                                    cor = cor.OrderBy(STIRUPS_CORR => STIRUPS_CORR.PTY).ToList();
                                    // Sorted so that cor runs in X order with Y breaking ties,
                                    // matching the region order. cor_index then walks it from the
                                    // first mid region to the last.
                                    cor = cor.OrderBy(STIRUPS_CORR => STIRUPS_CORR.PTX).ToList();

                                    int cor_index = 0;

                                    // The support stirrup pass walks the regions in the same X
                                    // order as cor.
                                    foreach (Designs_Regions REGION in O_L_Designs_Regions)
                                    {
                                        string SUPPORT_or_MID_Flage = "MID";
                                        //check supports or mid span

                                        foreach (Break_Info brk in Breakinf)
                                        {

                                            double Diff_checker_SPX_msp = Math.Abs(Math.Round(REGION.Section_Corrdinates.X - brk.BreakX, 5));
                                            double Diff_checker_SPY_msp = Math.Abs(Math.Round(REGION.Section_Corrdinates.Y - brk.BreakY, 5));


                                            // The same inclusive within-1 test as the support
                                            // top-bar pass decides which regions are supports.
                                            if (Diff_checker_SPX_msp <= 1 && Diff_checker_SPY_msp <= 1)
                                            {
                                                SUPPORT_or_MID_Flage = "SUPPORT";

                                            }

                                        }

                                        // Only support regions get stirrups in this pass.
                                        if (SUPPORT_or_MID_Flage == "SUPPORT")
                                        {

                                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Start modeling " + REGION.Name + " Stirrups at support for " + Beam_type_name);
                                            // Distances to the first and the last break use
                                            // coordinates rounded to whole units, and a difference
                                            // of up to 1 counts as being at that break. A support
                                            // region at neither break is treated as intermediate.
                                            double Diff_x_StBreak = Math.Abs(Math.Round(REGION.Section_Corrdinates.X, 0) - Math.Round(Breakinf[0].BreakX, 0));
                                            double Diff_y_StBreak = Math.Abs(Math.Round(REGION.Section_Corrdinates.Y, 0) - Math.Round(Breakinf[0].BreakY, 0));
                                            // These distances are needed only when the region is
                                            // not at the first break.
                                            double Diff_x_EndBreak = Math.Abs(Math.Round(REGION.Section_Corrdinates.X, 0) - Math.Round(Breakinf[Breakinf.Count - 1].BreakX, 0));
                                            double Diff_y_EndBreak = Math.Abs(Math.Round(REGION.Section_Corrdinates.Y, 0) - Math.Round(Breakinf[Breakinf.Count - 1].BreakY, 0));

                                            // The region at the first break fills the gap between
                                            // that break and the first mid-span stirrup.
                                            if ((Diff_x_StBreak <=1) && (Diff_y_StBreak <=1))
                                            {

                                                // The region's own stirrup and cover values set the
                                                // shape of its stirrups.
                                                double Stirrup_width_Spp = REGION.Stirrup.width;
                                                double Top_Cover_offset_Spp = REGION.Covers.Top_Cover;
                                                double Bottom_Cover_offset_Spp = REGION.Covers.Bottom_Cover;
                                                double Left_Side_Cover_Spp = REGION.Covers.Left_Side_Cover;
                                                double Right_Side_Cover_Spp = REGION.Covers.Right_Side_Cover;
                                                double Combine_side_cover_Spp = Left_Side_Cover_Spp + Right_Side_Cover_Spp;
                                                double Diameter_of_stirrup_Spp = REGION.Stirrup.dia;


                                                //Local axis and section data
                                                double Stirrup_height_Spp = H_IN - (Top_Cover_offset_Spp + Bottom_Cover_offset_Spp + Diameter_of_stirrup_Spp);
                                                // The same top-leg height and centre-line stirrup
                                                // height as for mid-span stirrups.
                                                double Y_mod_Spp = Beam_EP_Z - Top_Cover_offset_Spp - (Diameter_of_stirrup_Spp / 2);

                                                // Each support region gets a new stirrup bar type
                                                // sized to its own stirrup diameter.
                                                RebarBarType Stirrup_Type_Spp = RebarBarType.Create(model);
                                                Stirrup_Type_Spp.BarDiameter = Diameter_of_stirrup_Spp;
                                                double space_of_stirrup_Spp = REGION.Stirrup.spacing;


                                                double Start_Break_PTX_Spp = Breakinf[0].BreakX;
                                                

                                                // With cor_index = 0, cor[cor_index] is the first stirrup
                                                // of the first mid-span region after the sort by X.
                                                // Support stirrups fill the gap from the first break
                                                // up to that point. cor_index is shared by all support
                                                // regions of this beam; it advances by one here and
                                                // by two in the intermediate branch.
                                                double End_Break_PTX_Spp = cor[cor_index].PTX;

                                                // Y coordinates of the gap's two ends: the first
                                                // break and the first mid stirrup.
                                                double Start_Break_PTY_Spp = Breakinf[0].BreakY;
                                                double End_Break_PTY_Spp = cor[cor_index].PTY;
                                                ++cor_index;
                                                double Start_Break_PTZ_Spp = Beam_EP_Z;



                                                // Length of the gap from the first break to the
                                                // first mid-span stirrup.
                                                double Bar_Supported_Factor_X_Spp = End_Break_PTX_Spp - Start_Break_PTX_Spp;
                                                Bar_Supported_Factor_X_Spp = Bar_Supported_Factor_X_Spp * Bar_Supported_Factor_X_Spp;

                                                double Bar_Supported_Factor_Y_Spp = End_Break_PTY_Spp - Start_Break_PTY_Spp;
                                                Bar_Supported_Factor_Y_Spp = Bar_Supported_Factor_Y_Spp * Bar_Supported_Factor_Y_Spp;
                                                double Bar_Supported_Factor_F_Spp = (Math.Sqrt(Bar_Supported_Factor_X_Spp + Bar_Supported_Factor_Y_Spp));


                                                // Example: first break at x = 0, first mid stirrup
                                                // at x = 1.5 and spacing 0.15 give round(10) = 10
                                                // stirrups at 0, 0.15 and so on up to 1.35. The loop
                                                // starts at 0, so one stirrup sits on the break
                                                // itself.
                                                double Stirrup_loop_checker_Spp = Math.Round(Bar_Supported_Factor_F_Spp / space_of_stirrup_Spp,0);

                                               
                                                // dy and dx of the gap, pointing from the first
                                                // break toward the first mid stirrup.
                                                double break_Angle_Spp = End_Break_PTY_Spp - Start_Break_PTY_Spp;
                                                double break_Angle_2_Spp = End_Break_PTX_Spp - Start_Break_PTX_Spp;

                                                // The acute angle of the gap, placed in its quadrant
                                                // below to give teta_Spp.
                                                double break_Angle_3_Spp = Math.Abs(Math.Atan(break_Angle_Spp / break_Angle_2_Spp));

                                                double teta_Spp = 0;
                                                // A horizontal gap points at 0 toward +X and at π
                                                // otherwise.
                                                if (break_Angle_Spp == 0)
                                                {
                                                    if (break_Angle_2_Spp > 0)
                                                    {
                                                        teta_Spp = 0;

                                                    }
                                                    else
                                                    {
                                                        teta_Spp = System.Math.PI;
                                                    }
                                                }
                                                else if (break_Angle_2_Spp == 0)
                                                {

                                                    if (break_Angle_2_Spp == 0)
                                                        if (break_Angle_Spp > 0)
                                                        {
                                                            teta_Spp = System.Math.PI / 2;

                                                        }
                                                        else
                                                        {
                                                            teta_Spp = (System.Math.PI * 3) / 2;

                                                        }
                                                }
                                                else
                                                {
                                                    if (break_Angle_Spp > 0 && break_Angle_2_Spp > 0)
                                                    {
                                                        teta_Spp = break_Angle_3_Spp;

                                                    }
                                                    else if (break_Angle_Spp < 0 && break_Angle_2_Spp < 0)
                                                    {
                                                        teta_Spp = System.Math.PI + break_Angle_3_Spp;
                                                    }
                                                    else if (break_Angle_Spp > 0 && break_Angle_2_Spp < 0)
                                                    {
                                                        teta_Spp = System.Math.PI - break_Angle_3_Spp;
                                                    }
                                                    else if (break_Angle_Spp < 0 && break_Angle_2_Spp > 0)
                                                    {
                                                        teta_Spp = (System.Math.PI * 2) - break_Angle_3_Spp;

                                                    }
                                                }
                                                // The shared step vector is replaced by the gap's
                                                // unit direction. It orients these stirrups and
                                                // stays set for later support regions, including the
                                                // intermediate branch, which also steps along it.
                                                Stirrup_Point_IncrX = break_Angle_2_Spp / Bar_Supported_Factor_F_Spp;
                                                Stirrup_Point_IncrY = break_Angle_Spp / Bar_Supported_Factor_F_Spp;




                                                // The loop starts at 0, so the first stirrup of this
                                                // run is at the break.
                                                for (double sloop_ = 0; sloop_ < Stirrup_loop_checker_Spp; sloop_++)
                                                {

                                                    double[,] point_global_corr_12 = new double[4, 1];

                                                    // Corners are built as for mid-span stirrups, but
                                                    // rotated by this gap's direction.
                                                    CORRTRANS Local_Cord_Corr = new CORRTRANS(0,
                                                     -Stirrup_width_Spp / 2,
                                                     0,
                                                     Start_Break_PTX_Spp,
                                                     Start_Break_PTY_Spp,
                                                     Y_mod_Spp,
                                                     Stirrup_Point_IncrY,
                                                     Stirrup_Point_IncrX,
                                                     point_global_corr_12);

                                                    XYZ stirrup_p1_Spp = new XYZ(
                                                    point_global_corr_12[0, 0],
                                                    point_global_corr_12[1, 0],
                                                    point_global_corr_12[2, 0]);


                                                    CORRTRANS Local_Cord_2 = new CORRTRANS(0,
                                                      Stirrup_width_Spp / 2,
                                                     0,
                                                     Start_Break_PTX_Spp,
                                                     Start_Break_PTY_Spp,
                                                     Y_mod_Spp,
                                                     Stirrup_Point_IncrY,
                                                     Stirrup_Point_IncrX,
                                                     point_global_corr_12);

                                                    XYZ stirrup_p2_Spp = new XYZ(
                                                    point_global_corr_12[0, 0],
                                                    point_global_corr_12[1, 0],
                                                    point_global_corr_12[2, 0]);

                                                    CORRTRANS Local_Cord_3 = new CORRTRANS(0,
                                                     Stirrup_width_Spp / 2,
                                                     -Stirrup_height_Spp,
                                                     Start_Break_PTX_Spp,
                                                     Start_Break_PTY_Spp,
                                                     Y_mod_Spp,
                                                     Stirrup_Point_IncrY,
                                                     Stirrup_Point_IncrX,
                                                     point_global_corr_12);

                                                    XYZ stirrup_p3_Spp= new XYZ(
                                                    point_global_corr_12[0, 0],
                                                    point_global_corr_12[1, 0],
                                                    point_global_corr_12[2, 0]);

                                                    CORRTRANS Local_Cord_4 = new CORRTRANS(0,
                                                    -Stirrup_width_Spp / 2,
                                                    -Stirrup_height_Spp,
                                                    Start_Break_PTX_Spp,
                                                    Start_Break_PTY_Spp,
                                                    Y_mod_Spp,
                                                     Stirrup_Point_IncrY,
                                                     Stirrup_Point_IncrX,
                                                     point_global_corr_12);

                                                    XYZ stirrup_p4_Spp = new XYZ(
                                                    point_global_corr_12[0, 0],
                                                    point_global_corr_12[1, 0],
                                                    point_global_corr_12[2, 0]);
                                                    // The normal follows the gap's direction, so these
                                                    // stirrups stand across the gap's line.
                                                    XYZ normal_Spp = new XYZ(Stirrup_Point_IncrX, Stirrup_Point_IncrY, 0);
                                                    //start model
                                                    Line Diagonal_line_1 = Line.CreateBound(stirrup_p1_Spp, stirrup_p2_Spp);
                                                    Line Diagonal_line_2 = Line.CreateBound(stirrup_p2_Spp, stirrup_p3_Spp);
                                                    Line Diagonal_line_3 = Line.CreateBound(stirrup_p3_Spp, stirrup_p4_Spp);
                                                    Line Diagonal_line_4 = Line.CreateBound(stirrup_p4_Spp, stirrup_p1_Spp);
                                                    List<Curve> stirrup_curveArray_dismensions = new List<Curve>();
                                                    stirrup_curveArray_dismensions.Add(Diagonal_line_1);
                                                    stirrup_curveArray_dismensions.Add(Diagonal_line_2);
                                                    stirrup_curveArray_dismensions.Add(Diagonal_line_3);
                                                    stirrup_curveArray_dismensions.Add(Diagonal_line_4);

                                                    RebarHookType rebarHookType_mid_span = RebarHookType.Create(model, hook_angle, Local_Axis_Sin);
                                                    // Each support stirrup is hosted by the beam, has no
                                                    // hooks and uses the region's stirrup type.
                                                    Rebar Dia_Stirrup = Rebar.CreateFromCurves(model, RebarStyle.Standard, Stirrup_Type_Spp, null, null, Beam, normal_Spp, stirrup_curveArray_dismensions, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);

                                                    // Positions advance from the first break toward the
                                                    // first mid-span stirrup.
                                                    Start_Break_PTX_Spp = Start_Break_PTX_Spp + (space_of_stirrup_Spp) * System.Math.Cos(teta_Spp);
                                                    Start_Break_PTY_Spp = Start_Break_PTY_Spp + (space_of_stirrup_Spp) * System.Math.Sin(teta_Spp);
                                                    // The document is regenerated after each support
                                                    // stirrup.
                                                    model.Regenerate();
                                                }

                                            
                                            }
                                            //END SUPPORT STIRRUPS
                                            else if (Diff_x_EndBreak <= 1 && Diff_y_EndBreak <= 1)
                                            {


                                                // The end-support region uses its own stirrup and
                                                // cover values.
                                                double Stirrup_width_Spp = REGION.Stirrup.width;
                                                double Top_Cover_offset_Spp = REGION.Covers.Top_Cover;
                                                double Bottom_Cover_offset_Spp = REGION.Covers.Bottom_Cover;
                                                double Left_Side_Cover_Spp = REGION.Covers.Left_Side_Cover;
                                                double Right_Side_Cover_Spp = REGION.Covers.Right_Side_Cover;
                                                double Combine_side_cover_Spp = Left_Side_Cover_Spp + Right_Side_Cover_Spp;
                                                double Diameter_of_stirrup_Spp = REGION.Stirrup.dia;


                                                //Local axis and section data
                                                double Stirrup_height_Spp = H_IN - (Top_Cover_offset_Spp + Bottom_Cover_offset_Spp + Diameter_of_stirrup_Spp);
                                                double Y_mod_Spp = Beam_EP_Z - Top_Cover_offset_Spp - (Diameter_of_stirrup_Spp / 2);

                                                RebarBarType Stirrup_Type_Spp = RebarBarType.Create(model);
                                                Stirrup_Type_Spp.BarDiameter = Diameter_of_stirrup_Spp;
                                                double space_of_stirrup_Spp = REGION.Stirrup.spacing;


                                                double Start_Break_PTX_Spp = Breakinf[Breakinf.Count - 1].BreakX;


                                                // The end support does not advance cor_index. It always
                                                // uses the last cor entry, which after the sort by X
                                                // is the last stirrup of the last mid-span region.
                                                // Stirrups start one spacing past that stirrup and
                                                // step toward the last break.
                                                double End_Break_PTX_Spp = cor[cor.Count - 1].PTX;

                                                // Y coordinates of the last break and of the last
                                                // mid-span stirrup.
                                                double Start_Break_PTY_Spp = Breakinf[Breakinf.Count - 1].BreakY;
                                                double End_Break_PTY_Spp = cor[cor.Count - 1].PTY;
                                                
                                                double Start_Break_PTZ_Spp = Beam_EP_Z;



                                                // The direction runs from the last mid stirrup
                                                // toward the last break, and the shared step vector
                                                // is set to it below.
                                                double Bar_Supported_Factor_X_Spp = Start_Break_PTX_Spp - End_Break_PTX_Spp;
                                                Bar_Supported_Factor_X_Spp = Bar_Supported_Factor_X_Spp * Bar_Supported_Factor_X_Spp;

                                                double Bar_Supported_Factor_Y_Spp = Start_Break_PTY_Spp - End_Break_PTY_Spp;
                                                Bar_Supported_Factor_Y_Spp = Bar_Supported_Factor_Y_Spp * Bar_Supported_Factor_Y_Spp;
                                                double Bar_Supported_Factor_F_Spp = (Math.Sqrt(Bar_Supported_Factor_X_Spp + Bar_Supported_Factor_Y_Spp));


                                                // Example: last mid stirrup at 4.35, break at 6 and
                                                // spacing 0.15 give round(11) = 11. The loop starts
                                                // at 1, so 10 stirrups are placed at 4.5, 4.65 and
                                                // so on up to 5.85.
                                                double Stirrup_loop_checker_Spp = Math.Round(Bar_Supported_Factor_F_Spp / space_of_stirrup_Spp, 0);


                                                // dy and dx from the last mid stirrup toward the
                                                // last break.
                                                double break_Angle_Spp = Start_Break_PTY_Spp - End_Break_PTY_Spp;
                                                double break_Angle_2_Spp = Start_Break_PTX_Spp - End_Break_PTX_Spp;

                                                double break_Angle_3_Spp = Math.Abs(Math.Atan(break_Angle_Spp / break_Angle_2_Spp));

                                                double teta_Spp = 0;
                                                if (break_Angle_Spp == 0)
                                                {
                                                    if (break_Angle_2_Spp > 0)
                                                    {
                                                        teta_Spp = 0;

                                                    }
                                                    else
                                                    {
                                                        teta_Spp = System.Math.PI;
                                                    }
                                                }
                                                else if (break_Angle_2_Spp == 0)
                                                {

                                                    if (break_Angle_2_Spp == 0)
                                                        if (break_Angle_Spp > 0)
                                                        {
                                                            teta_Spp = System.Math.PI / 2;

                                                        }
                                                        else
                                                        {
                                                            teta_Spp = (System.Math.PI * 3) / 2;

                                                        }
                                                }
                                                else
                                                {
                                                    if (break_Angle_Spp > 0 && break_Angle_2_Spp > 0)
                                                    {
                                                        teta_Spp = break_Angle_3_Spp;

                                                    }
                                                    else if (break_Angle_Spp < 0 && break_Angle_2_Spp < 0)
                                                    {
                                                        teta_Spp = System.Math.PI + break_Angle_3_Spp;
                                                    }
                                                    else if (break_Angle_Spp > 0 && break_Angle_2_Spp < 0)
                                                    {
                                                        teta_Spp = System.Math.PI - break_Angle_3_Spp;
                                                    }
                                                    else if (break_Angle_Spp < 0 && break_Angle_2_Spp > 0)
                                                    {
                                                        teta_Spp = (System.Math.PI * 2) - break_Angle_3_Spp;

                                                    }
                                                }
                                                // The shared step vector now points toward the last
                                                // break and stays set for any support region
                                                // processed after this one.
                                                Stirrup_Point_IncrX = break_Angle_2_Spp / Bar_Supported_Factor_F_Spp;
                                                Stirrup_Point_IncrY = break_Angle_Spp / Bar_Supported_Factor_F_Spp;



                                                //stirrups run from the last mid span stirrup towards the end support
                                                End_Break_PTX_Spp = End_Break_PTX_Spp + (space_of_stirrup_Spp) * System.Math.Cos(teta_Spp);
                                                End_Break_PTY_Spp = End_Break_PTY_Spp + (space_of_stirrup_Spp) * System.Math.Sin(teta_Spp);
                                                // Starting at 1 leaves out the position of the last
                                                // mid stirrup, which already has one.
                                                for (double sloop_ = 1; sloop_ < Stirrup_loop_checker_Spp; sloop_++)
                                                {


                                                    double[,] point_global_corr_12 = new double[4, 1];

                                                    // Corners are placed around the current point,
                                                    // oriented by the gap's direction.
                                                    CORRTRANS Local_Cord_Corr = new CORRTRANS(0,
                                                     -Stirrup_width_Spp / 2,
                                                     0,
                                                     End_Break_PTX_Spp,
                                                     End_Break_PTY_Spp,
                                                     Y_mod_Spp,
                                                     Stirrup_Point_IncrY,
                                                     Stirrup_Point_IncrX,
                                                     point_global_corr_12);

                                                    XYZ stirrup_p1_Spp = new XYZ(
                                                    point_global_corr_12[0, 0],
                                                    point_global_corr_12[1, 0],
                                                    point_global_corr_12[2, 0]);


                                                    CORRTRANS Local_Cord_2 = new CORRTRANS(0,
                                                      Stirrup_width_Spp / 2,
                                                     0,
                                                     End_Break_PTX_Spp,
                                                     End_Break_PTY_Spp,
                                                     Y_mod_Spp,
                                                     Stirrup_Point_IncrY,
                                                     Stirrup_Point_IncrX,
                                                     point_global_corr_12);

                                                    XYZ stirrup_p2_Spp = new XYZ(
                                                    point_global_corr_12[0, 0],
                                                    point_global_corr_12[1, 0],
                                                    point_global_corr_12[2, 0]);

                                                    CORRTRANS Local_Cord_3 = new CORRTRANS(0,
                                                     Stirrup_width_Spp / 2,
                                                     -Stirrup_height_Spp,
                                                     End_Break_PTX_Spp,
                                                     End_Break_PTY_Spp,
                                                     Y_mod_Spp,
                                                     Stirrup_Point_IncrY,
                                                     Stirrup_Point_IncrX,
                                                     point_global_corr_12);

                                                    XYZ stirrup_p3_Spp = new XYZ(
                                                    point_global_corr_12[0, 0],
                                                    point_global_corr_12[1, 0],
                                                    point_global_corr_12[2, 0]);

                                                    CORRTRANS Local_Cord_4 = new CORRTRANS(0,
                                                    -Stirrup_width_Spp / 2,
                                                    -Stirrup_height_Spp,
                                                    End_Break_PTX_Spp,
                                                    End_Break_PTY_Spp,
                                                    Y_mod_Spp,
                                                     Stirrup_Point_IncrY,
                                                     Stirrup_Point_IncrX,
                                                     point_global_corr_12);

                                                    XYZ stirrup_p4_Spp = new XYZ(
                                                    point_global_corr_12[0, 0],
                                                    point_global_corr_12[1, 0],
                                                    point_global_corr_12[2, 0]);
                                                    // The normal follows the gap's direction toward the
                                                    // last break.
                                                    XYZ normal_Spp = new XYZ(Stirrup_Point_IncrX, Stirrup_Point_IncrY, 0);
                                                    //start model
                                                    Line Diagonal_line_1 = Line.CreateBound(stirrup_p1_Spp, stirrup_p2_Spp);
                                                    Line Diagonal_line_2 = Line.CreateBound(stirrup_p2_Spp, stirrup_p3_Spp);
                                                    Line Diagonal_line_3 = Line.CreateBound(stirrup_p3_Spp, stirrup_p4_Spp);
                                                    Line Diagonal_line_4 = Line.CreateBound(stirrup_p4_Spp, stirrup_p1_Spp);
                                                    List<Curve> stirrup_curveArray_dismensions = new List<Curve>();
                                                    stirrup_curveArray_dismensions.Add(Diagonal_line_1);
                                                    stirrup_curveArray_dismensions.Add(Diagonal_line_2);
                                                    stirrup_curveArray_dismensions.Add(Diagonal_line_3);
                                                    stirrup_curveArray_dismensions.Add(Diagonal_line_4);

                                                    RebarHookType rebarHookType_mid_span = RebarHookType.Create(model, hook_angle, Local_Axis_Sin);
                                                    Rebar Dia_Stirrup = Rebar.CreateFromCurves(model, RebarStyle.Standard, Stirrup_Type_Spp, null, null, Beam, normal_Spp, stirrup_curveArray_dismensions, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);

                                                    // Advance one spacing toward the last break.
                                                    End_Break_PTX_Spp = End_Break_PTX_Spp + (space_of_stirrup_Spp) * System.Math.Cos(teta_Spp);
                                                    End_Break_PTY_Spp = End_Break_PTY_Spp + (space_of_stirrup_Spp) * System.Math.Sin(teta_Spp);
                                                    model.Regenerate();
                                                }


                                            }
                                            //START INTERMEDIATE SUPPORT STIRRUPS
                                            else
                                            {
                                                // An intermediate support fills the gap between the
                                                // last stirrup of one mid region and the first
                                                // stirrup of the next.
                                                double Stirrup_width_Sup = REGION.Stirrup.width;
                                                double Top_Cover_offset_Sup = REGION.Covers.Top_Cover;
                                                double Bottom_Cover_offset_Sup = REGION.Covers.Bottom_Cover;
                                                double Left_Side_Cover_Sup = REGION.Covers.Left_Side_Cover;
                                                double Right_Side_Cover_Sup = REGION.Covers.Right_Side_Cover;
                                                double Combine_side_cover_Sup = Left_Side_Cover_Sup + Right_Side_Cover_Sup;
                                                double Diameter_of_stirrup_Sup = REGION.Stirrup.dia;


                                                //Local axis and section data
                                                double Stirrup_height_Sup = H_IN - (Top_Cover_offset_Sup + Bottom_Cover_offset_Sup + Diameter_of_stirrup_Sup);
                                                // The same top-leg height as in the other stirrup
                                                // branches.
                                                double Y_mod_Sup = Beam_EP_Z - Top_Cover_offset_Sup - (Diameter_of_stirrup_Sup / 2);

                                                RebarBarType Stirrup_Type_Sup = RebarBarType.Create(model);
                                                Stirrup_Type_Sup.BarDiameter = Diameter_of_stirrup_Sup;
                                                double space_of_stirrup_Sup = REGION.Stirrup.spacing;


                                                // After the first-break region has taken cor[0],
                                                // entries come in pairs (1,2), (3,4) and so on. This
                                                // pairing holds when each mid region added two
                                                // entries. If cor is too short, the index read
                                                // throws, and the catch below turns that into a
                                                // terminated import.
                                                double Start_Break_PTX_Sup = cor[cor_index].PTX;
                                                double Start_Break_PTY_Sup = cor[cor_index].PTY;

                                                ++cor_index;


                                                // The first stirrup of the next mid region closes
                                                // the gap.
                                                double End_Break_PTX_Sup = cor[cor_index].PTX;
                                                double End_Break_PTY_Sup = cor[cor_index].PTY;

                                                ++cor_index;
                                                double Start_Break_PTZ_Sup = Beam_EP_Z;


                                                // Length of the gap between the two mid-region
                                                // stirrups.
                                                double Bar_Supported_Factor_X_Sup = Start_Break_PTX_Sup - End_Break_PTX_Sup;
                                                Bar_Supported_Factor_X_Sup = Bar_Supported_Factor_X_Sup * Bar_Supported_Factor_X_Sup;

                                                double Bar_Supported_Factor_Y_Sup = Start_Break_PTY_Sup - End_Break_PTY_Sup;
                                                Bar_Supported_Factor_Y_Sup = Bar_Supported_Factor_Y_Sup * Bar_Supported_Factor_Y_Sup;
                                                double Bar_Supported_Factor_F_Sup = (Math.Sqrt(Bar_Supported_Factor_X_Sup + Bar_Supported_Factor_Y_Sup));


                                                // Example: gap from x = 4.0 to x = 8.0 with spacing
                                                // 0.15 gives 26.67, rounded to 27; the first point
                                                // already has its mid-span stirrup, so 26 stirrups
                                                // start one spacing past it.
                                                double Stirrup_loop_checker_Sup = Math.Round(Bar_Supported_Factor_F_Sup / space_of_stirrup_Sup, 0);
                                                // The step vector here is whatever
                                                // Stirrup_Point_IncrX/IncrY hold at this point: the
                                                // beam direction, or the gap direction left by an
                                                // end-support branch processed earlier.
                                                Start_Break_PTX_Sup = Start_Break_PTX_Sup + (space_of_stirrup_Sup) * Stirrup_Point_IncrX;
                                                Start_Break_PTY_Sup = Start_Break_PTY_Sup + (space_of_stirrup_Sup) * Stirrup_Point_IncrY;



                                                // Starting at 1 leaves out the gap's first point,
                                                // which already has its mid-span stirrup.
                                                for (double s_ = 1; s_ < Stirrup_loop_checker_Sup; s_++)
                                                {


                                                    double[,] point_global_corr_12 = new double[4, 1];

                                                    CORRTRANS Local_Cord_Corr = new CORRTRANS(0,
                                                     -Stirrup_width_Sup / 2,
                                                     0,
                                                     Start_Break_PTX_Sup,
                                                     Start_Break_PTY_Sup,
                                                     Y_mod_Sup,
                                                     Stirrup_Point_IncrY,
                                                     Stirrup_Point_IncrX,
                                                     point_global_corr_12);

                                                    XYZ stirrup_p1_Sup = new XYZ(
                                                    point_global_corr_12[0, 0],
                                                    point_global_corr_12[1, 0],
                                                    point_global_corr_12[2, 0]);


                                                    CORRTRANS Local_Cord_2 = new CORRTRANS(0,
                                                      Stirrup_width_Sup / 2,
                                                     0,
                                                     Start_Break_PTX_Sup,
                                                     Start_Break_PTY_Sup,
                                                     Y_mod_Sup,
                                                     Stirrup_Point_IncrY,
                                                     Stirrup_Point_IncrX,
                                                     point_global_corr_12);

                                                    XYZ stirrup_p2_Sup = new XYZ(
                                                    point_global_corr_12[0, 0],
                                                    point_global_corr_12[1, 0],
                                                    point_global_corr_12[2, 0]);

                                                    CORRTRANS Local_Cord_3 = new CORRTRANS(0,
                                                     Stirrup_width_Sup / 2,
                                                     -Stirrup_height_Sup,
                                                     Start_Break_PTX_Sup,
                                                     Start_Break_PTY_Sup,
                                                     Y_mod_Sup,
                                                     Stirrup_Point_IncrY,
                                                     Stirrup_Point_IncrX,
                                                     point_global_corr_12);

                                                    XYZ stirrup_p3_Sup = new XYZ(
                                                    point_global_corr_12[0, 0],
                                                    point_global_corr_12[1, 0],
                                                    point_global_corr_12[2, 0]);

                                                    CORRTRANS Local_Cord_4 = new CORRTRANS(0,
                                                    -Stirrup_width_Sup / 2,
                                                    -Stirrup_height_Sup,
                                                    Start_Break_PTX_Sup,
                                                    Start_Break_PTY_Sup,
                                                    Y_mod_Sup,
                                                     Stirrup_Point_IncrY,
                                                     Stirrup_Point_IncrX,
                                                     point_global_corr_12);

                                                    XYZ stirrup_p4_Sup = new XYZ(
                                                    point_global_corr_12[0, 0],
                                                    point_global_corr_12[1, 0],
                                                    point_global_corr_12[2, 0]);
                                                    // The normal uses the same step vector, so the
                                                    // stirrup plane stands across the stepping
                                                    // direction.
                                                    XYZ normal_Sup = new XYZ(Stirrup_Point_IncrX, Stirrup_Point_IncrY, 0);
                                                    //start model
                                                    Line Diagonal_line_1 = Line.CreateBound(stirrup_p1_Sup, stirrup_p2_Sup);
                                                    Line Diagonal_line_2 = Line.CreateBound(stirrup_p2_Sup, stirrup_p3_Sup);
                                                    Line Diagonal_line_3 = Line.CreateBound(stirrup_p3_Sup, stirrup_p4_Sup);
                                                    Line Diagonal_line_4 = Line.CreateBound(stirrup_p4_Sup, stirrup_p1_Sup);
                                                    List<Curve> stirrup_curveArray_dismensions = new List<Curve>();
                                                    stirrup_curveArray_dismensions.Add(Diagonal_line_1);
                                                    stirrup_curveArray_dismensions.Add(Diagonal_line_2);
                                                    stirrup_curveArray_dismensions.Add(Diagonal_line_3);
                                                    stirrup_curveArray_dismensions.Add(Diagonal_line_4);

                                                    RebarHookType rebarHookType_mid_span = RebarHookType.Create(model, hook_angle, Local_Axis_Sin);
                                                    Rebar Dia_Stirrup = Rebar.CreateFromCurves(model, RebarStyle.Standard, Stirrup_Type_Sup, null, null, Beam, normal_Sup, stirrup_curveArray_dismensions, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);

                                                    // Here the document is regenerated before the
                                                    // position advances; the next point depends only on
                                                    // the step vector.
                                                    model.Regenerate();
                                                    Start_Break_PTX_Sup = Start_Break_PTX_Sup + (space_of_stirrup_Sup) * Stirrup_Point_IncrX;
                                                    Start_Break_PTY_Sup = Start_Break_PTY_Sup + (space_of_stirrup_Sup) * Stirrup_Point_IncrY;
                                                }
                                            }

                                            // Logged once per support region after its stirrups.
                                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Finished modeling " + REGION.Name + " Stirrups at support for " + Beam_type_name);
                                        }
                                    }
                                    //End Draw Support stirrups
                                }
                                catch
                                {

                                    // Any exception while reading or modeling this beam ends up
                                    // here. Bars created before the failure stay in the
                                    // transaction, which is still committed at the end.
                                    log.Add("[------------------------------------------------------------------------------------------------------------");
                                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Error in modling " + Beam_type_name);
                                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Check for Zero Values in RFT at sections");
                                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Importing will terminate ");
                                    log.Add("[------------------------------------------------------------------------------------------------------------");
                                    // The flag stops the level loop as well, through the checks
                                    // after the model-beam loop and after each level.
                                    import_terminated = true;
                                    // Leaves the model-beam loop; the remaining file beams and
                                    // levels are not processed.
                                    break;
                                }
                                // The file beam's records are read once, for its first match.
                                break;

                            }

                        }

                        //End beam model 

                    }

                    // Propagates a failure out of the file-beam loop.
                    if (import_terminated)
                    {
                        break;
                    }

                    // No model beam matched, but the record's breaks and regions must still be
                    // read to move x past them. Otherwise the next beam record would be read from
                    // the wrong line.
                    if(found_beam_flag == "notfound")
                    {
                        // A separator line marks the not-found beam in the log.
                        log.Add("[------------------------------------------------------------------------------------------------------------");
                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] " + Beam_type_name + " didn't find matching Beam with same coordinates in this model");
                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Kindly Make sure you import RFT at he same model you exported geomtry from or Check PLView For dublication");
                        log.Add("--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*");
                        log.Add("--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*");
                        // this is only for the desgin reagions it self without reading the rpoerties of the elements for which there are design reagions
                        string input_beam_section = file[x];
                        // The section-type line is consumed, as on the match path.
                        x++;


                        // The break lines are read the same way as on a match: three lines each.
                        int NO_OF_BREAKS = Convert.ToInt16(file[x]); 
                        x++;
                        // The breaks are not sorted here; they are needed only so that the region
                        // records can be parsed.
                        List<Break_Info> Breakinf = new List<Break_Info>();
                        for (int i = 0; i < NO_OF_BREAKS; i++)
                        {
                            Break_Info BI = new Break_Info();
                            BI.BreakName = Convert.ToString(file[x]);
                            x++;
                            BI.BreakX = Convert.ToDouble(file[x]);
                            x++;
                            BI.BreakY = Convert.ToDouble(file[x]);
                            x++;
                            Breakinf.Add(BI);
                        }

                        SPANS Span_Data = new SPANS(Breakinf);
                        // The region count, read after the breaks, as on the match path.
                        int Desgn_region_size = Convert.ToInt16(file[x]);
                        x++;
                        List<Designs_Regions> O_L_Designs_Regions = new List<Designs_Regions>();



                        // Regions are parsed only to advance x; nothing is drawn for them.
                        for (int z = 0; z < Desgn_region_size; z++)
                        {

                            // The constructor moves x past each region record.
                            Designs_Regions NDR = new Designs_Regions(x, file, Breakinf, out x);
                            O_L_Designs_Regions.Add(NDR);



                        }
                    }
                    // Closing log lines for a beam that was matched and modeled.
                    if (found_beam_flag == "found")
                    {
                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] RFT modeling for  " + Beam_type_name + " finished");
                        log.Add("--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*");
                        log.Add("--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*");
                    }
                }

                // After a failure, no further levels are processed.
                if (import_terminated)
                {
                    break;
                }
            }

            //output LOG




            StreamWriter SW = new StreamWriter(log_folder + "/Beams LOG.txt");

            // Log lines are written in order. The StreamWriter above overwrites any earlier "Beams
            // LOG.txt" in that folder.
            foreach (string str in log)
            {

                SW.WriteLine(str);

            }

            // Closing the writer flushes the log to disk before the window below is given its
            // path.
            SW.Close();
            // RFT_mport receives the folder and the file name separately. The name keeps the
            // leading slash used when the file was written.
            RFT_mport RFT_M = new RFT_mport();

            RFT_M.path = @log_folder;
            RFT_M.file_name = "/Beams LOG.txt";
            
            // The log window is shown before the commit.
            RFT_M.ShowDialog();
            

            // Everything created in this run, up to any failure, is committed here as a single
            // transaction.
            modification_2.Commit();
            
       

            // Succeeded is returned even when the log reports a terminated import.
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        

        #region data classes



        /// <summary>
        /// Parsed form of one design region record. The record holds: name, four covers, start and
        /// end break names, section X and Y, a layer count with four lines per layer, a side-bar
        /// count with three lines per bar, and a stirrup count with three lines per stirrup.
        /// </summary>
        class Designs_Regions
        {
            /// <summary>
            /// Cover distances read from the record; every bar and stirrup position in Execute
            /// subtracts them.
            /// </summary>
            public covers Covers = new covers();
            /// <summary>
            /// Break names from the file, resolved to coordinates by looking them up in the beam's
            /// break list.
            /// </summary>
            public breaks Breaks = new breaks();
            public double SPAN;
            /// <summary>
            /// The section point is compared with the break positions to tell support regions from
            /// mid-span ones.
            /// </summary>
            public Section_Corrdinates Section_Corrdinates = new Section_Corrdinates();
            /// <summary>
            /// Layers in file order, each with diameter, bar count, position and depth.
            /// </summary>
            public List<Beam_RFT_Details> Layers_info = new List<Beam_RFT_Details>();
            

            private List<string> file = new List<string>();
            /// <summary>
            /// Name used only in log messages.
            /// </summary>
            public string Name;
            /// <summary>
            /// The loop bound for Layers_info in Execute; it equals the list's count after
            /// construction.
            /// </summary>
            public int No_Layers;
           
            /// <summary>
            /// Side bars in file order; Execute draws one bar per entry for mid regions.
            /// </summary>
            public List<Side_Bar> Side_Bar = new List<Side_Bar>();
            private double x1;
            private double y1;
            private double x2;
            private double y2;
            /// <summary>
            /// The loop bound for Side_Bar in Execute.
            /// </summary>
            public int No_SideBars;
           
            /// <summary>
            /// Holds one set of stirrup values. If the record lists several, the last one read
            /// wins.
            /// </summary>
            public Stirrup Stirrup = new Stirrup();

            /// <summary>
            /// index is a local copy advanced line by line, and index1 reports the final position.
            /// Example: one layer, no side bars and one stirrup consume 9 + 1 + 4 + 1 + 1 + 3 = 19
            /// lines.
            /// </summary>
            public Designs_Regions(int index, List<string> inputfile, List<Break_Info> br, out int index1)
            {
                // The region name is the first line of the record.
                Name = inputfile[index];
                index++;
                Covers.Top_Cover = Convert.ToDouble(inputfile[index]);
                index++;
                Covers.Bottom_Cover = Convert.ToDouble(inputfile[index]);
                index++;
                Covers.Left_Side_Cover = Convert.ToDouble(inputfile[index]);
                index++;
                Covers.Right_Side_Cover = Convert.ToDouble(inputfile[index]);
                index++;
                Breaks.Start_Break_Name = inputfile[index];
                index++;
                Breaks.End_Break_Name = inputfile[index];
                index++;
                // Section coordinates follow the two break names.
                Section_Corrdinates.X = Convert.ToDouble(inputfile[index]);
                index++;
                Section_Corrdinates.Y = Convert.ToDouble(inputfile[index]);
                index++;

                
                // Break names are matched exactly. A name that is not found leaves its coordinates
                // at 0, and with duplicate names the last break wins.
                foreach (Break_Info bri in br)
                {
                        

                    // Start break: its plan coordinates are copied into Breaks.
                    if (bri.BreakName == Breaks.Start_Break_Name)
                    {
                        Breaks.Start_Break_PTX = bri.BreakX;
                        Breaks.Start_Break_PTY = bri.BreakY;
                    }

                    // End break: both tests run for every break, so one break can serve as both
                    // start and end.
                    if (bri.BreakName == Breaks.End_Break_Name)
                    {
                        Breaks.End_Break_PTX = bri.BreakX;
                        Breaks.End_Break_PTY = bri.BreakY;
                    }

                }

                //read number of layers

                No_Layers = Convert.ToInt16(inputfile[index]);
               
                // Each layer then takes four lines: diameter, bar count, position and layer depth.
                index++;
                // Zero layers reads nothing and leaves Layers_info empty.
                for (int z = 0; z < No_Layers; z++)
                {
                    Beam_RFT_Details BRD = new Beam_RFT_Details();
                    // The diameter is parsed as a double, so it may be fractional.
                    BRD.DIA = Convert.ToDouble(inputfile[index]);
                    index++;
                    BRD.Numbers = Convert.ToInt16(inputfile[index]);
                        

                    index++;
                    // Position 1 is drawn as a bottom layer in Execute; other values as top.
                    BRD.Position = Convert.ToInt16(inputfile[index]);
                        
                    index++;
                    BRD.Layerdepth = Convert.ToDouble(inputfile[index]);

                    index++;

                    // Layers are kept in file order.
                    Layers_info.Add(BRD);
                }
                //end reading layers


                No_SideBars = Convert.ToInt16(inputfile[index]);

                // The side-bar count has been consumed; the side bars themselves follow.
                index++;

                // A count of 0 reads no lines, and the stirrup count follows directly.
                if (No_SideBars != 0)
                {
                    for (int i = 0; i < No_SideBars; i++)
                    {
                        Side_Bar SB = new Side_Bar();
                        SB.Dia = Convert.ToDouble(inputfile[index]);

                        index++;
                        SB.x = Convert.ToDouble(inputfile[index]);
                        index++;
                        SB.y = Convert.ToDouble(inputfile[index]);
                        index++;
                        Side_Bar.Add(SB);
                    }
                }

                // Stirrup count; each entry takes three lines: diameter, spacing and width.
                int Stirrups = Convert.ToInt16(inputfile[index]);
                
                index++;

                // With a count of 0, Stirrup keeps its default zeros.
                for (int i = 0; i < Stirrups; i++)
                {
                    Stirrup.dia = Convert.ToDouble(inputfile[index]);
                    index++;
                    
                    Stirrup.spacing = Convert.ToDouble(inputfile[index]);
                    index++;
                    Stirrup.width = Convert.ToDouble(inputfile[index]);
                    index++;
                }

                // The position just past this record is handed back to the caller.
                index1 = index;




            }
        }
        //the following are names that represent that r eading of data in a particular sequence
        //each class represent one or more parameters that need to be read from the text file
        public class covers
        {
            /// <summary>
            /// Distances from the beam faces to the stirrups. They are combined directly with the
            /// beam's h and b and with bar diameters.
            /// </summary>
            public double Top_Cover;
            public double Bottom_Cover;
            public double Left_Side_Cover;
            public double Right_Side_Cover;
        }
        /// <summary>
        /// Region start and end breaks: names from the file, coordinates filled from the break
        /// list.
        /// </summary>
        public class breaks
        {
            public string Start_Break_Name;
            public string End_Break_Name;
            /// <summary>
            /// Plan coordinates copied from the matching break; they stay 0 when no break name
            /// matches.
            /// </summary>
            public double Start_Break_PTX;
            public double Start_Break_PTY;
            public double End_Break_PTX;
            public double End_Break_PTY;
        }
        
        
        /// <summary>
        /// The region's section point in plan.
        /// </summary>
        public class Section_Corrdinates
        {
            public double X;
            public double Y;
        }
        /// <summary>
        /// One side bar: x is a sideways distance from the face at -width/2, y a height above the
        /// beam bottom, and Dia its diameter.
        /// </summary>
        public class Side_Bar
        {
            public double x;
            public double y;
            public double Dia;
        }
        /// <summary>
        /// Stirrup values: bar diameter, spacing along the beam, and width of the rectangle across
        /// the beam.
        /// </summary>
        public class Stirrup
        {
            /// <summary>
            /// Diameter of the closed stirrup bar; it also enters the cover and height arithmetic
            /// of the longitudinal bars.
            /// </summary>
            public double dia;
            public double spacing;
            public double width;
        }



        #region defining spans

        /// <summary>
        /// Builds one span for each consecutive pair of breaks, in list order, with its length.
        /// Example: breaks A(0,0), B(3,4) and C(3,10) give span A-B of length 5 and span B-C of
        /// length 6.
        /// </summary>
        class SPANS
        {
            /// <summary>
            /// One fewer than the number of breaks.
            /// </summary>
            public int No_of_Spans;
            public List<SpanData> Span_Data = new List<SpanData>();

            /// <summary>
            /// The breaks are used in the order given, so the spans follow that order.
            /// </summary>
            public SPANS(List<Break_Info> Breakinf)
            {
                // With n breaks there are n - 1 spans. An empty list gives -1, and the loop below
                // does not run.
                No_of_Spans = Breakinf.Count - 1;

                // Each span joins break m to break m + 1.
                for (int m = 0; m < No_of_Spans; m++)
                {
                    Break_Info BB = new Break_Info();
                    // BB refers to the list entry; the Break_Info created just above is replaced.
                    BB = Breakinf[m];
                    SpanData SD = new SpanData();
                    SD.Break_Name.Start = BB.BreakName;
                    SD.X.Start = BB.BreakX;
                    SD.Y.Start = BB.BreakY;
                    // The end of this span is the start of the next one.
                    SD.Break_Name.End = Breakinf[m + 1].BreakName;
                    SD.X.End = Breakinf[m + 1].BreakX;
                    SD.Y.End = Breakinf[m + 1].BreakY;
                    double temp_holder1 = (BB.BreakX - Breakinf[m + 1].BreakX);
                    temp_holder1 = (temp_holder1 * temp_holder1);
                    double temp_holder2 = (BB.BreakY - Breakinf[m + 1].BreakY);
                    temp_holder2 = (temp_holder2 * temp_holder2);
                    // Straight-line plan distance between the two breaks.
                    SD.Length = (System.Math.Sqrt(temp_holder1 + temp_holder2));
                    Span_Data.Add(SD);
                }
            }
        }

        /// <summary>
        /// One span's break names, coordinates and length. The constructor creates the holder
        /// objects so they can be filled directly.
        /// </summary>
        public class SpanData
        {
            public X X;
            public Y Y;
            public BreakName Break_Name;
            public double Length;
            /// <summary>
            /// The holders exist as soon as the object is built, so SPANS can assign to their
            /// fields without null checks.
            /// </summary>
            public SpanData()
            {
                X = new X();
                Y = new Y();
                Break_Name = new BreakName();

            }
        }

        public class X
        {
            public double Start;
            public double End;
        }
        public class Y
        {
            public double Start;
            public double End;
        }
        public class BreakName
        {

            public string Start;
            public string End;
        }
        #endregion

        /// <summary>
        /// One reinforcement layer as read from a region record.
        /// </summary>
        class Beam_RFT_Details
        {
            public double DIA;
            /// <summary>
            /// Bar count parsed with Convert.ToInt16.
            /// </summary>
            public int Numbers;
            public double Layerdepth;
            public int NO_OF_LAYERS;
            /// <summary>
            /// TOP is true when Position is 0. Reading it also sets Bottom to the opposite value as
            /// a side effect.
            /// </summary>
            public bool TOP
            {
                get
                {
                    // Position 0 means top here; Execute tests Position == 1 for bottom directly
                    // instead.
                    if (Position == 0)
                    {
                        Bottom = false;
                        return true;
                    }
                    else
                    {
                        Bottom = true;
                        return false;
                    }
                }
            }
            /// <summary>
            /// Bottom is set only when TOP is read; until then it is false by default.
            /// </summary>
            public bool Bottom;
            /// <summary>
            /// Raw position code from the layer's third line.
            /// </summary>
            public int Position;
        }

        class Sections
        {
            public double TopCover;
            public double BotCover;
            public double Left_Side_Cover;
            public double Rightt_Side_Cover;
            public string Start_Break;
            public string End_Break;
            public double PTX;
            public double PTY;
            public string name;
        }
        class SideBars
        {
            public double x;
            public double y;
            public double Dia;
        }
        /// <summary>
        /// A named break point with plan coordinates, read as three lines per break.
        /// </summary>
        class Break_Info
        {
            public string BreakName = null;
            public double BreakX = 0.0;
            public double BreakY = 0.0;

            /// <summary>
            /// Sets the same defaults the field initializers already give.
            /// </summary>
            public Break_Info()
            {
                BreakName = null;
                BreakX = 0.0;
                BreakY = 0.0;
            }

            /// <summary>
            /// Builds a break from name and coordinates in one step.
            /// </summary>
            public Break_Info(string Break_Name, double X_Corrdinate, double Y_Corrdinate)
            {
                BreakName = Break_Name;
                BreakX = X_Corrdinate;
                BreakY = Y_Corrdinate;
            }
        }


        /// <summary>
        /// Plain matrix product used by CORRTRANS: an n×m matrix times an m×m2 matrix, giving a new
        /// n×m2 result through the out parameter.
        /// </summary>
        private class MMULT
        {
            private int nc, mc;
            private double[,] matrixa;
            private int nc2, mc2;
            private double[,] matrixb;
            /// <summary>
            /// The default constructor stores zero sizes and computes nothing.
            /// </summary>
            public MMULT()
            {
                nc = 0;
                mc = 0;
                nc2 = 0;
                mc2 = 0;

            }
            /// <summary>
            /// m is the inner dimension. The result array is newly allocated, so its sums start at
            /// zero. Example: a 4×4 identity times a 4×1 column returns the same column.
            /// </summary>
            public MMULT(int n, int m, int n2, int m2, double[,] FirstMatrix, double[,] SecondMatrix, out double[,] MMultMatrix)
            {
                // A fresh array for every product, so the caller's out variable ends up pointing
                // at new storage.
                MMultMatrix = new double[n, m2];
                nc = n;
                mc = m;
                matrixa = FirstMatrix;
                nc2 = n2;
                mc2 = m2;
                matrixb = SecondMatrix;
                // The outer loop runs over result columns; CORRTRANS always passes one column.
                for (int z = 0; z < mc2; z++)
                {
                    for (int i = 0; i < nc; i++)
                    {
                        for (int j = 0; j < mc; j++)
                        {
                            // Accumulates row i of the first matrix times column z of the second.
                            MMultMatrix[i, z] = MMultMatrix[i, z] + matrixa[i, j] * matrixb[j, z];
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Turns a point given in a beam-local frame into model coordinates. The local offset (XL,
        /// YL, ZL) is rotated about the vertical axis by the angle whose sine and cosine are
        /// passed, then added to the base point (AXL, AYL, AZL). The result goes into the caller's
        /// 4×1 array, whose last element is 1.
        /// </summary>
        private class CORRTRANS
        {

            /// <summary>
            /// The local offset in homogeneous form.
            /// </summary>
            double[,] point_local_corr = new double[4, 1];
            double[,] local_axis_corr = new double[4, 1];
            /// <summary>
            /// TRANS_MATRIX holds the rotated offset in its last column; ROTATION_MATRIX holds the
            /// plan rotation.
            /// </summary>
            double[,] TRANS_MATRIX = new double[4, 4];
            double[,] ROTATION_MATRIX = new double[4, 4];

            /// <summary>
            /// The default constructor only clears the matrices; no point is computed.
            /// </summary>
            public CORRTRANS()
            {
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        TRANS_MATRIX[i, j] = 0;
                    }
                }
                for (int z = 0; z < 4; z++)
                {
                    for (int q = 0; q < 4; q++)
                    {
                        ROTATION_MATRIX[z, q] = 0;
                    }
                }
            }
            /// <summary>
            /// Example: local (0, 0.5, 0), base (10, 20, 3), sin 0.6 and cos 0.8 rotate the offset
            /// to (-0.3, 0.4, 0) and give (9.7, 20.4, 3). Callers pass the beam's dy/L as sin and
            /// dx/L as cos, so a local Y offset moves the point at right angles to the axis in
            /// plan, and a local Z offset moves it vertically.
            /// </summary>
            public CORRTRANS(double XL, double YL, double ZL, double AXL, double AYL, double AZL, double sin, double cos, double[,] point_global_corr)
            {
                //trans_corr
                point_local_corr[0, 0] = XL;
                point_local_corr[1, 0] = YL;
                point_local_corr[2, 0] = ZL;
                // A fourth component of 1 keeps the offset in homogeneous form for the 4×4
                // rotation.
                point_local_corr[3, 0] = 1;

                local_axis_corr[0, 0] = AXL;
                local_axis_corr[1, 0] = AYL;
                local_axis_corr[2, 0] = AZL;
                // The base point carries w = 1, so multiplying it by TRANS_MATRIX adds the
                // translation column to it.
                local_axis_corr[3, 0] = 1;

                double[,] TEMP_LOC_V = new double[4, 1];

                MMULT m_ =new MMULT();

                // The rotation matrix is cleared before it is filled, so only the entries set
                // below are non-zero.
                for (int t = 0; t < 4; t++)
                {
                    for (int r = 0; r < 4; r++)
                    {
                        ROTATION_MATRIX[t, r] = 0;
                    }
                }

                // Rotation about Z: x' = cos·XL - sin·YL, y' = sin·XL + cos·YL, z' = ZL.
                ROTATION_MATRIX[0, 0] = cos;
                // The minus sign makes a positive YL point 90° counter-clockwise from the axis
                // direction.
                ROTATION_MATRIX[0, 1] = -sin;
                ROTATION_MATRIX[1, 0] = sin;
                ROTATION_MATRIX[1, 1] = cos;
                ROTATION_MATRIX[2, 2] = 1;
                ROTATION_MATRIX[3, 3] = 1;
                TEMP_LOC_V = new double[4, 1];
                // Step one: rotate the local offset.
                m_ = new MMULT(4, 4, 4,
                1,
                ROTATION_MATRIX, point_local_corr,
                out TEMP_LOC_V);




                for (int r = 0; r < 4; r++)
                {
                    for (int tm = 0; tm < 4; tm++)
                    {
                        TRANS_MATRIX[r, tm] = 0;
                    }
                }

                // Starts from the identity, so the base point passes through unchanged apart from
                // the translation.
                TRANS_MATRIX[0, 0] = 1;
                TRANS_MATRIX[1, 1] = 1;
                TRANS_MATRIX[2, 2] = 1;
                TRANS_MATRIX[3, 3] = 1;

                // Step two: the rotated offset becomes the translation column, so multiplying the
                // base point adds the offset to it.
                TRANS_MATRIX[0, 3] = TEMP_LOC_V[0, 0];
                TRANS_MATRIX[1, 3] = TEMP_LOC_V[1, 0];
                TRANS_MATRIX[2, 3] = TEMP_LOC_V[2, 0];
                // TEMP_LOC_V is replaced by the new product array, so reading it below gives the
                // final point.
                MMULT m_1 = new MMULT(4, 4, 4,
                        1,
                        TRANS_MATRIX, local_axis_corr,
                        out TEMP_LOC_V);

                // Copies all four components, including the homogeneous 1.
                for (int y_ = 0; y_ < 4; y_++)
                {
                    // The caller's array is written in place, and callers read it right after each
                    // construction.
                    point_global_corr[y_, 0] = TEMP_LOC_V[y_, 0];
                }

            }


        }
        /// <summary>
        /// Plan position of one mid-span stirrup, recorded for the first and last stirrup of each
        /// mid region.
        /// </summary>
        class STIRUPS_CORR
        {
            public double PTX;
            public double PTY;
        }


        #endregion
    }
}
