namespace TaldeLor_Revit_Link
{
    /// <summary>
    /// The Tall Building Wizard's steps under the title "Whole Building".
    /// </summary>
    public class WholeBuilding : TallBuildingWizard1
    {
        public WholeBuilding()
        {
            Text = "Whole Building";
        }
    }
}
