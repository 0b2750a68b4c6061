using System.Resources;

namespace Autodesk.Map.Ribbon
{
    /// <summary>The ribbon parts' strings: the built-in workspaces' names and display texts.</summary>
    public static class Resource
    {
        private static readonly ResourceManager resources = new ResourceManager("Autodesk.Map.Ribbon.Resource", typeof(Resource).Assembly);

        public static string StaticWorkSpace1_Name { get { return resources.GetString("StaticWorkSpace1_Name"); } }
        public static string StaticWorkSpace1_Text { get { return resources.GetString("StaticWorkSpace1_Text"); } }
        public static string StaticWorkSpace2_Name { get { return resources.GetString("StaticWorkSpace2_Name"); } }
        public static string StaticWorkSpace2_Text { get { return resources.GetString("StaticWorkSpace2_Text"); } }
        public static string StaticWorkSpace3_Name { get { return resources.GetString("StaticWorkSpace3_Name"); } }
        public static string StaticWorkSpace3_Text { get { return resources.GetString("StaticWorkSpace3_Text"); } }
    }

    /// <summary>The workflow list's drop-down: its default sizes (its WPF template is not recreated; no ribbon shows it here).</summary>
    public static class WorkflowComboBox
    {
        public const double DefaultSelectedItemWidth = 150;
        public const double DefaultDropDownHeight = 200;
        public const double DefaultDropDownWidth = 250;
    }
}
