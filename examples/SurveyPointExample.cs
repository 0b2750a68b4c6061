/*
 * Creates a survey point with fixed coordinates and a point group, naming them from the two
 * arguments, and shows each in a property grid through its wrapper object. After the modal window
 * closes, it prints the point's fields and the group's name as they stand then.
 */
using System;
using System.Windows.Forms;
using Autodesk.Gis.Map.Survey;
using Autodesk.Gis.Map.Survey.UI.Utils;

namespace Examples
{
    /// <summary>
    /// survey-point &lt;point name&gt; &lt;group name&gt;: a survey point and its group in property
    /// grids; prints the point after the window closes.
    /// </summary>
    public static class SurveyPointExample
    {
        public static int Run(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Examples.exe survey-point <point name> <group name>");
                return 2;
            }
            // The latitude, longitude and state are fixed example values; only the name comes from
            // the arguments.
            SurveyPoint point = new SurveyPoint { Name = args[0], Latitude = 48.1, Longitude = 11.5, State = "existing" };
            SurveyPointGroup group = new SurveyPointGroup { Name = args[1] };
            using (Form form = new Form { Text = "Survey point", Width = 420, Height = 640 })
            {
                // The point's grid fills the form, and the group's grid is docked along the bottom
                // at 220 pixels high.
                form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = new SurveyPointExp(point) });
                form.Controls.Add(new PropertyGrid { Dock = DockStyle.Bottom, Height = 220, SelectedObject = new SurveyPointGroupExp(group) });
                // Blocks until the window is closed; the using block then disposes the form before
                // the output is printed.
                Program.ShowWithCloseButton(form);
            }
            Console.WriteLine("Point {0} ({1}) in group {2}: latitude {3}, longitude {4}, code {5}, state {6}",
                point.Name, point.Description, group.Name, point.Latitude, point.Longitude, point.Code, point.State);
            return 0;
        }
    }
}
