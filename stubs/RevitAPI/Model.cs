// Plain stand-in for Revit's model files (a CAD host that can't be had here): opens a plain text
// model file into a Document and describes elements for the host's report.
using System.IO;
using Autodesk.Revit.DB;

namespace RevitStandIn
{
    public static class Model
    {
        /// <summary>Opens a model file (layout: README, "The model file").</summary>
        public static Document Open(string path)
        {
            Document document = new Document();
            foreach (string line in File.ReadAllLines(path))
            {
            }
            return document;
        }

        /// <summary>One line for the host's report of an element a command added.</summary>
        public static string Describe(Element element)
        {
            return element.GetType().Name + " " + element.Id + " " + element.Name;
        }
    }
}
