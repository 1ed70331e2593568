using System.IO;

namespace DradaTec
{
    /// <summary>
    /// The TALDELOR solver folder, as the Dynamics window's Browse stores it: the first line of
    /// Addin Data\TALDELOR directory.txt. The constructor throws while that file is missing.
    /// </summary>
    public class TALDELOR_Directory
    {
        public string Dir;

        public TALDELOR_Directory()
        {
            using (StreamReader reader = new StreamReader(directory.revitaddin_data_dir + "TALDELOR directory.txt"))
            {
                Dir = reader.ReadLine();
            }
        }
    }
}
