// Plain stand-in for the outside structural solver's programs (PLGEN, the translator, TBPAK2,
// FreeV1-1/V2-1/V2-2/V3, MRDampGui, the OpenGL viewer, inv, PLCoreMan, PLPOST, PLDesign), which
// cannot be had here. It is NOT the real solver and computes nothing: it only records how it was
// started and writes the files the add-in looks for afterwards, so those steps reach their end.
// One build (Solver.exe) is copied under each program name; it acts on the name it runs under.

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace Solver
{
    class Program
    {
        // Control files the add-in writes into the solver folder before starting a program.
        static readonly string[] ControlFiles = { "$RUNCONTROL$", "$GPUCONTROL$", "$STIFFNESSCONTROL$", "$BEAMSMODE$", "CurrentEQ", "pathin2.txt" };

        static string ownDir;
        static string ownName;

        static int Main(string[] args)
        {
            // Own path. Mono keeps the path it was started with, and the add-in builds it with
            // "\\": "/dir\\PLGEN.exe" comes back as is, while a root path such as
            // "\\TALDELOR\\PLGEN.exe" comes back joined to the working directory
            // ("/cwd/\\TALDELOR\\PLGEN.exe").
            string location = Assembly.GetEntryAssembly().Location;
            if (location == null || location == "")
            {
                location = Environment.GetCommandLineArgs()[0];
            }
            string exe = Path.GetFullPath(Local(location));
            int cut = location.IndexOf("/\\");
            if (cut >= 0 && File.Exists(Local(location.Substring(cut + 1))))
            {
                exe = Path.GetFullPath(Local(location.Substring(cut + 1)));
            }
            ownDir = Path.GetDirectoryName(exe);
            ownName = Path.GetFileName(exe);

            StringBuilder head = new StringBuilder();
            head.AppendLine("==== " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ownName);
            head.Append("arguments (" + args.Length + "):");
            foreach (string a in args)
            {
                head.Append(" [" + a + "]");
            }
            head.AppendLine();
            head.AppendLine("working directory: " + Environment.CurrentDirectory);
            head.AppendLine("own folder: " + ownDir);

            // What this run read; the result files repeat it.
            StringBuilder read = new StringBuilder();
            foreach (string name in ControlFiles)
            {
                string path = Path.Combine(ownDir, name);
                if (File.Exists(path))
                {
                    string content = File.ReadAllText(path);
                    read.AppendLine("--- " + name);
                    read.Append(content);
                    if (!content.EndsWith("\n"))
                    {
                        read.AppendLine();
                    }
                }
            }

            // What this run did.
            StringBuilder log = new StringBuilder();
            int code = 0;
            try
            {
                string key = Path.GetFileNameWithoutExtension(ownName).ToUpperInvariant();
                if (key == "PLGEN" && args.Length >= 2 && args[0].ToLowerInvariant() == "/a" && args[1].ToLowerInvariant() == "befiles")
                {
                    WriteGenFiles(log);
                }
                else if (key == "TBPAK2" || key == "FREEV1-1" || key == "FREEV2-1" || key == "FREEV2-2" || key == "FREEV3")
                {
                    ReadDynamicsInputs(key, read);
                    WriteResults(read, log);
                }
            }
            catch (Exception e)
            {
                log.AppendLine("error: " + e.ToString());
                code = 1;
            }

            log.AppendLine("exit code: " + code);
            try
            {
                File.AppendAllText(Path.Combine(ownDir, "run.log"), head.ToString() + read.ToString() + log.ToString());
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(head.ToString() + read.ToString() + log.ToString() + "cannot write run.log: " + e.Message);
                code = 1;
            }
            return code;
        }

        // Paths from the add-in are built with "\\"; turn them into this system's separators.
        static string Local(string path)
        {
            if (Path.DirectorySeparatorChar != '\\')
            {
                path = path.Replace('\\', Path.DirectorySeparatorChar);
            }
            return path;
        }

        // A count line, then one entry per line. If the first line is not a number, every line is
        // an entry.
        static List<string> ReadCountedList(string path)
        {
            List<string> items = new List<string>();
            string[] lines = File.ReadAllLines(path);
            if (lines.Length == 0)
            {
                return items;
            }
            int count;
            int first = 1;
            if (!int.TryParse(lines[0].Trim(), out count))
            {
                count = lines.Length;
                first = 0;
            }
            for (int i = first; i < lines.Length && items.Count < count; i++)
            {
                if (lines[i].Trim() != "")
                {
                    items.Add(lines[i].Trim());
                }
            }
            return items;
        }

        // PLGEN /a BEFiles: one <name>.gen per floor folder, listing the floor's exported files
        // with their line counts.
        static void WriteGenFiles(StringBuilder log)
        {
            List<string> dirs = ReadCountedList(Path.Combine(ownDir, "GenDirectories.txt"));
            List<string> names = ReadCountedList(Path.Combine(ownDir, "GenNames.txt"));
            if (dirs.Count != names.Count)
            {
                log.AppendLine("warning: GenDirectories.txt has " + dirs.Count + " folders, GenNames.txt has " + names.Count + " names");
            }
            for (int i = 0; i < dirs.Count && i < names.Count; i++)
            {
                string folder = Local(dirs[i]);
                if (!Directory.Exists(folder))
                {
                    log.AppendLine("missing floor folder: " + dirs[i]);
                    continue;
                }
                string[] files = Directory.GetFiles(folder);
                Array.Sort(files, StringComparer.Ordinal);
                StringBuilder gen = new StringBuilder();
                gen.AppendLine("Stand-in PLGEN output (not a real boundary element file)");
                gen.AppendLine("floor: " + names[i]);
                gen.AppendLine("folder: " + dirs[i]);
                int n = 0;
                StringBuilder list = new StringBuilder();
                foreach (string f in files)
                {
                    if (Path.GetExtension(f).ToLowerInvariant() == ".gen")
                    {
                        continue;
                    }
                    list.AppendLine(Path.GetFileName(f) + "\t" + File.ReadAllLines(f).Length);
                    n++;
                }
                gen.AppendLine("files: " + n);
                gen.Append(list.ToString());
                string genPath = Path.Combine(folder, names[i] + ".gen");
                File.WriteAllText(genPath, gen.ToString());
                log.AppendLine("wrote " + genPath + " (" + n + " files)");
            }
        }

        // The inputs the add-in leaves in DIR\Dynamics\ (named in pathin2.txt) for the modal and
        // time history runs.
        static void ReadDynamicsInputs(string key, StringBuilder read)
        {
            string pathin = Path.Combine(ownDir, "pathin2.txt");
            if (!File.Exists(pathin))
            {
                return;
            }
            string[] lines = File.ReadAllLines(pathin);
            if (lines.Length == 0)
            {
                return;
            }
            string dyn = Local(lines[0].Trim());
            if (key == "FREEV2-2")
            {
                AddFile(read, Path.Combine(dyn, "DampingParameters"), 0);
            }
            if (key == "FREEV2-1" || key == "FREEV3")
            {
                string eq = "";
                string current = Path.Combine(ownDir, "CurrentEQ");
                if (File.Exists(current))
                {
                    eq = File.ReadAllText(current).Trim();
                }
                AddFile(read, Path.Combine(dyn, "TH-DAT_" + eq), 3);
            }
        }

        // Adds a file to the read record: all of it, or its first maxLines lines and its line count.
        static void AddFile(StringBuilder read, string path, int maxLines)
        {
            if (!File.Exists(path))
            {
                read.AppendLine("--- " + path + " (missing)");
                return;
            }
            string[] lines = File.ReadAllLines(path);
            read.AppendLine("--- " + path + " (" + lines.Length + " lines)");
            for (int i = 0; i < lines.Length && (maxLines == 0 || i < maxLines); i++)
            {
                read.AppendLine(lines[i]);
            }
        }

        // Writes the files the $DynamicFiles$ manifest names, the way Save/Load Results in the
        // Dynamics window name them: "<flag> <relative path>", the path being every token after
        // the first joined with single spaces; flag > 0 gives <path>, otherwise one
        // <path>.<case> per LCLIST line after the first, with its last character dropped.
        static void WriteResults(StringBuilder read, StringBuilder log)
        {
            string manifest = Path.Combine(ownDir, "$DynamicFiles$");
            if (!File.Exists(manifest))
            {
                log.AppendLine("no $DynamicFiles$ beside the program; no result files written");
                return;
            }
            List<string> cases = ReadCases(log);
            foreach (string line in File.ReadAllLines(manifest))
            {
                string[] parts = line.Split();
                int flag;
                if (parts.Length < 2 || !int.TryParse(parts[0], out flag))
                {
                    log.AppendLine("skipped manifest line: [" + line + "]");
                    continue;
                }
                string relativepath = parts[1];
                for (int i = 2; i < parts.Length; i++)
                {
                    relativepath = relativepath + " " + parts[i];
                }
                if (flag > 0)
                {
                    WriteResult(relativepath, null, line, read, log);
                }
                else
                {
                    foreach (string c in cases)
                    {
                        WriteResult(relativepath + "." + c, c, line, read, log);
                    }
                }
            }
        }

        // LCLIST beside the program (the add-in's Export copies it here from the export folder);
        // failing that, the one in the export folder named by pathin2.txt (DIR\Dynamics\).
        static List<string> ReadCases(StringBuilder log)
        {
            List<string> cases = new List<string>();
            string path = Path.Combine(ownDir, "LCLIST");
            if (!File.Exists(path))
            {
                string pathin = Path.Combine(ownDir, "pathin2.txt");
                if (File.Exists(pathin))
                {
                    string dyn = Local(File.ReadAllText(pathin).Trim()).TrimEnd(Path.DirectorySeparatorChar);
                    path = Path.Combine(Path.GetDirectoryName(dyn), "LCLIST");
                }
            }
            if (!File.Exists(path))
            {
                log.AppendLine("no LCLIST found; per-case result files not written");
                return cases;
            }
            string[] lines = File.ReadAllLines(path);
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                {
                    continue;
                }
                cases.Add(lines[i].Remove(lines[i].Length - 1));
            }
            log.AppendLine("load cases from " + path + ": " + string.Join(", ", cases.ToArray()));
            return cases;
        }

        static void WriteResult(string relativepath, string loadCase, string manifestLine, StringBuilder read, StringBuilder log)
        {
            string path = Path.Combine(ownDir, Local(relativepath));
            string folder = Path.GetDirectoryName(path);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            StringBuilder text = new StringBuilder();
            text.AppendLine("Stand-in result file (not real solver output)");
            text.AppendLine("written by: " + ownName + " at " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            text.AppendLine("manifest line: " + manifestLine);
            if (loadCase != null)
            {
                text.AppendLine("load case: " + loadCase);
            }
            text.AppendLine("read:");
            text.Append(read.ToString());
            File.WriteAllText(path, text.ToString());
            log.AppendLine("wrote " + relativepath);
        }
    }
}
