namespace DradaTec
{
    /// <summary>
    /// Imported by LT_Pak_App with using static; it holds no members yet.
    /// </summary>
    public static class Addin_Functions
    {
    }
}
