namespace AcMapSurvey.Properties
{
    /// <summary>
    /// The images of the survey dialogs.
    /// </summary>
    internal class Resources
    {
        private static readonly global::System.Resources.ResourceManager resourceMan = new global::System.Resources.ResourceManager("AcMapSurvey.Properties.Resources", typeof(Resources).Assembly);

        internal static global::System.Drawing.Bitmap CoordSys
        {
            get { return (global::System.Drawing.Bitmap)resourceMan.GetObject("CoordSys"); }
        }

        internal static global::System.Drawing.Icon warning
        {
            get { return (global::System.Drawing.Icon)resourceMan.GetObject("warning"); }
        }
    }
}
