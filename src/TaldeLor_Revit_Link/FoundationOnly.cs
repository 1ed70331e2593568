namespace TaldeLor_Revit_Link
{
    /// <summary>
    /// The Tall Building Wizard's steps under the title "Foundation Only".
    /// </summary>
    public class FoundationOnly : TallBuildingWizard1
    {
        public FoundationOnly()
        {
            Text = "Foundation Only";
        }
    }
}
