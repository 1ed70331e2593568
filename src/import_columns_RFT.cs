/*
 * Reads a text file of column and wall reinforcement data and creates Revit rebar for it in the
 * active model. The command picks the file, reads every line into an array, and walks that array
 * with a single cursor. For each record it either matches a model column by its analytical
 * geometry or takes the first wall the collector returns, then places vertical bars and stacked
 * horizontal ties on that host. All model changes run in one manual transaction that is rolled
 * back if the dialog is cancelled and committed after a log file is written beside the input and
 * shown in RFT_mport. Records must appear in the exact order and count the cursor expects, or
 * every later value is read from the wrong line.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Attributes;
using System.Collections.Generic;
using TaldeLor_Revit_Link;

namespace DradaTec
{
    //start of class
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]

    public class import_columns_RFT : IExternalCommand
    {
        //start of class


        //Start of main()

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            #region namespaces

            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;
            // Columns keeps only elements whose structural type is Column, and walls keeps every
            // Wall. Both collectors are enumerated again for each record in the file.
            ElementStructuralTypeFilter structuralTypeFilter = new ElementStructuralTypeFilter(StructuralType.Column);
            FilteredElementCollector Columns = new FilteredElementCollector(doc);
            ElementClassFilter wallFilter = new ElementClassFilter(typeof(Wall));
            FilteredElementCollector walls = new FilteredElementCollector(doc);
            Transaction trans = new Transaction(doc);
            walls.WherePasses(wallFilter);

            Columns.WherePasses(structuralTypeFilter);
            // Every bar type and rebar below is created inside this one transaction. It starts
            // before the dialog so a cancelled dialog can roll it back, and it is committed only
            // after the log has been written and shown.
            trans.Start("COL Transaction");

            #endregion
            
            #region FileDialogBox
            List<string> log = new List<string>();
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Title = "Slect Columns & Walls file";

            openFileDialog1.Filter = "COLUMN file (*.TXT*)|*.TXT*";
            openFileDialog1.FilterIndex = 2;
            openFileDialog1.RestoreDirectory = true;
            string Colfile_path_name = null;
            string log_folder = null;
            // Only an OK result sets the path. The input file's folder becomes log_folder, where
            // the log file is written at the end.
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Colfile_path_name = openFileDialog1.FileName;
                log_folder = Convert.ToString(Path.GetDirectoryName(openFileDialog1.FileName));
            }
            // With no file chosen, the open transaction is rolled back so the model is left
            // unchanged.
            if (Colfile_path_name == null)
            {
                trans.RollBack();
                return Result.Cancelled;
            }

            #endregion
            log.Add("[" + System.DateTime.Now.ToString("h:mm:ss tt") + "] log Started");
            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Reading file " + Colfile_path_name );
            string[] Colrow = File.ReadLines(Colfile_path_name).ToList().ToArray();
            bool matched_column_found = false;

            // rr is the shared read cursor into Colrow. Every read advances it by one line, so
            // each branch must consume exactly its own record's lines.
            int rr = 0;
            // Counts are parsed with Convert.ToInt16, so they must be integer text in the Int16
            // range.
            int colc = Convert.ToInt16(Colrow[rr]);
            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Found " + colc + " Column,wall /s in text file");
            rr++;

            //start of column loop
            for (int i = 0; i < colc; ++i)
            {
                // A flag of 0 selects the column branch, and any other value is handled as a wall.
                int element_type = Convert.ToInt16(Colrow[rr]);
                rr++;
                log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Detrmine element No " + i + " type");
                if (element_type == 0)
                {
                    matched_column_found = false;
                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Element No " + i + " detrmined as column");
                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Serching for matching column in Revit model ");
                    double X1 = Convert.ToDouble(Colrow[rr]) / 0.3048;
                    rr++;
                    double Y1 = Convert.ToDouble(Colrow[rr]) / 0.3048;
                    rr++;
                    double Z1 = Convert.ToDouble(Colrow[rr]) / 0.3048;
                    rr++;

                    double X2 = Convert.ToDouble(Colrow[rr]) / 0.3048;
                    rr++;
                    double Y2 = Convert.ToDouble(Colrow[rr]) / 0.3048;
                    rr++;
                    double Z2 = Convert.ToDouble(Colrow[rr]) / 0.3048;
                    rr++;

                    // Each model column is tested in collector order. Its analytical curve
                    // supplies both end points in internal feet.
                    foreach (Element collecol in Columns)
                    {

                        FamilyInstance col = collecol as FamilyInstance;
                        AnalyticalModel analytical = col.GetAnalyticalModel();
                        XYZ PP = analytical.GetCurve().GetEndPoint(0);
                        XYZ QQ = analytical.GetCurve().GetEndPoint(1);

                        double x1_rvt_col = PP.X;
                        double y1_rvt_col = PP.Y;
                        double z1_rvt_col = PP.Z;
                        double x2_rvt_col = QQ.X;
                        double y2_rvt_col = QQ.Y;
                        double z2_rvt_col = QQ.Z;

                        double x_diff = Math.Abs(x1_rvt_col - X1);
                        double y_diff = Math.Abs(y1_rvt_col - Y1);
                        double z_diff0 =Math.Round(Math.Round(z1_rvt_col,3) - Math.Round(Z1,3),3);
                        double z_diff1 = Math.Ceiling(Math.Ceiling(z2_rvt_col) - Math.Ceiling(Z1));
                        double z_diff2 = Math.Ceiling(Math.Ceiling(z1_rvt_col) - Math.Ceiling(Z1));

                        // A column matches when its analytical start point lies within 0.82 ft
                        // (about 0.25 m) of the file point in X and Y, and its top end and the
                        // file's start Z round up to the same whole foot. For example, a top of
                        // 9.84 ft and a Z1 of 9.2 ft both round up to 10, so their difference is
                        // 0. The first column that passes this test reads the next block of bar
                        // data from the file.
                        if (x_diff < 0.82 && y_diff < 0.82 && z_diff1 == 0)
                        {
                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Matched Column has been found ");
                            matched_column_found = true;
                            double Xb = 0;
                            double Yb = 0;
                            double RFT_diameter_v = 0;
                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Read Number of bars for column no " + i);
                            // NRr is the number of vertical bars, and each bar takes the next
                            // three lines.
                            int NRr = Convert.ToInt16(Colrow[rr]);
                            rr++;
                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Read vertical RFT Details for column no " + i);
                            for (int ii = 0; ii < NRr; ++ii)
                            {
                                // A new bar type is made for every bar, and its diameter is
                                // converted from millimetres to feet. For example, 16 mm / 304.8
                                // is about 0.0525 ft. The document is regenerated once the
                                // diameter is set.
                                RebarBarType rfttype = RebarBarType.Create(doc);

                                for (int iii = 0; iii < 3; ++iii)
                                {
                                    if (iii == 0)
                                        Xb = Convert.ToDouble(Colrow[rr]) / 0.3048;
                                    if (iii == 1)
                                        Yb = Convert.ToDouble(Colrow[rr]) / 0.3048;
                                    if (iii == 2)
                                    {
                                        RFT_diameter_v = Convert.ToDouble(Colrow[rr]) / 304.8;
                                        rfttype.BarDiameter = RFT_diameter_v;
                                        
                                        doc.Regenerate();
                                    }
                                      

                                    rr++;
                                }

                                // The bar stands at the file's X and Y but spans the matched
                                // column's analytical end heights, so the file's own Z values do
                                // not set its length.
                                XYZ lstart = new XYZ(Xb, Yb, z1_rvt_col);
                                XYZ lend = new XYZ(Xb, Yb, z2_rvt_col);
                                XYZ BarHandOrientation = new XYZ(0, 1, 0);
                                Line l = Line.CreateBound(lstart, lend);
                                IList<Curve> bounds = new List<Curve>();
                                bounds.Add(l);
                                Rebar Created_Rebar_v;
                                
                                // The column hosts the bar. Both hooks are null, and the last two
                                // flags ask Revit to create a new shape instead of reusing an
                                // existing one. The normal (0,1,0) puts the straight bar in a
                                // plane parallel to XZ.
                                Created_Rebar_v = Rebar.CreateFromCurves(doc, RebarStyle.Standard, rfttype, null, null, col,
                                    BarHandOrientation, bounds, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);
                               
                                doc.Regenerate();
                            }
                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Vertical RFT Details for column no " + i + " Stored");
                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Vertical RFT for column no " + i + " had been model ");
                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Read stirrups RFT Details for column no " + i);
                            
                            // The spacing and diameter are read in millimetres and converted to
                            // feet. One bar type, rfttype_s, is shared by all ties of this column.
                            double Interval_dis_s = Convert.ToDouble(Colrow[rr]) / 304.8;//mm to ft
                            rr++;
                            double RFT_diameter = Convert.ToDouble(Colrow[rr]) / 304.8;
                            rr++;
                            RebarBarType rfttype_s = RebarBarType.Create(doc);
                            rfttype_s.BarDiameter = RFT_diameter;
                            int NRs = Convert.ToInt16(Colrow[rr]);
                            rr++;
                         
                            // Tie levels are measured upward from the Z of the analytical curve's
                            // start point.
                            double z_cord = analytical.GetCurve().GetEndPoint(0).Z;
                            // The normal built below is (slopeX, slopeY, 1). For a vertical column
                            // both slopes are 0, so the normal is (0,0,1) and the ties lie in
                            // horizontal planes. For an inclined column the normal tilts with it.
                            double col_slope_y = (y2_rvt_col - y1_rvt_col) / analytical.GetCurve().Length;
                            double col_slope_x = (x2_rvt_col - x1_rvt_col) / analytical.GetCurve().Length;
                            XYZ BarHandOrientation_s = new XYZ(col_slope_x, col_slope_y, 1);
                            IList<Line> lines = new List<Line>();
                            IList<double> Stirr = new List<double>();
                            XYZ lstart_v;
                            XYZ lend_v;
                            double Interval = 0;
                            // Stirrup_no stays a double. For a curve 10 ft long and a spacing of
                            // 200 mm (about 0.656 ft) it is about 15.24, so the loop below runs
                            // for ii from 0 to 15 and gives 16 levels.
                            double Stirrup_no = analytical.GetCurve().Length / Interval_dis_s;

                          

                            // Reads NRs points as 2*NRs values in metres and converts them to
                            // feet. They are stored flat as x, y, x, y and so on.
                            for (int iii = 0; iii < NRs * 2; ++iii)
                            {

                                Stirr.Add(Convert.ToDouble(Colrow[rr]) / 0.3048);
                                rr++;

                            }

                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Stirrups RFT Details for column no" + i + " Stored");
                            Line ll;
                            Rebar Created_Rebar_s;
                            // The first level sits at z_cord itself. Each later pass raises
                            // Interval by one spacing before the bars are built.
                            for (int ii = 0; ii < Stirrup_no; ++ii)
                            {
                                if (ii == 0)

                                { }
                                else
                                    Interval += Interval_dis_s;

                                // Each group of four stored values, two points, becomes one
                                // straight tie segment and one Rebar. With NRs = 4 there are 8
                                // values, so each level gets 2 bars.
                                for (int iii = 0; iii < Stirr.Count; iii = iii + 4)
                                {

                                    IList<Curve> bounds = new List<Curve>();
                                    lstart_v = new XYZ(Stirr[iii], Stirr[iii + 1],z_cord+ Interval);
                                    lend_v = new XYZ(Stirr[iii + 2], Stirr[iii + 3], z_cord + Interval);
                                    ll = Line.CreateBound(lstart_v, lend_v);
                                    bounds.Add(ll);
                                    lines.Add(ll);
                                    Created_Rebar_s = Rebar.CreateFromCurves(doc, RebarStyle.Standard, rfttype_s, null, null, col,
                                        BarHandOrientation_s, bounds, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);

                                }
                            }
                            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Stirrups RFT for column no " + i + " had been model ");
                            log.Add("--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*");
                            // The file column's bar data is read once, for its first match.
                            break;
                        }





                    }
                    // The flag stays false both when no model column passes the test and when the
                    // model has no columns. In either case the record's bar data must still be
                    // skipped.
                    if (matched_column_found == false)
                    {
                        // Skips the bar data: the bar count and three values a bar, the spacing
                        // and diameter, then the stirrup point count and two values a point.
                        rr += 3 * Convert.ToInt16(Colrow[rr]) + 3;
                        // With 4 bars, the first step moves 3*4+3 = 15 lines to the stirrup count.
                        // If that count is 8, this step moves 17 more, to the next record's type
                        // flag.
                        rr += 2 * Convert.ToInt16(Colrow[rr]) + 1;
                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Column No " + i + " doesnot has match in this model");
                        log.Add("--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*");
                    }
                }
                else//wall start
                {
                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Element No " + i + " detrmined as wall");
                    // Unlike the column branch, these file coordinates are used directly: Z1 and
                    // Z2 become the vertical bar ends, and Z2 is the base of the transverse
                    // levels.
                    double X1 = Convert.ToDouble(Colrow[rr]) / 0.3048;
                    rr++;
                    double Y1 = Convert.ToDouble(Colrow[rr]) / 0.3048;
                    rr++;
                    double Z1 = Convert.ToDouble(Colrow[rr]) / 0.3048;
                    rr++;

                    double X2 = Convert.ToDouble(Colrow[rr]) / 0.3048;
                    rr++;
                    double Y2 = Convert.ToDouble(Colrow[rr]) / 0.3048;
                    rr++;
                    double Z2 = Convert.ToDouble(Colrow[rr]) / 0.3048;
                    rr++;

                    // A model without walls passes over the wall's bar data, laid out as a
                    // column's.
                    if (walls.FirstOrDefault() == null)
                    {
                        rr += 3 * Convert.ToInt16(Colrow[rr]) + 3;
                        rr += 2 * Convert.ToInt16(Colrow[rr]) + 1;
                    }
                    // The break at the end means this body runs at most once, on the first element
                    // of the walls collector. It places the wall bars on that wall.
                    foreach (Element Wallobj in walls )
                    {

                        Wall wall = Wallobj as Wall;

                        double Xb = 0;
                        double Yb = 0;
                        double RFT_diameter_v = 0;
                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Read Number of bars for wall no " + i);
                        // No geometry test is made for walls, so each wall record in the file is
                        // applied to whichever wall the collector yields first.
                        int NRr = Convert.ToInt16(Colrow[rr]);
                        rr++;
                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Read vertical RFT Details for wall no " + i);
                        for (int ii = 0; ii < NRr; ++ii)
                        {
                            RebarBarType rfttype = RebarBarType.Create(doc);

                            for (int iii = 0; iii < 3; ++iii)
                            {
                                if (iii == 0)
                                    Xb = Convert.ToDouble(Colrow[rr]) / 0.3048;
                                if (iii == 1)
                                    Yb = Convert.ToDouble(Colrow[rr]) / 0.3048;
                                if (iii == 2)
                                {
                                    RFT_diameter_v = Convert.ToDouble(Colrow[rr]) / 304.8;
                                    rfttype.BarDiameter = RFT_diameter_v;

                                    doc.Regenerate();
                                }


                                rr++;
                            }

                            // The vertical wall bars run from the file's Z1 to Z2 at the bar's X
                            // and Y. They use the same hook, shape and normal settings as the
                            // column bars.
                            XYZ lstart = new XYZ(Xb, Yb, Z1);
                            XYZ lend = new XYZ(Xb, Yb, Z2);
                            XYZ BarHandOrientation = new XYZ(0, 1, 0);
                            Line l = Line.CreateBound(lstart, lend);
                            IList<Curve> bounds = new List<Curve>();
                            bounds.Add(l);
                            Rebar Created_Rebar_v;

                            Created_Rebar_v = Rebar.CreateFromCurves(doc, RebarStyle.Standard, rfttype, null, null, wall,
                                BarHandOrientation, bounds, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);

                            doc.Regenerate();
                        }
                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Vertical RFT Details for wall no " + i + " Stored");
                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Vertical RFT for wall no " + i + " had been model ");
                        
                        // The spacing and diameter are read in millimetres, converted to feet, and
                        // shared by every transverse bar of this wall.
                        double Interval_dis_s = Convert.ToDouble(Colrow[rr]) / 304.8;//mm to ft
                        rr++;
                        double RFT_diameter = Convert.ToDouble(Colrow[rr]) / 304.8;
                        rr++;
                        RebarBarType rfttype_s = RebarBarType.Create(doc);
                        rfttype_s.BarDiameter = RFT_diameter;
                        int NRs = Convert.ToInt16(Colrow[rr]);
                        rr++;

                        // Levels start at Z2 and rise by one spacing each time. Their count comes
                        // from the wall height. For example, a 3 m height with 400 mm spacing
                        // gives 7.5, so the loop runs for ii from 0 to 7 and makes 8 levels.
                        double z_cord = Z2;
                        double wall_hight = Math.Abs(Z1 - Z2);
                        double wall_slope_y = (Y1 - Y2) / wall_hight;
                        double wall_slope_x = (X1 - X2) / wall_hight;
                        // The normal is fixed at (0,0,1), so the transverse wall bars always lie
                        // in horizontal planes.
                        XYZ BarHandOrientation_s = new XYZ(0, 0, 1);
                        IList<Line> lines = new List<Line>();
                        IList<double> Stirr = new List<double>();
                        XYZ lstart_v;
                        XYZ lend_v;
                        double Interval = 0;
                        double Stirrup_no = Math.Abs(Z1 - Z2) / Interval_dis_s;
                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Read transverse bars RFT Details for "+i);               


                        for (int iii = 0; iii < NRs * 2; ++iii)
                        {

                            Stirr.Add(Convert.ToDouble(Colrow[rr]) / 0.3048);
                            rr++;

                        }

                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] transverse bars RFT Details for wall no " + i + " Stored");
                        Line ll;
                        Rebar Created_Rebar_s;
                        for (int ii = 0; ii < Stirrup_no; ++ii)
                        {
                            if (ii == 0)

                            { }
                            else
                                Interval += Interval_dis_s;

                            // As with columns, each four stored values give one straight bar at
                            // the current level.
                            for (int iii = 0; iii < Stirr.Count; iii = iii + 4)
                            {

                                IList<Curve> bounds = new List<Curve>();
                                lstart_v = new XYZ(Stirr[iii], Stirr[iii + 1], z_cord + Interval);
                                lend_v = new XYZ(Stirr[iii + 2], Stirr[iii + 3], z_cord + Interval);
                                ll = Line.CreateBound(lstart_v, lend_v);
                                bounds.Add(ll);
                                lines.Add(ll);
                                Created_Rebar_s = Rebar.CreateFromCurves(doc, RebarStyle.Standard, rfttype_s, null, null, wall,
                                    BarHandOrientation_s, bounds, RebarHookOrientation.Right, RebarHookOrientation.Right, false, true);

                            }
                        }
                        
                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] transverse bars RFT Details for wall no " + i + " had been model");
                        log.Add("--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*");

                        break;//break the underline loop in order not to start saving another wall , column frrom top to bottom as in txt file
                    }
                    // Regenerates after each wall record, including when no wall exists and only
                    // the bar data was skipped.
                    doc.Regenerate();
                }
            }//end of column


            #region logWriter
            // The log goes to "Column LOG.txt" in the input file's folder, and an existing file of
            // that name is overwritten. It is written before the transaction commits.
            using (StreamWriter outputFile = new StreamWriter(log_folder + "/Column LOG.txt"))
            {

                foreach (var item in log)
                {
                  
                    outputFile.WriteLine(item);
                }
                outputFile.Close();
            }
            // The log's folder and file name are passed to RFT_mport before it is shown. Because
            // ShowDialog blocks, the commit waits until that window is closed.
            RFT_mport info = new RFT_mport();
            info.path = log_folder;
            info.file_name = "/Column LOG.txt";
            info.ShowDialog();
            #endregion
            // Committing keeps every bar type and rebar created by all the records in a single
            // undoable step.
            trans.Commit();
            return Result.Succeeded;

        }//End of Main()



        }//end of class
      //end of namespace
    }
