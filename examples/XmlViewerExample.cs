using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Map.MapDebugger.GWSVIEWER;

namespace Examples
{
    /// <summary>xml-viewer &lt;file&gt;: the GWS viewer's XML viewer (028) on a file; prints how it was closed.</summary>
    public static class XmlViewerExample
    {
        public static int Run(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Examples.exe xml-viewer <file>");
                return 2;
            }
            using (XMLViewerForm viewer = new XMLViewerForm())
            {
                viewer.SetXMLDocument(Path.GetFullPath(args[0]));
                Console.WriteLine(viewer.ShowDialog() == DialogResult.OK ? "OK" : "Cancel");
            }
            return 0;
        }
    }
}
