/*
 * Shared static paths: the chosen export folder, its lateral subfolder, and add-in data folders
 * under roaming AppData.
 */
namespace DradaTec
{
    public static class directory
    {

        public static string dir;
        public static string LatDir;
        public static string user_app_dir = System.Environment.GetFolderPath( System.Environment.SpecialFolder.ApplicationData);
        /// <summary>
        /// Static initializers run top to bottom, so each path must follow the one it extends.
        /// </summary>
        public static 	string revitaddin_dir = string.Concat(user_app_dir, "\\Autodesk\\Revit\\Addins\\2020\\");
        public static 	string revitaddin_data_dir = string.Concat(revitaddin_dir, "Addin Data\\");
        public static 	string revitaddin_pics = string.Concat(revitaddin_data_dir, "pics\\");

    }
}
