/*
 * Imports post-tensioning cable profiles from a text file into the open Revit model as structural
 * framing instances of the family "pt family5". Execute reads the file into memory and takes the
 * level names and a cable count from its first two lines. For every floor whose Level parameter
 * matches a listed name, it walks the cable blocks and passes each segment's data to the
 * PT_templetes constructor. That constructor computes the profile points for the segment's
 * template number and places instances along arcs and lines, using StrandsType to pick or create
 * one type per strand count. Everything runs in one transaction, which is committed after a log is
 * written as PTLOG.txt beside the input file.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;


namespace DradaTec
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command. Execute therefore
    /// starts its own before any change and commits it before returning.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class PT_CABLES : IExternalCommand
    {
        /// <summary>
        /// Runs the whole import. It rolls back and returns Cancelled only when the file dialog
        /// does not return OK. Any run that gets through the parsing returns Succeeded and commits,
        /// even one that stopped on a cable error. Exceptions thrown outside the two try blocks,
        /// for example from a malformed first or second file line, are not caught in this method.
        /// </summary>
        public Autodesk.Revit.UI.Result Execute(
          ExternalCommandData commandData,
          ref string message,
          Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uIApplication = commandData.Application;
            UIDocument activeUIDocument = uIApplication.ActiveUIDocument;
            Autodesk.Revit.DB.Document document = activeUIDocument.Document;
            // Only Floor elements pass this filter, so the foreach over elms below sees floors
            // only.
            ElementClassFilter floorFilter = new ElementClassFilter(typeof(Floor));
            FilteredElementCollector elms = new FilteredElementCollector(document);
            Transaction trans = new Transaction(document);
            // WherePasses narrows this same collector, and ToElements is then called once for
            // every level name in the file.
            elms.WherePasses(floorFilter);
            // The transaction starts before the dialog is shown, which is why the cancel branch
            // has to roll it back before returning.
            trans.Start("PT Transaction");
            OpenFileDialog open_cables = new OpenFileDialog();
            open_cables.Title = "Slect Cables file";
            open_cables.Filter = "PTCABLES file (*.TXT*)|*.TXT*";
            open_cables.FilterIndex = 2;
            open_cables.RestoreDirectory = true;
            string Path = null;
            string log_path = null;
            if (open_cables.ShowDialog() == DialogResult.OK)
            {
                Path = open_cables.FileName;
                // Only the folder of the chosen file is kept. The log is written into it later as
                // PTLOG.txt, and an earlier log of that name is overwritten.
                log_path = System.Convert.ToString(System.IO.Path.GetDirectoryName(open_cables.FileName));
            }
            else
            {
                trans.RollBack();
                return Result.Cancelled;
            }

            List<string> log = new List<string>();
            // Each log entry is prefixed with the 12-hour clock time, for example "[3:07:45 PM]".
            // Entries stay in memory and reach the disk only after every level and floor has been
            // processed.
            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] log Started");
            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Read file " + Path);
            // The whole file is loaded into a list so the parser can move one index k forward
            // through it and jump back to the first cable whenever another matching floor is
            // found. The first file line holds the level names and the second the cable count.
            var rd = System.IO.File.ReadLines(Path).ToList();

            int k = 0;

            char[] Delimiter_quote = new char[] { '"' };
            char[] Delimiter_comm = new char[] { ',' };
            string levels_line = rd[k];
            k++;
            // The level line is expected as one quoted, comma-separated list. For example, a line
            // "Level 1,Level 2" in quotes splits into the single piece Level 1,Level 2 and then
            // into two names. Spaces after commas are kept and would stop a name from matching. An
            // empty first line leaves quoted empty, and quoted[0] throws.
            string[] quoted = levels_line.Split(Delimiter_quote, StringSplitOptions.RemoveEmptyEntries);
            levels_line = System.Convert.ToString(quoted[0]);
            string[] level_names = levels_line.Split(Delimiter_comm, StringSplitOptions.RemoveEmptyEntries);
            int No_Levels = level_names.Length;
            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Found " + No_Levels + " Level/s in text file");
            string cables_line = rd[k];
            k++;
            // The first cable header is the third line of the file, index 2. Every matching floor
            // starts reading again from here.
            int k_const = k;
            quoted = cables_line.Split(Delimiter_quote, StringSplitOptions.RemoveEmptyEntries);
            // The count is the first quoted piece of the second file line, so "3" in quotes gives
            // 3. Convert.ToInt16 throws on anything that is not a whole number in the Int16 range.
            int No_Cables = System.Convert.ToInt16(quoted[0]);
            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Found " + No_Cables + " Cable/s in text file");

            // cTh is declared outside the loops and is only overwritten by floors that have a
            // Thickness parameter. A floor without one is modelled with the thickness of the floor
            // scanned before it, or 0 if no floor had one yet. AsDouble returns it in feet.
            double cTh = 0;

            log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Check post tension family existance ");

            // This check only warns. A missing family leaves family null, so GetFamilySymbolIds
            // throws. A family with no types leaves ptf null, so Activate throws. Either way the
            // catch reports it and the import carries on. Each segment with template 1 to 13 then
            // throws inside PT_templetes, and the first such failure ends the run.
            try
            {
                FamilySymbol ptf = null;

                FilteredElementCollector collector = new FilteredElementCollector(document).OfClass(typeof(Family));

                // The name is compared exactly and case-sensitively, and the first family with
                // that name is the one used.
                Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                // The loop takes whatever type the family reports first and breaks. That type is
                // activated here and later serves as the base from which StrandsType names and
                // duplicates the per-strand types.
                foreach (ElementId symbolId in family.GetFamilySymbolIds())
                {
                    ptf = family.Document.GetElement(symbolId) as FamilySymbol;
                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] pt family5 found in model ");
                    break;
                }
                ptf.Activate();
            }
            catch
            {
                MessageBox.Show("Couldn't load pt family5");
                log.Add("[------------------------------------------------------------------------------------------------------------");
                log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] pt family5 is not loaded into model,Load the family first");
                log.Add("[------------------------------------------------------------------------------------------------------------");
            }
            // terminate is set only by the per-cable catch. It is checked after the cable loop,
            // the floor loop and the level loop, so one failure leaves all three loops.
            bool terminate = false;
            // Level names are processed in file order, and each one is compared with every floor.
            // A name listed twice in the file has its floors modelled twice.
            foreach (string item in level_names)
            {
                log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Searching for matching floor with " + item);
                foreach (Floor flor in elms.ToElements())
                {
                    // flor_name stays null for a floor without a Level parameter, and null never
                    // equals a level name taken from the file, so such floors are skipped.
                    string flor_name = null;

                    // Parameters are matched by display name. The Level value is read as text with
                    // AsValueString, so it must be spelled exactly as in the file for the floor to
                    // match.
                    foreach (Parameter para in flor.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Level")
                        { flor_name = para.AsValueString(); }
                        if (paraDef.Name == "Thickness")
                        { cTh = para.AsDouble(); }
                    }
                    AnalyticalModel modl = flor.GetAnalyticalModel();
                    IList<Autodesk.Revit.DB.Curve> flor_curves = modl.GetCurves(AnalyticalCurveType.ActiveCurves);
                    double floor_z = 0;
                    // floor_z ends up as the Z of the end point of the last active analytical
                    // curve, or 0 when the floor has none. It is passed as the reference height Z,
                    // in feet.
                    foreach (Autodesk.Revit.DB.Curve curv in flor_curves)
                    {
                        floor_z = curv.GetEndPoint(1).Z;
                    }
                    String flor_id = flor.Id.ToString();
                    // Plain string equality, so the comparison is exact and case-sensitive.
                    if (flor_name == item)
                    {
                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Find matching floor in Revit with Name " + flor_name);
                        // Each matching floor restarts at the first cable header, so every floor on
                        // every level in the file gets its own copy of the same set of cables, each
                        // drawn at its own floor's height.
                        k = k_const;
                        // last_header lives outside the try so the catch can name the failing
                        // cable. If reading rd[k] itself throws, the log still shows the previous
                        // cable's header, or "0" for the first cable.
                        string last_header = "0";
                        for (int i = 0; i < No_Cables; i++)
                        {
                            try
                            {
                                // A cable block starts with a header line, followed by a strand
                                // count line and a template number line. The header must contain a
                                // double quote, because that is how the segment loop tells a new
                                // header from another template number.
                                string cable_header = rd[k];
                                last_header = cable_header;
                                k++;
                                log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Reading data of Cable No " + cable_header);
                                // The strand count stays as text. It becomes part of the family
                                // type name and is the value written to the Strands parameter.
                                string strands = rd[k];
                                k++;
                                // This value is the template number, as it is passed as
                                // Temp_id. Convert.ToInt16 throws on text or on
                                // values outside -32768..32767. The catch below then stops the
                                // whole import.
                                int template_no = System.Convert.ToInt16(rd[k]);
                                // u only numbers the log entries for the segments of the current
                                // cable.
                                int u = 1;
                                while (true)
                                {
                                    log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Reading curve no " + u + " in cable no " + cable_header);
                                    u++;
                                    // Here k is still on the template number line, so the two
                                    // increments reach the segment's coordinates line and then its
                                    // profile line. Each segment is three lines: template number,
                                    // coordinates, profile.
                                    k++;
                                    string coordinates = rd[k];
                                    k++;
                                    string profile = rd[k];
                                    // The arguments line up by position, not by name. template_no
                                    // goes into Temp_id and picks the profile template. strands
                                    // goes into No_Strands and is written to the Strands
                                    // parameter. coordinates gives the plan coordinates and
                                    // profile the profile values. The constructor does all the
                                    // work, including placing elements; t is not used afterwards.
                                    PT_templetes t = new PT_templetes(flor, document, floor_z, cTh, template_no, strands, coordinates, profile);
                                    // After a segment there is the end of the file, the next
                                    // cable's header, or another template number that starts a
                                    // further segment of the same cable. k is on the profile line
                                    // here, so this test asks whether any line follows it.
                                    if (k < rd.Count - 1)
                                    {
                                        k++;
                                        string next_line = rd[k];
                                        // A split with count 3 yields a single piece only when the
                                        // line has no double quote. A quoted line counts as the
                                        // next cable header. The loop exits with k on it, so the
                                        // cable loop reads it as rd[k]. An unquoted line must be a
                                        // template number. A blank line reaches Convert.ToInt16
                                        // and throws.
                                        string[] next_pieces = next_line.Split(Delimiter_quote, 3);
                                        if (next_pieces.Length != 1)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            // The new template number applies to the next pass of
                                            // this loop, which reads the two following lines as
                                            // that segment's coordinates and profile.
                                            template_no = System.Convert.ToInt16(next_pieces[0]);
                                        }
                                    }
                                    else
                                    {
                                        // At the end of the file k stays on the last line. If the
                                        // count from the second file line promises more cables,
                                        // the next header read reuses that line. The strands read
                                        // after it runs past the list, and the catch turns that
                                        // into the end of the import.
                                        break;
                                    }
                                }
                                log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Reading data and modeling finished for Cable No " + cable_header);
                            }
                            catch
                            {
                                log.Add("[------------------------------------------------------------------------------------------------------------");
                                log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Error in modling cable no " + last_header);
                                log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] It may be q1 , q2 and q3  have the same value or Pt family is not loaded ");
                                log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Kindly note that the cable ID may be diffrent with +1 to -1 count ");
                                log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Importing will terminate ");
                                log.Add("--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*");
                                terminate = true;
                                break;
                            }
                        }

                        // Leaves the floor loop; the level loop checks the same flag right after.
                        if (terminate)
                        {
                            break;
                        }

                        log.Add("[" + DateTime.Now.ToString("h:mm:ss tt") + "] Model Regenrated ");
                        log.Add("--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*--*");

                        // Regenerating after each matching floor updates the model with the
                        // instances and type changes just made before the next floor is processed.
                        document.Regenerate();

                    }
                }
                if (terminate)
                {
                    break;
                }
            }

            // The folder and file name are joined with a forward slash. StreamWriter creates the
            // file or overwrites an existing PTLOG.txt.
            StreamWriter sw = new StreamWriter(log_path + "/" + "PTLOG.txt");

            foreach (string item in log)
            {
                sw.WriteLine(item);
            }
            // Close flushes the buffered lines, so the file is complete before the form below is
            // given its location.
            sw.Close();
            // The form gets the folder and the file name separately. Because file_name carries the
            // leading slash, log_path followed by file_name spells the same path that was just
            // written.
            TaldeLor_Revit_Link.RFT_mport frm = new TaldeLor_Revit_Link.RFT_mport();

            frm.path = log_path;
            frm.file_name = "/PTLOG.txt";
            frm.ShowDialog();

            // The commit runs only after ShowDialog returns. It also runs when the import stopped
            // on a cable error, so everything placed up to that point is kept.
            trans.Commit();

            return Result.Succeeded;
        }


        /// <summary>
        /// One cable segment between two plan points. The constructor works out the profile points
        /// for the template number and places them as instances of the type of "pt family5" for
        /// its strand count.
        /// Template numbers other than 1 to 13 place nothing and raise no error.
        /// </summary>
        private class PT_templetes
        {
            /// <summary>
            /// The plan start and end points, as read from the coordinates line. Every point is
            /// divided by 0.3048 on its way into an XYZ, so these values are taken as metres.
            /// </summary>
            private double XS;
            public double XE;
            /// <summary>
            /// These are the profile points. In every template X1/Y1 is the start and X2/Y2 the
            /// end; the other indices mean different positions per template, as set out in each
            /// branch.
            /// </summary>
            public double X1, X2, X3, X4, X5, X6, X7, X8, X9, X10, X11;
            private double YS;
            public double YE;
            public double Y1, Y2, Y3, Y4, Y5, Y6, Y7, Y8, Y9, Y10, Y11;
            public double Z1, Z2, Z3, Z4, Z5, Z6, Z7, Z8, Z9, Z10, Z11;
            /// <summary>
            /// The plan length of the segment, sqrt(dx² + dy²). Values read for p1, p2, p3 and H
            /// are multiplied by it, so the file gives them as fractions of the span.
            /// </summary>
            public double Ltemplate;
            /// <summary>
            /// These are working values for the templates. The p values are distances along the
            /// segment, the q values heights measured up from Z − ts, a1 and a2 height changes, and
            /// k, k1 and k2 curve coefficients. w1 and w2 are offsets at piece midpoints, and Lav
            /// the position of template 1's low point. angletemplate and corrected give the plan
            /// direction in degrees.
            /// </summary>
            private double p1, p2, p3, q1, q2, q3, q4, a1, a2, H, i, j, k, k1, k2, m, Lav, Lav1, Lav2, w1, w2, angletemplate, corrected;
            /// <summary>
            /// values is reused: first for the coordinates line, then for the profile line inside
            /// the chosen template.
            /// </summary>
            private string[] values;
            private char[] quote = new char[] { '"' };
            private char[] comma = new char[] { ',' };
            /// <summary>
            /// Tstrand is added to every height, but it stays 0 because nothing in this class
            /// assigns it, so it leaves the heights unchanged.
            /// </summary>
            private double Tstrand = 0;

            /// <summary>
            /// Leaves every field at its default and places nothing.
            /// </summary>
            public PT_templetes()
            {
            }

            /// <summary>
            /// Z is the floor's reference height and ts its thickness, both in feet on entry. The
            /// coordinates are parsed and the direction computed before the template number is
            /// looked at, so a bad coordinates line throws even for an unknown template. The
            /// thirteen if blocks are separate, but their values exclude each other, so at most one
            /// runs.
            /// </summary>
            public PT_templetes(Autodesk.Revit.DB.Floor flo, Autodesk.Revit.DB.Document doc, double Z, double ts, int Temp_id, string No_Strands, string cable_Corr, string cable_info)
            {
                this.values = cable_Corr.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);
                this.XS = System.Convert.ToDouble(this.values[0]);
                this.YS = System.Convert.ToDouble(this.values[1]);
                this.XE = System.Convert.ToDouble(this.values[2]);
                this.YE = System.Convert.ToDouble(this.values[3]);

                // Z and ts are turned from feet into metres, the unit of the file values, so the q
                // heights can be added to them directly. For example, Z = 10 ft becomes 3.048.
                Z *= 0.3048;
                ts *= 0.3048;

                double x = this.XS - this.XE;
                double y = this.YS - this.YE;
                // For example, start (0,0) and end (3,4) give Ltemplate 5. A segment whose start
                // equals its end has length 0.
                this.Ltemplate = Math.Sqrt(x * x + y * y);

                // corrected is the plan direction from start to end in degrees, counterclockwise
                // from +X, in the range 0 up to below 360. Atan alone only covers −90 to 90, so
                // the signs of dx and dy choose the quadrant. 57.29577951 is 180/π. Example: start
                // (0,0), end (−3,4) gives atan(4/−3) = −53.13°; dx < 0 and dy > 0, so corrected =
                // 180 − 53.13 = 126.87°.
                if (this.XS != this.XE)
                {
                    this.angletemplate = 57.29577951 * Math.Atan((this.YE - this.YS) / (this.XE - this.XS));
                    if (this.angletemplate > 0 && this.XE > this.XS && this.YE > this.YS)
                    {
                        this.corrected = this.angletemplate;
                    }
                    else if (this.angletemplate > 0 && this.XE < this.XS && this.YE < this.YS)
                    {
                        // Both differences are negative, so the tangent is positive but the
                        // direction lies in the third quadrant. For example, 45° becomes 225°.
                        this.corrected = 180 + this.angletemplate;
                    }
                    else if (this.angletemplate < 0 && this.XE < this.XS && this.YE > this.YS)
                    {
                        this.corrected = 180 + this.angletemplate;
                    }
                    else if (this.angletemplate < 0 && this.XE > this.XS && this.YE < this.YS)
                    {
                        // Here dx > 0 and dy < 0, and adding 360 keeps the angle positive: −30°
                        // becomes 330°.
                        this.corrected = 360 + this.angletemplate;
                    }
                    else if (this.angletemplate == 0 && this.XS < this.XE)
                    {
                        this.corrected = 0;
                    }
                    else
                    {
                        // Only reached when dy is 0 and the end lies toward −X, so the segment
                        // points along 180°.
                        this.corrected = 180;
                    }
                }
                else
                {
                    // A segment vertical in plan has no finite tangent, so it gets 90° when it
                    // runs toward +Y and 270° otherwise. A zero-length segment also ends up at
                    // 270°.
                    if (this.YS < this.YE)
                    {
                        this.corrected = 90.0;
                    }
                    else
                    {
                        this.corrected = 270.0;
                    }
                }
                // Every piece is placed as a beam-type structural framing instance, and the level
                // argument is passed as null.
                Autodesk.Revit.DB.Structure.StructuralType st = StructuralType.Beam;
                // Template 1: the profile line holds p1 and p2 as fractions of the span, then q1,
                // q2 and q3 as the start, low point and end heights. Three arcs are placed: from
                // the start over the first p1, through the low point q2 in the middle, and over
                // the last p2 to the end.
                if (Temp_id == 1)
                {
                    this.values = cable_info.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);

                    this.p1 = System.Convert.ToDouble(this.values[0]);
                    this.p2 = System.Convert.ToDouble(this.values[1]);
                    this.q1 = System.Convert.ToDouble(this.values[2]);
                    this.q2 = System.Convert.ToDouble(this.values[3]);
                    this.q3 = System.Convert.ToDouble(this.values[4]);


                    // Fractions become distances here: 0.1 on a 10 m segment gives 1.
                    this.p1 *= this.Ltemplate;
                    this.p2 *= this.Ltemplate;
                    // j, m and i are the coefficients of j·x² + m·x + i = 0, whose root Lav is the
                    // distance from the start to the low point at height q2. Example: L = 10, p1 =
                    // p2 = 1, q1 = 0.2, q2 = 0.05, q3 = 0.1 give j = 0.1, m = −2.8 and i = 13.5.
                    this.j = this.q1 - this.q3;
                    this.m = (this.p2 - 2 * this.Ltemplate) * (this.q1 - this.q2) + this.p1 * (this.q3 - this.q2);
                    this.i = (this.q1 - this.q2) * (Ltemplate - this.p2) * Ltemplate;

                    Lav1 = (-m + Math.Sqrt(m * m - 4 * j * i)) / (2 * j);
                    Lav2 = (-m - Math.Sqrt(m * m - 4 * j * i)) / (2 * j);
                    // The root strictly between 0 and L is preferred; otherwise the second root is
                    // taken. In the example the roots are 21.81 and 6.19, so Lav = 6.19. When q1
                    // equals q3, j is 0 and both roots divide by zero.
                    if (Lav1 < Ltemplate && Lav1 > 0)
                    {
                        this.Lav = Lav1;
                    }
                    else
                    {
                        this.Lav = Lav2;
                    }

                    // a1 is how far the first piece drops below q1 by X3, and a2 how far the last
                    // piece lies below q3 at X5. In the example a1 = 0.15·1/6.19 ≈ 0.0242 and a2 =
                    // 0.05·1/3.81 ≈ 0.0131.
                    this.a1 = (this.q1 - this.q2) * this.p1 / Lav;
                    this.a2 = (this.q3 - this.q2) * this.p2 / (Ltemplate - Lav);
                    // k is the middle part's coefficient, and k1 and k2 scale it for the end
                    // pieces. Working the algebra through gives k1 = −a1/p1², so w1 = −a1/4 and
                    // the point at p1/2 sits a quarter of the drop below q1. In the example Z6 is
                    // q1 − 0.0061.
                    this.k = (this.q1 - this.q2 - this.a1) / ((this.Lav - this.p1) * (this.Lav - this.p1));
                    this.k1 = -this.k * (this.Lav - this.p1) / this.p1;
                    this.k2 = -this.k * (this.Ltemplate - this.Lav - this.p2) / this.p2;

                    // Along the direction, the points lie at distances 0 (X1), p1/2 (X6), p1 (X3),
                    // Lav (X4), L − p2 (X5), L − p2/2 (X7) and L (X2).
                    this.X1 = XS;
                    this.Y1 = YS;
                    this.X2 = XE;
                    this.Y2 = YE;
                    // Z − ts is the reference height less the floor thickness, in metres, and each
                    // q value is added on top of it.
                    this.Z1 = Z - ts + q1 + Tstrand;
                    this.w1 = k1 * (p1 / 2) * (p1 / 2);
                    // Each intermediate plan point is the start moved by its distance along
                    // corrected. 3.141592654 / 180 converts the degrees to radians.
                    this.X6 = X1 + p1 / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y6 = Y1 + p1 / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z6 = Z - ts + (q1 + w1) + Tstrand;
                    this.X3 = X1 + p1 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y3 = Y1 + p1 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z3 = Z - ts + (q1 - a1) + Tstrand;
                    this.X4 = X1 + Lav * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y4 = Y1 + Lav * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z4 = Z - ts + q2 + Tstrand;
                    this.X5 = X1 + (Ltemplate - p2) * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y5 = Y1 + (Ltemplate - p2) * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z5 = Z - ts + (q3 - a2) + Tstrand;
                    this.X7 = X1 + (Ltemplate - p2 / 2) * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y7 = Y1 + (Ltemplate - p2 / 2) * Math.Sin(corrected * 3.141592654 / 180);
                    this.w2 = k2 * (-p2 / 2) * (-p2 / 2);
                    this.Z7 = Z - ts + (q3 + w2) + Tstrand;
                    this.Z2 = Z - ts + q3 + Tstrand;

                    Autodesk.Revit.DB.FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));

                    Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                    FamilySymbol familySymbol = null;
                    // The family is looked up again for every segment, and its first type gives
                    // the type for the strand count. A missing family throws here, and the
                    // caller's catch handles it. An inactive type has to be activated before
                    // instances of it can be placed.
                    foreach (ElementId symbolId in family.GetFamilySymbolIds())
                    {
                        familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }
                    // The type is resolved before activation, so a type that StrandsType has just
                    // duplicated is the one activated and placed.
                    familySymbol = StrandsType(family, familySymbol, No_Strands);
                    familySymbol.Activate();

                    // Strands is read from the type's parameters, not the instance's. Each strand
                    // count has its own type, so setting it leaves cables of other counts as they
                    // are.
                    foreach (Parameter para in familySymbol.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Strands")
                        {
                            para.Set(No_Strands);
                        }
                    }

                    XYZ normal = new XYZ(0, 0, 1);
                    // Each point goes back to feet, Revit's internal length unit, by dividing by
                    // 0.3048.
                    XYZ origin = new XYZ(X1 / 0.3048, Y1 / 0.3048, Z1 / 0.3048);
                    XYZ end0 = new XYZ(X6 / 0.3048, Y6 / 0.3048, Z6 / 0.3048);
                    XYZ end1 = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);

                    // Arc.Create takes the two ends first and a point on the arc last, so this arc
                    // runs from X1 to X3 and passes through X6, whatever the variable names
                    // suggest. Three points on one line cannot form an arc, and Arc.Create then
                    // throws.
                    Autodesk.Revit.DB.Arc arc = Arc.Create(origin, end1, end0);
                    // NewFamilyInstance places the current strand type along the curve, and the
                    // new instance is then adjusted through its own parameters.
                    FamilyInstance addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    // Each placed piece has its z Justification parameter, found by name, set to 1
                    // straight after placement. The same loop follows every NewFamilyInstance call
                    // in this class.
                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }

                    // The middle arc runs from X3 to X5 and passes through the low point X4 at
                    // Lav.
                    origin = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);
                    end0 = new XYZ(X4 / 0.3048, Y4 / 0.3048, Z4 / 0.3048);
                    end1 = new XYZ(X5 / 0.3048, Y5 / 0.3048, Z5 / 0.3048);

                    arc = Arc.Create(origin, end1, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }

                    // The last arc runs from X5 to the end X2 and passes through X7.
                    origin = new XYZ(X5 / 0.3048, Y5 / 0.3048, Z5 / 0.3048);
                    end0 = new XYZ(X7 / 0.3048, Y7 / 0.3048, Z7 / 0.3048);
                    end1 = new XYZ(X2 / 0.3048, Y2 / 0.3048, Z2 / 0.3048);

                    arc = Arc.Create(origin, end1, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                }

                // Template 2: the profile line holds p1 as a fraction of the span, then q1 and q2.
                // One arc covers the first p1 and a second covers the rest of the span to q2.
                // Example: L = 10, p1 = 0.2 → 2, q1 = 0.15, q2 = 0.05 give a1 = 2·0.1/10 = 0.02,
                // so X3 sits at distance 2 and height 0.13.
                if (Temp_id == 2)
                {
                    this.values = cable_info.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);
                    this.p1 = System.Convert.ToDouble(this.values[0]);
                    this.q1 = System.Convert.ToDouble(this.values[1]);
                    this.q2 = System.Convert.ToDouble(this.values[2]);



                    this.p1 *= this.Ltemplate;
                    // k1 = −a1/p1² makes w1 = −a1/4, so X4 at p1/2 lies a quarter of a1 below q1.
                    // k2 gives w2 = (q1 − q2 − a1)/4 at X5, the middle of the second piece. In the
                    // example k2 = 0.08/64 = 0.00125 and w2 = 0.02, so Z5 is q2 + 0.02 = 0.07.
                    this.a1 = p1 * (q1 - q2) / Ltemplate;
                    this.k1 = -a1 / (p1 * p1);
                    this.k2 = (q1 - q2 - a1) / ((Ltemplate - p1) * (Ltemplate - p1));

                    this.X1 = XS;
                    this.Y1 = YS;
                    this.X2 = XE;
                    this.Y2 = YE;
                    this.Z1 = Z - ts + q1 + Tstrand;
                    this.X4 = X1 + p1 / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y4 = Y1 + p1 / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.w1 = k1 * (p1 / 2 * (p1 / 2));
                    this.Z4 = Z - ts + (q1 + w1) + Tstrand;
                    this.X3 = X1 + p1 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y3 = Y1 + p1 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z3 = Z - ts + (q1 - a1) + Tstrand;
                    this.X5 = X1 + (Ltemplate + p1) / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y5 = Y1 + (Ltemplate + p1) / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.w2 = k2 * ((Ltemplate - p1) / 2 * ((Ltemplate - p1) / 2));
                    this.Z5 = Z - ts + (q2 + w2) + Tstrand;
                    this.Z2 = Z - ts + q2 + Tstrand;

                    Autodesk.Revit.DB.FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));

                    Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                    FamilySymbol familySymbol = null;
                    foreach (ElementId symbolId in family.GetFamilySymbolIds())
                    {
                        familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }
                    familySymbol = StrandsType(family, familySymbol, No_Strands);
                    familySymbol.Activate();

                    foreach (Parameter para in familySymbol.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Strands")
                        {
                            para.Set(No_Strands);
                        }
                    }

                    XYZ normal = new XYZ(0, 0, 1);
                    XYZ origin = new XYZ(X1 / 0.3048, Y1 / 0.3048, Z1 / 0.3048);
                    XYZ end0 = new XYZ(X4 / 0.3048, Y4 / 0.3048, Z4 / 0.3048);
                    XYZ end1 = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);

                    // First arc from X1 to X3 through X4.
                    Autodesk.Revit.DB.Arc arc = Arc.Create(origin, end1, end0);
                    FamilyInstance addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }

                    origin = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);
                    end0 = new XYZ(X5 / 0.3048, Y5 / 0.3048, Z5 / 0.3048);
                    end1 = new XYZ(X2 / 0.3048, Y2 / 0.3048, Z2 / 0.3048);
                    // Second arc from X3 to the end X2 through X5.
                    arc = Arc.Create(origin, end1, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                }

                // Template 3 mirrors template 2 with the signs turned. a1 = p1(q2 − q1)/L is added
                // to q1 at X3, and the point at p1/2 sits a1/4 above q1. The second piece's middle
                // lies (q2 − q1 − a1)/4 below q2. The same two arcs follow.
                if (Temp_id == 3)
                {
                    this.values = cable_info.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);
                    this.p1 = System.Convert.ToDouble(this.values[0]);
                    this.q1 = System.Convert.ToDouble(this.values[1]);
                    this.q2 = System.Convert.ToDouble(this.values[2]);


                    this.X1 = XS;
                    this.Y1 = YS;
                    this.X2 = XE;
                    this.Y2 = YE;
                    this.p1 *= this.Ltemplate;
                    this.a1 = p1 * (q2 - q1) / Ltemplate;
                    this.k1 = a1 / (p1 * p1);
                    this.k2 = -(q2 - q1 - a1) / ((Ltemplate - p1) * (Ltemplate - p1));
                    this.Z1 = Z - ts + q1 + Tstrand;
                    this.X4 = X1 + p1 / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y4 = Y1 + p1 / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.w1 = k1 * (p1 / 2 * (p1 / 2));
                    this.Z4 = Z - ts + (q1 + w1) + Tstrand;
                    this.X3 = X1 + p1 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y3 = Y1 + p1 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z3 = Z - ts + (q1 + a1) + Tstrand;
                    this.X5 = X1 + (Ltemplate + p1) / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y5 = Y1 + (Ltemplate + p1) / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.w2 = k2 * ((Ltemplate - p1) / 2 * ((Ltemplate - p1) / 2));
                    this.Z5 = Z - ts + (q2 + w2) + Tstrand;
                    this.Z2 = Z - ts + q2 + Tstrand;

                    Autodesk.Revit.DB.FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));

                    Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                    FamilySymbol familySymbol = null;
                    foreach (ElementId symbolId in family.GetFamilySymbolIds())
                    {
                        familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }
                    familySymbol = StrandsType(family, familySymbol, No_Strands);
                    familySymbol.Activate();

                    foreach (Parameter para in familySymbol.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Strands")
                        {
                            para.Set(No_Strands);
                        }
                    }

                    XYZ normal = new XYZ(0, 0, 1);
                    XYZ origin = new XYZ(X1 / 0.3048, Y1 / 0.3048, Z1 / 0.3048);
                    XYZ end0 = new XYZ(X4 / 0.3048, Y4 / 0.3048, Z4 / 0.3048);
                    XYZ end1 = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);

                    Autodesk.Revit.DB.Arc arc = Arc.Create(origin, end1, end0);
                    FamilyInstance addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }

                    origin = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);
                    end0 = new XYZ(X5 / 0.3048, Y5 / 0.3048, Z5 / 0.3048);
                    end1 = new XYZ(X2 / 0.3048, Y2 / 0.3048, Z2 / 0.3048);
                    arc = Arc.Create(origin, end1, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                }

                // Template 4: one straight piece from height q1 at the start to q2 at the end, and
                // the profile line needs only those two values. Line.CreateBound throws when the
                // two points coincide or are closer than Revit's short-curve tolerance.
                if (Temp_id == 4)
                {
                    this.values = cable_info.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);

                    this.q1 = System.Convert.ToDouble(this.values[0]);
                    this.q2 = System.Convert.ToDouble(this.values[1]);


                    this.X1 = XS;
                    this.Y1 = YS;
                    this.X2 = XE;
                    this.Y2 = YE;
                    this.Z1 = Z - ts + q1 + Tstrand;
                    this.Z2 = Z - ts + q2 + Tstrand;

                    Autodesk.Revit.DB.FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));

                    Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                    FamilySymbol familySymbol = null;
                    foreach (ElementId symbolId in family.GetFamilySymbolIds())
                    {
                        familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }
                    familySymbol = StrandsType(family, familySymbol, No_Strands);
                    familySymbol.Activate();

                    foreach (Parameter para in familySymbol.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Strands")
                        {
                            para.Set(No_Strands);
                        }
                    }

                    XYZ normal = new XYZ(0, 0, 1);
                    XYZ origin = new XYZ(X1 / 0.3048, Y1 / 0.3048, Z1 / 0.3048);
                    XYZ end0 = new XYZ(X2 / 0.3048, Y2 / 0.3048, Z2 / 0.3048);

                    Autodesk.Revit.DB.Line arc = Line.CreateBound(origin, end0);
                    FamilyInstance addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                }

                // Template 5: the profile line holds q1, q2 and q3, the start, end and turning
                // heights. p1 puts the turning point X3, at height q3, at a distance from the
                // start. Example: L = 10, q1 = q2 = 0.1, q3 = 0.2 give p1 = 0.1·10/0.2 = 5, the
                // middle of the span. Equal q1, q2 and q3 make this 0/0, and p1 is NaN.
                if (Temp_id == 5)
                {
                    this.values = cable_info.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);
                    this.q1 = System.Convert.ToDouble(this.values[0]);
                    this.q2 = System.Convert.ToDouble(this.values[1]);
                    this.q3 = System.Convert.ToDouble(this.values[2]);



                    this.X1 = XS;
                    this.Y1 = YS;
                    this.X2 = XE;
                    this.Y2 = YE;
                    this.p1 = (this.q3 - this.q1) * this.Ltemplate / (2 * this.q3 - this.q1 - this.q2);
                    // With k1 = (q3 − q1)/√p1, w1 = k1·√(p1/2) works out to (q3 − q1)/√2, about
                    // 0.707 of the rise whatever p1 is. In the example Z4 = 0.1 + 0.0707. X5
                    // likewise lies at q2 + (q3 − q2)/√2.
                    this.k1 = (q3 - q1) / Math.Sqrt(p1);
                    this.k2 = (q3 - q2) / Math.Sqrt(Ltemplate - p1);
                    this.Z1 = Z - ts + q1 + Tstrand;
                    this.X4 = X1 + p1 / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y4 = Y1 + p1 / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.w1 = k1 * Math.Sqrt(p1 / 2);
                    this.Z4 = Z - ts + (q1 + w1) + Tstrand;
                    this.X3 = X1 + p1 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y3 = Y1 + p1 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z3 = Z - ts + q3 + Tstrand;
                    this.X5 = X1 + (Ltemplate + p1) / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y5 = Y1 + (Ltemplate + p1) / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.w2 = k2 * Math.Sqrt((Ltemplate - p1) / 2);
                    this.Z5 = Z - ts + (q2 + w2) + Tstrand;
                    this.Z2 = Z - ts + q2 + Tstrand;

                    Autodesk.Revit.DB.FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));

                    Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                    FamilySymbol familySymbol = null;
                    foreach (ElementId symbolId in family.GetFamilySymbolIds())
                    {
                        familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }
                    familySymbol = StrandsType(family, familySymbol, No_Strands);
                    familySymbol.Activate();

                    foreach (Parameter para in familySymbol.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Strands")
                        {
                            para.Set(No_Strands);
                        }
                    }

                    XYZ normal = new XYZ(0, 0, 1);
                    XYZ origin = new XYZ(X1 / 0.3048, Y1 / 0.3048, Z1 / 0.3048);
                    XYZ end0 = new XYZ(X4 / 0.3048, Y4 / 0.3048, Z4 / 0.3048);
                    XYZ end1 = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);

                    // First arc from X1 to X3 through X4; the second, below, goes from X3 to X2
                    // through X5.
                    Autodesk.Revit.DB.Arc arc = Arc.Create(origin, end1, end0);
                    FamilyInstance addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }

                    origin = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);
                    end0 = new XYZ(X5 / 0.3048, Y5 / 0.3048, Z5 / 0.3048);
                    end1 = new XYZ(X2 / 0.3048, Y2 / 0.3048, Z2 / 0.3048);
                    arc = Arc.Create(origin, end1, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                }

                // Template 6 runs exactly the same steps as template 5 on the same three values,
                // so both numbers give the same profile.
                if (Temp_id == 6)
                {
                    this.values = cable_info.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);
                    this.q1 = System.Convert.ToDouble(this.values[0]);
                    this.q2 = System.Convert.ToDouble(this.values[1]);
                    this.q3 = System.Convert.ToDouble(this.values[2]);



                    this.X1 = XS;
                    this.Y1 = YS;
                    this.X2 = XE;
                    this.Y2 = YE;
                    this.p1 = (this.q3 - this.q1) * this.Ltemplate / (2 * this.q3 - this.q1 - this.q2);
                    this.k1 = (q3 - q1) / Math.Sqrt(p1);
                    this.k2 = (q3 - q2) / Math.Sqrt(Ltemplate - p1);
                    this.Z1 = Z - ts + q1 + Tstrand;
                    this.X4 = X1 + p1 / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y4 = Y1 + p1 / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.w1 = k1 * Math.Sqrt(p1 / 2);
                    this.Z4 = Z - ts + (q1 + w1) + Tstrand;
                    this.X3 = X1 + p1 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y3 = Y1 + p1 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z3 = Z - ts + q3 + Tstrand;
                    this.X5 = X1 + (Ltemplate + p1) / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y5 = Y1 + (Ltemplate + p1) / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.w2 = k2 * Math.Sqrt((Ltemplate - p1) / 2);
                    this.Z5 = Z - ts + (q2 + w2) + Tstrand;
                    this.Z2 = Z - ts + q2 + Tstrand;

                    Autodesk.Revit.DB.FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));

                    Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                    FamilySymbol familySymbol = null;
                    foreach (ElementId symbolId in family.GetFamilySymbolIds())
                    {
                        familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }
                    familySymbol = StrandsType(family, familySymbol, No_Strands);
                    familySymbol.Activate();

                    foreach (Parameter para in familySymbol.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Strands")
                        {
                            para.Set(No_Strands);
                        }
                    }

                    XYZ normal = new XYZ(0, 0, 1);
                    XYZ origin = new XYZ(X1 / 0.3048, Y1 / 0.3048, Z1 / 0.3048);
                    XYZ end0 = new XYZ(X4 / 0.3048, Y4 / 0.3048, Z4 / 0.3048);
                    XYZ end1 = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);

                    Autodesk.Revit.DB.Arc arc = Arc.Create(origin, end1, end0);
                    FamilyInstance addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }

                    origin = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);
                    end0 = new XYZ(X5 / 0.3048, Y5 / 0.3048, Z5 / 0.3048);
                    end1 = new XYZ(X2 / 0.3048, Y2 / 0.3048, Z2 / 0.3048);
                    arc = Arc.Create(origin, end1, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                }


                // Template 7: a single arc from q1 at the start to q2 at the end through the plan
                // midpoint X3. k·(L/2)² equals (q2 − q1)/4, so X3 is a quarter of the way from q1
                // to q2: q1 = 0.1 and q2 = 0.2 give Z3 = 0.125. With q1 equal to q2 the three
                // points lie on one line, and no arc can be made.
                if (Temp_id == 7)
                {
                    this.values = cable_info.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);
                    this.q1 = System.Convert.ToDouble(this.values[0]);
                    this.q2 = System.Convert.ToDouble(this.values[1]);


                    this.X1 = XS;
                    this.Y1 = YS;
                    this.X2 = XE;
                    this.Y2 = YE;
                    this.k = (q2 - q1) / (Ltemplate * Ltemplate);
                    this.Z1 = Z - ts + q1 + Tstrand;
                    this.Z2 = Z - ts + q2 + Tstrand;
                    this.X3 = X1 + Ltemplate / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y3 = Y1 + Ltemplate / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.w1 = k * (Ltemplate / 2 * (Ltemplate / 2));
                    this.Z3 = Z - ts + (q1 + w1) + Tstrand;

                    Autodesk.Revit.DB.FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));

                    Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                    FamilySymbol familySymbol = null;
                    foreach (ElementId symbolId in family.GetFamilySymbolIds())
                    {
                        familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }
                    familySymbol = StrandsType(family, familySymbol, No_Strands);
                    familySymbol.Activate();

                    foreach (Parameter para in familySymbol.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Strands")
                        {
                            para.Set(No_Strands);
                        }
                    }

                    XYZ normal = new XYZ(0, 0, 1);
                    XYZ origin = new XYZ(X1 / 0.3048, Y1 / 0.3048, Z1 / 0.3048);
                    XYZ end0 = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);
                    XYZ end1 = new XYZ(X2 / 0.3048, Y2 / 0.3048, Z2 / 0.3048);

                    // The arc runs from X1 to X2 and passes through X3.
                    Autodesk.Revit.DB.Arc arc = Arc.Create(origin, end1, end0);
                    FamilyInstance addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                }

                // Template 8: like template 7, but k·√(L/2) equals (q2 − q1)/√2. The midpoint X3
                // is therefore about 0.707 of the way from q1 to q2: q1 = 0.1 and q2 = 0.2 give Z3
                // ≈ 0.1707.
                if (Temp_id == 8)
                {
                    this.values = cable_info.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);
                    this.q1 = System.Convert.ToDouble(this.values[0]);
                    this.q2 = System.Convert.ToDouble(this.values[1]);


                    this.X1 = XS;
                    this.Y1 = YS;
                    this.X2 = XE;
                    this.Y2 = YE;
                    this.k = (q2 - q1) / Math.Sqrt(Ltemplate);
                    this.Z1 = Z - ts + q1 + Tstrand;
                    this.Z2 = Z - ts + q2 + Tstrand;
                    this.X3 = X1 + Ltemplate / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y3 = Y1 + Ltemplate / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.w1 = k * Math.Sqrt(Ltemplate / 2);
                    this.Z3 = Z - ts + (q1 + w1) + Tstrand;

                    Autodesk.Revit.DB.FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));

                    Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                    FamilySymbol familySymbol = null;
                    foreach (ElementId symbolId in family.GetFamilySymbolIds())
                    {
                        familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }
                    familySymbol = StrandsType(family, familySymbol, No_Strands);
                    familySymbol.Activate();

                    foreach (Parameter para in familySymbol.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Strands")
                        {
                            para.Set(No_Strands);
                        }
                    }

                    XYZ normal = new XYZ(0, 0, 1);
                    XYZ origin = new XYZ(X1 / 0.3048, Y1 / 0.3048, Z1 / 0.3048);
                    XYZ end0 = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);
                    XYZ end1 = new XYZ(X2 / 0.3048, Y2 / 0.3048, Z2 / 0.3048);

                    // The arc runs from X1 to X2 and passes through X3.
                    Autodesk.Revit.DB.Arc arc = Arc.Create(origin, end1, end0);
                    FamilyInstance addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                }

                // Template 9 repeats template 7 step for step.
                if (Temp_id == 9)
                {
                    this.values = cable_info.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);
                    this.q1 = System.Convert.ToDouble(this.values[0]);
                    this.q2 = System.Convert.ToDouble(this.values[1]);


                    this.X1 = XS;
                    this.Y1 = YS;
                    this.X2 = XE;
                    this.Y2 = YE;
                    this.k = (q2 - q1) / (Ltemplate * Ltemplate);
                    this.Z1 = Z - ts + q1 + Tstrand;
                    this.Z2 = Z - ts + q2 + Tstrand;

                    this.X3 = X1 + Ltemplate / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y3 = Y1 + Ltemplate / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.w1 = k * (Ltemplate / 2 * (Ltemplate / 2));
                    this.Z3 = Z - ts + (q1 + w1) + Tstrand;

                    Autodesk.Revit.DB.FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));

                    Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                    FamilySymbol familySymbol = null;
                    foreach (ElementId symbolId in family.GetFamilySymbolIds())
                    {
                        familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }
                    familySymbol = StrandsType(family, familySymbol, No_Strands);
                    familySymbol.Activate();

                    foreach (Parameter para in familySymbol.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Strands")
                        {
                            para.Set(No_Strands);
                        }
                    }

                    XYZ normal = new XYZ(0, 0, 1);
                    XYZ origin = new XYZ(X1 / 0.3048, Y1 / 0.3048, Z1 / 0.3048);
                    XYZ end0 = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);
                    XYZ end1 = new XYZ(X2 / 0.3048, Y2 / 0.3048, Z2 / 0.3048);

                    Autodesk.Revit.DB.Arc arc = Arc.Create(origin, end1, end0);
                    FamilyInstance addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                }

                // Template 10 repeats template 8 step for step.
                if (Temp_id == 10)
                {
                    this.values = cable_info.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);
                    this.q1 = System.Convert.ToDouble(this.values[0]);
                    this.q2 = System.Convert.ToDouble(this.values[1]);


                    this.X1 = XS;
                    this.Y1 = YS;
                    this.X2 = XE;
                    this.Y2 = YE;
                    this.k = (q2 - q1) / Math.Sqrt(Ltemplate);
                    this.Z1 = Z - ts + q1 + Tstrand;
                    this.Z2 = Z - ts + q2 + Tstrand;
                    this.X3 = X1 + Ltemplate / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y3 = Y1 + Ltemplate / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.w1 = k * Math.Sqrt(Ltemplate / 2);
                    this.Z3 = Z - ts + (q1 + w1) + Tstrand;

                    Autodesk.Revit.DB.FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));

                    Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                    FamilySymbol familySymbol = null;
                    foreach (ElementId symbolId in family.GetFamilySymbolIds())
                    {
                        familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }
                    familySymbol = StrandsType(family, familySymbol, No_Strands);
                    familySymbol.Activate();

                    foreach (Parameter para in familySymbol.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Strands")
                        {
                            para.Set(No_Strands);
                        }
                    }

                    XYZ normal = new XYZ(0, 0, 1);
                    XYZ origin = new XYZ(X1 / 0.3048, Y1 / 0.3048, Z1 / 0.3048);
                    XYZ end0 = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);
                    XYZ end1 = new XYZ(X2 / 0.3048, Y2 / 0.3048, Z2 / 0.3048);

                    Autodesk.Revit.DB.Arc arc = Arc.Create(origin, end1, end0);
                    FamilyInstance addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                }

                // Template 11: the profile line holds p1, p2 and p3 as fractions of the span, then
                // q1, q2 and q3. A flat line at q1 runs from the start to p1. An arc then runs
                // through X4, at p2 and height q2, to X5 at L − p3 and height q3. A flat line at
                // q3 finishes at the end. Unlike in template 1, p2 here is measured from the
                // start.
                if (Temp_id == 11)
                {
                    this.values = cable_info.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);
                    this.p1 = System.Convert.ToDouble(this.values[0]);
                    this.p2 = System.Convert.ToDouble(this.values[1]);
                    this.p3 = System.Convert.ToDouble(this.values[2]);
                    this.q1 = System.Convert.ToDouble(this.values[3]);
                    this.q2 = System.Convert.ToDouble(this.values[4]);
                    this.q3 = System.Convert.ToDouble(this.values[5]);

                    this.X1 = XS;
                    this.Y1 = YS;
                    this.X2 = XE;
                    this.Y2 = YE;


                    this.p1 *= this.Ltemplate;
                    this.p2 *= this.Ltemplate;
                    this.p3 *= this.Ltemplate;


                    this.Z1 = Z - ts + q1 + Tstrand;
                    this.X6 = X1 + p1 / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y6 = Y1 + p1 / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z6 = Z - ts + q1 + Tstrand;
                    this.X3 = X1 + p1 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y3 = Y1 + p1 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z3 = Z - ts + q1 + Tstrand;

                    this.X4 = X1 + p2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y4 = Y1 + p2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z4 = Z - ts + q2 + Tstrand;

                    this.X5 = X1 + (Ltemplate - p3) * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y5 = Y1 + (Ltemplate - p3) * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z5 = Z - ts + q3 + Tstrand;

                    this.X7 = X1 + (Ltemplate - p3 / 2) * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y7 = Y1 + (Ltemplate - p3 / 2) * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z7 = Z - ts + q3 + Tstrand;

                    this.Z2 = Z - ts + q3 + Tstrand;
                    Autodesk.Revit.DB.FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));

                    Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                    FamilySymbol familySymbol = null;
                    foreach (ElementId symbolId in family.GetFamilySymbolIds())
                    {
                        familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }

                    familySymbol = StrandsType(family, familySymbol, No_Strands);
                    familySymbol.Activate();

                    foreach (Parameter para in familySymbol.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Strands")
                        {
                            para.Set(No_Strands);
                        }
                    }

                    XYZ normal = new XYZ(0, 0, 1);
                    XYZ origin = new XYZ(X1 / 0.3048, Y1 / 0.3048, Z1 / 0.3048);
                    XYZ end0 = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);
                    XYZ end1 = new XYZ(X4 / 0.3048, Y4 / 0.3048, Z4 / 0.3048);


                    // First line from X1 to X3, both at height q1.
                    Autodesk.Revit.DB.Curve arc = Line.CreateBound(origin, end0);
                    FamilyInstance addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                    origin = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);
                    end0 = new XYZ(X4 / 0.3048, Y4 / 0.3048, Z4 / 0.3048);
                    end1 = new XYZ(X5 / 0.3048, Y5 / 0.3048, Z5 / 0.3048);
                    // From X3 to X5, passing through X4.
                    arc = Arc.Create(origin, end1, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }

                    origin = new XYZ(X5 / 0.3048, Y5 / 0.3048, Z5 / 0.3048);
                    end0 = new XYZ(X2 / 0.3048, Y2 / 0.3048, Z2 / 0.3048);

                    // Last line from X5 to the end, both at height q3.
                    arc = Line.CreateBound(origin, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                }

                // Template 12: a chain of straight pieces. The profile line holds p1, p2, p3 and H
                // as fractions of the span, with H the width of a middle flat, then q1, q2 and q3.
                // Example: L = 10, p1 = 0.1, p2 = 0.5, p3 = 0.1, H = 0.2 put X3 at 1, X4 at 4, X5
                // at 6 and X6 at 9.
                if (Temp_id == 12)
                {
                    this.values = cable_info.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);

                    this.p1 = System.Convert.ToDouble(this.values[0]);
                    this.p2 = System.Convert.ToDouble(this.values[1]);
                    this.p3 = System.Convert.ToDouble(this.values[2]);
                    this.H = System.Convert.ToDouble(this.values[3]);


                    this.q1 = System.Convert.ToDouble(this.values[4]);
                    this.q2 = System.Convert.ToDouble(this.values[5]);

                    this.q3 = System.Convert.ToDouble(this.values[6]);

                    this.X1 = XS;
                    this.Y1 = YS;
                    this.X2 = XE;
                    this.Y2 = YE;


                    // H is scaled like the p values, so the flat from p2 − H/2 to p2 + H/2 stays
                    // centred on p2.
                    this.p1 *= this.Ltemplate;
                    this.p2 *= this.Ltemplate;
                    this.p3 *= this.Ltemplate;
                    this.H *= this.Ltemplate;


                    this.Z1 = Z - ts + q1 + Tstrand;
                    this.X7 = X1 + p1 / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y7 = Y1 + p1 / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z7 = Z - ts + q1 + Tstrand;
                    this.X3 = X1 + p1 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y3 = Y1 + p1 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z3 = Z - ts + q1 + Tstrand;

                    this.X10 = X1 + ((p2 - H / 2) + p1) / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y10 = Y1 + ((p2 - H / 2) + p1) / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z10 = Z - ts + (q1 + q2) / 2 + Tstrand;
                    this.X4 = X1 + ((p2 - H / 2)) * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y4 = Y1 + ((p2 - H / 2)) * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z4 = Z - ts + q2 + Tstrand;
                    this.X8 = X1 + p2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y8 = Y1 + p2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z8 = Z - ts + q2 + Tstrand;



                    this.X5 = X1 + ((p2 + H / 2)) * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y5 = Y1 + ((p2 + H / 2)) * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z5 = Z - ts + q2 + Tstrand;
                    this.X11 = X1 + ((p2 + H / 2 + (Ltemplate - p3)) / 2) * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y11 = Y1 + ((p2 + H / 2 + (Ltemplate - p3)) / 2) * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z11 = (q3 + q2) / 2 + Tstrand;
                    this.X6 = X1 + (Ltemplate - p3) * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y6 = Y1 + (Ltemplate - p3) * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z6 = Z - ts + q3 + Tstrand;

                    this.X9 = X1 + (Ltemplate - p3 / 2) * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y9 = Y1 + (Ltemplate - p3 / 2) * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z9 = Z - ts + q3 + Tstrand;

                    this.Z2 = Z - ts + q3 + Tstrand;
                    Autodesk.Revit.DB.FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));

                    Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                    FamilySymbol familySymbol = null;
                    foreach (ElementId symbolId in family.GetFamilySymbolIds())
                    {
                        familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }

                    familySymbol = StrandsType(family, familySymbol, No_Strands);
                    familySymbol.Activate();

                    foreach (Parameter para in familySymbol.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Strands")
                        {
                            para.Set(No_Strands);
                        }
                    }

                    XYZ normal = new XYZ(0, 0, 1);
                    XYZ origin = new XYZ(X1 / 0.3048, Y1 / 0.3048, Z1 / 0.3048);
                    XYZ end0 = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);


                    // Five lines follow, each starting where the previous one ended: start–X3 flat
                    // at q1, X3–X4 sloping to q2, X4–X5 flat at q2, X5–X6 sloping to q3, and
                    // X6–end flat at q3.
                    Autodesk.Revit.DB.Line arc = Line.CreateBound(origin, end0);
                    FamilyInstance addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                    origin = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);
                    end0 = new XYZ(X4 / 0.3048, Y4 / 0.3048, Z4 / 0.3048);

                    arc = Line.CreateBound(origin, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }

                    origin = new XYZ(X4 / 0.3048, Y4 / 0.3048, Z4 / 0.3048);
                    end0 = new XYZ(X5 / 0.3048, Y5 / 0.3048, Z5 / 0.3048);

                    arc = Line.CreateBound(origin, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }

                    origin = new XYZ(X5 / 0.3048, Y5 / 0.3048, Z5 / 0.3048);
                    end0 = new XYZ(X6 / 0.3048, Y6 / 0.3048, Z6 / 0.3048);


                    arc = Line.CreateBound(origin, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                    origin = new XYZ(X6 / 0.3048, Y6 / 0.3048, Z6 / 0.3048);
                    end0 = new XYZ(X2 / 0.3048, Y2 / 0.3048, Z2 / 0.3048);


                    arc = Line.CreateBound(origin, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                }


                // Template 13: the profile line holds p1 and p2 as fractions of the span, then q1,
                // q2, q3 and q4. An arc rises or falls from q1 at the start to q2 at X3, a
                // distance p1 from the start. A line and a closing arc follow.
                if (Temp_id == 13)
                {
                    this.values = cable_info.Split(this.comma, StringSplitOptions.RemoveEmptyEntries);
                    this.p1 = System.Convert.ToDouble(this.values[0]);
                    this.p2 = System.Convert.ToDouble(this.values[1]);
                    this.q1 = System.Convert.ToDouble(this.values[2]);
                    this.q2 = System.Convert.ToDouble(this.values[3]);
                    this.q3 = System.Convert.ToDouble(this.values[4]);
                    this.q4 = System.Convert.ToDouble(this.values[5]);

                    this.X1 = XS;
                    this.Y1 = YS;
                    this.X2 = XE;
                    this.Y2 = YE;
                    this.p1 *= this.Ltemplate;
                    this.p2 *= this.Ltemplate;
                    // a1 and a2 are the height changes over the two arcs. k1 = a1/p1² makes w1 =
                    // a1/4, so X5 at p1/2 is a quarter of the way from q1 to q2, and X7 lies a2/4
                    // above q4. Example: q1 = 0.1 and q2 = 0.2 give Z5 = 0.125. Equal q1 and q2
                    // put the first arc's points on one line.
                    this.a1 = this.q2 - this.q1;
                    this.a2 = this.q3 - this.q4;
                    this.k1 = this.a1 / (p1 * p1);
                    this.k2 = this.a2 / (p2 * p2);
                    this.Z1 = Z - ts + q1 + Tstrand;
                    this.X5 = X1 + p1 / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y5 = Y1 + p1 / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.w1 = k1 * (p1 / 2 * (p1 / 2));
                    this.Z5 = Z - ts + q1 + w1 + Tstrand;
                    this.X3 = X1 + p1 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y3 = Y1 + p1 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z3 = Z - ts + q2 + Tstrand;
                    this.X6 = X1 + (Ltemplate - p2 + p1) / 2 * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y6 = Y1 + (Ltemplate - p2 + p1) / 2 * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z6 = Z - ts + (q2 + q3) / 2 + Tstrand;
                    this.X4 = X1 + (Ltemplate - p2) * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y4 = Y1 + (Ltemplate - p2) * Math.Sin(corrected * 3.141592654 / 180);
                    this.Z4 = Z - ts + q3 + Tstrand;
                    this.X7 = X1 + (Ltemplate - p2 / 2) * Math.Cos(corrected * 3.141592654 / 180);
                    this.Y7 = Y1 + (Ltemplate - p2 / 2) * Math.Sin(corrected * 3.141592654 / 180);
                    this.w2 = k2 * (p2 / 2 * (p2 / 2));
                    this.Z7 = Z - ts + q4 + w2 + Tstrand;
                    this.Z2 = Z - ts + q4 + Tstrand;



                    Autodesk.Revit.DB.FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(Family));

                    Family family = collector.FirstOrDefault<Element>(e => e.Name.Equals("pt family5")) as Family;
                    FamilySymbol familySymbol = null;
                    foreach (ElementId symbolId in family.GetFamilySymbolIds())
                    {
                        familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                        break;
                    }
                    familySymbol = StrandsType(family, familySymbol, No_Strands);
                    familySymbol.Activate();

                    foreach (Parameter para in familySymbol.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        if (paraDef.Name == "Strands")
                        {
                            para.Set(No_Strands);
                        }
                    }

                    XYZ normal = new XYZ(0, 0, 1);
                    XYZ origin = new XYZ(X1 / 0.3048, Y1 / 0.3048, Z1 / 0.3048);
                    XYZ end0 = new XYZ(X5 / 0.3048, Y5 / 0.3048, Z5 / 0.3048);
                    XYZ end1 = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);

                    // First arc from X1 to X3 through X5.
                    Autodesk.Revit.DB.Curve arc = Arc.Create(origin, end1, end0);
                    FamilyInstance addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }

                    origin = new XYZ(X3 / 0.3048, Y3 / 0.3048, Z3 / 0.3048);
                    end0 = new XYZ(X4 / 0.3048, Y4 / 0.3048, Z4 / 0.3048);
                    end1 = new XYZ(X6 / 0.3048, Y6 / 0.3048, Z6 / 0.3048);

                    // The line runs from X3 to the second break X4 at L - p2, height q3. The
                    // closing arc starts at X4 and passes through X7.
                    arc = Line.CreateBound(origin, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }

                    origin = new XYZ(X4 / 0.3048, Y4 / 0.3048, Z4 / 0.3048);
                    end0 = new XYZ(X7 / 0.3048, Y7 / 0.3048, Z7 / 0.3048);
                    end1 = new XYZ(X2 / 0.3048, Y2 / 0.3048, Z2 / 0.3048);

                    arc = Arc.Create(origin, end1, end0);
                    addedInstance = doc.Create.NewFamilyInstance(arc, familySymbol, null, st);

                    foreach (Parameter para in addedInstance.Parameters)
                    {
                        Definition paraDef = para.Definition;
                        string paraName = paraDef.Name;
                        double value = para.AsDouble();
                        if (paraName == "z Justification")
                        {
                            para.Set(1);
                        }
                    }
                }

            }

            /// <summary>
            /// The family's type named after the first type and the strand count, made from the
            /// first type when the model has none yet.
            /// </summary>
            private static FamilySymbol StrandsType(Family family, FamilySymbol first, string strands)
            {
                // Types are compared by their full name: a first type named A with strands text 12
                // looks for "A 12". The strands text is used exactly as read, so spaces in it
                // become part of the name, and a different spelling of the same count gives a
                // different type.
                foreach (ElementId symbolId in family.GetFamilySymbolIds())
                {
                    if (family.Document.GetElement(symbolId).Name == first.Name + " " + strands)
                    {
                        return family.Document.GetElement(symbolId) as FamilySymbol;
                    }
                }
                // With no such type, the first type is duplicated under that name and takes over
                // its parameter values. Duplicate needs the transaction that Execute has open, and
                // the caller then writes the strand count into the new type.
                return first.Duplicate(first.Name + " " + strands) as FamilySymbol;
            }
        }
    }
}
