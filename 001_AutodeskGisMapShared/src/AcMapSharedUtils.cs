using System;
using Autodesk.AutoCAD.ApplicationServices;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Autodesk.Gis.Map.Shared
{
    public sealed class AcMapSharedUtils
    {
        private AcMapSharedUtils()
        {
        }

        public static string FormBoundsToText(Rectangle rect)
        {
            // Format the Rectangle in the following Format
            // {Left,Top,Width,Height}
            //
            if (!rect.IsEmpty)
            {
                // The invariant culture keeps the text readable by FormBoundsFromText under any
                // locale. For example, (10,-5,300,200) gives "{10,-5,300,200}".
                return "{" + rect.Left.ToString(NumberFormatInfo.InvariantInfo) + "," +
                    rect.Top.ToString(NumberFormatInfo.InvariantInfo) + "," +
                    rect.Width.ToString(NumberFormatInfo.InvariantInfo) + "," +
                    rect.Height.ToString(NumberFormatInfo.InvariantInfo) + "}";
            }
            else
            {
                // An empty rectangle is stored as "", which FormBoundsFromText maps back to
                // Rectangle.Empty.
                return "";
            }
        }

        public static Rectangle FormBoundsFromText(string txt)
        {
            // Extract the Formatted Rectangle to a System.Drawing.Rectangle
            // Expected format {Left,Top,Width,Height}
            //
            if (txt == null || txt.Length == 0)
                return Rectangle.Empty;

            // Left and Top may carry a minus sign for monitors left of or above the primary one.
            // Width and Height accept digits only. The pattern is unanchored, so the first {..}
            // found anywhere in the text is used.
            Regex r = new Regex(@"\{([\d-]*),([\d-]*),([\d]*),([\d]*)\}");
            Match m = r.Match(txt);
            Rectangle rTmp = Rectangle.Empty;

            int i = 0;
            int val = 0;
            // Groups[0] is the whole match and is skipped by the counter, so the cases 1 to 4 line
            // up with the four captures in order.
            if (m.Success && m.Groups.Count > 1)
            {
                foreach (Group g in m.Groups)
                {
                    // A capture that matched nothing still succeeds, with an empty value. TryParse
                    // then fails and the whole result becomes Rectangle.Empty, so a partial
                    // rectangle is never returned.
                    if (g.Success)
                    {
                        switch (i)
                        {
                            case 1: // Left
                                if (!int.TryParse(g.Value.ToString(), out val)) return Rectangle.Empty;
                                rTmp.X = val;
                                break;
                            case 2: // Top
                                if (!int.TryParse(g.Value.ToString(), out val)) return Rectangle.Empty;
                                rTmp.Y = val;
                                break;
                            case 3: // Width
                                // A zero or negative size rejects the text, because an empty
                                // rectangle is the "nothing saved" value for FormBoundsToText and
                                // RestoreBounds.
                                if (!int.TryParse(g.Value.ToString(), out val) || val <= 0) return Rectangle.Empty;
                                rTmp.Width = val;
                                break;
                            case 4: // Height
                                if (!int.TryParse(g.Value.ToString(), out val) || val <= 0) return Rectangle.Empty;
                                rTmp.Height = val;
                                break;
                        }
                        i++;
                    }
                }
            }
            return rTmp;
        }

        public static void RestoreBounds(Form form, Rectangle bounds)
        {
            // Restore the form's bounds to the given rectangle.
            // Check the monitors since the saved position may no longer be
            // visible because the user is now working on a different monitor
            //
            if (bounds.IsEmpty) return;
            // The primary screen is the fallback when no monitor overlaps the saved bounds. It
            // only loses to a screen with a strictly larger overlap area, so on a tie it is kept.
            Screen primary = Screen.PrimaryScreen;
            Rectangle screenBounds;
            foreach (Screen screen in Screen.AllScreens)
            {
                screenBounds = screen.Bounds;
                // See if the screen is showing
                if (screenBounds.IntersectsWith(bounds))
                {
                    // Set the primary Screen if this Screen has more area
                    Rectangle intersect = Rectangle.Intersect(screenBounds, bounds);
                    if (
                        // This screen is larger
                        intersect.Height * Rectangle.Intersect(screenBounds, bounds).Width >
                        // The primary screen is larger
                        Rectangle.Intersect(primary.Bounds, bounds).Height * Rectangle.Intersect(primary.Bounds, bounds).Width)
                    {
                        // Set this screen as the primary
                        primary = screen;
                    }
                }
            }
            // Now adjust the form's location before it is displayed
            Rectangle usableSpace = primary.Bounds;
            // Only the position is clamped, not the size. The right-edge check runs before the
            // left-edge check, so a form wider than the screen ends up with its left edge visible.
            // For example, with a screen spanning 0..1920, X=1800 and Width=400 move X to 1520.
            int newX = bounds.X, newY = bounds.Y;
            // Check the position of the bottom-right
            // corner being outside the right
            // border of the Usable space.
            if (bounds.Right > usableSpace.Right)
                newX = usableSpace.Right - bounds.Width;

            // If the left boundary of the Form is outside 
            // the Left boundary of the Usable space, then 
            // set the position so that it appears in the 
            // left corner of the Usable space.
            if (newX < usableSpace.Left)
                newX = usableSpace.Left;

            // Check if the position of the bottom-right 
            // corder is outside the bottom boundary of 
            // the Usable space.
            if (bounds.Bottom > usableSpace.Bottom)
                newY = usableSpace.Bottom - bounds.Height;

            // If the top boundary of the Form is outside 
            // the top boundary of the Usable space, then 
            // set the position so that it appears in the 
            // left-upper corner of the Usable space.
            if (newY < usableSpace.Top)
                newY = usableSpace.Top;
            // The location is set before the size, using the saved size unchanged.
            form.Location = new Point(newX, newY);
            form.Width = bounds.Width;
            form.Height = bounds.Height;

        }


        /// <summary>
        /// An empty subsection name reads directly from the top level of the current profile.
        /// </summary>
        public static String GetSetupKey(string keyName)
        {
            return GetSetupKey("", keyName);
        }
        public static String GetSetupKey(string subSection, string keyName)
        {
            string ret = "";
            // Any profile failure is swallowed, so callers get "" whether the key is missing or
            // reading failed.
            try
            {
                IConfigurationSection profile = Autodesk.AutoCAD.ApplicationServices.Application.UserConfigurationManager.OpenCurrentProfile();
                if (profile != null)
                {
                    if (!String.IsNullOrEmpty(subSection))
                    {
                        // Even a read creates the subsection when it is absent, so the next open
                        // cannot miss it.
                        if (!profile.ContainsSubsection(subSection))
                        {
                            profile.CreateSubsection(subSection);
                        }
                        IConfigurationSection section = profile.OpenSubsection(subSection);
                        if (section != null)
                        {
                            object keyObj = section.ReadProperty(keyName, "");
                            if (keyObj != null)
                                ret = keyObj.ToString();
                            // Each subsection is closed before the profile that opened it.
                            section.Close();
                        }
                    }
                    else
                    {
                        object keyObj = profile.ReadProperty(keyName, "");
                        if (keyObj != null)
                            ret = keyObj.ToString();
                    }
                    profile.Close();
                }
            }
            catch(System.Exception)
            {
            }

            return ret;
        }
        public static void SetSetupKey(string keyName, string keyValue)
        {
            SetSetupKey("", keyName, keyValue);
        }
        public static void SetSetupKey(string subSection, string keyName, string keyValue)
        {
            // Write failures are silently dropped; the caller cannot tell whether the value was
            // saved.
            try
            {
                IConfigurationSection profile = Autodesk.AutoCAD.ApplicationServices.Application.UserConfigurationManager.OpenCurrentProfile();
                if (profile != null)
                {
                    if (!String.IsNullOrEmpty(subSection))
                    {
                        if (!profile.ContainsSubsection(subSection))
                        {
                            profile.CreateSubsection(subSection);
                        }
                        IConfigurationSection section = profile.OpenSubsection(subSection);
                        if (section != null)
                        {
                            section.WriteProperty(keyName, keyValue);
                            section.Close();
                        }
                    }
                    else
                    {
                        profile.WriteProperty(keyName, keyValue);
                    }
                    profile.Close();
                }
            }
            catch(System.Exception)
            {
            }

        }

        public static string UserSpecifiedHelpFile
        {
            get
            {
                return AcMapUtil.GetContextHelpFile();
            }
        }
    }
}
