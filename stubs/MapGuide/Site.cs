// Stand-in for the publishing site API (Autodesk.MapGuide.Studio.Site) over a folder on disk: the
// site's Library:// resources are files and folders below it ("Library://A/B/N.Type" is
// <site>/A/B/N.Type). Signing in is not rebuilt. Failures are WebExceptions (ProtocolError) naming
// the server error, such as InvalidResourceName or DuplicateResource.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Autodesk.MapGuide.Studio.Site
{
    public enum ResourceType
    {
        Unknown,
        FeatureSource,
        LayerDefinition,
        MapDefinition,
        ApplicationDefinition,
    }

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(double estimatedPercentComplete)
        {
            EstimatedPercentComplete = estimatedPercentComplete;
        }

        public double EstimatedPercentComplete { get; }
    }

    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

    public static class ResourcePath
    {
        public static string Combine(string folder, string name)
        {
            return folder.TrimEnd('/') + "/" + name.TrimStart('/');
        }
    }

    public class SiteConnection
    {
        private readonly string root;

        /// <summary>A site: the path or file: URL of a folder.</summary>
        public SiteConnection(string url, string user, string password)
        {
            root = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            if (!Directory.Exists(root))
                throw Error("SiteNotFound", url);
        }

        public event ProgressEventHandler ProgressUpdate;

        internal static WebException Error(string error, string path)
        {
            return new WebException("The remote server returned an error: " + error + " (" + path + ")", WebExceptionStatus.ProtocolError);
        }

        /// <summary>The file or folder of a Library:// path; names holding *:?"&lt;&gt;| are refused.</summary>
        internal string Local(string path)
        {
            string relative = path.StartsWith("Library://", StringComparison.Ordinal) ? path.Substring("Library://".Length) : path;
            if (relative.Split('/').Any(part => part.IndexOfAny("*:?\"<>|\\".ToCharArray()) >= 0))
                throw Error("InvalidResourceName", path);
            return Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar));
        }

        public FolderInfo NewFolderInfo(string path)
        {
            return new FolderInfo(this, path);
        }

        public MapInfo NewMapInfo(string path)
        {
            return new MapInfo(File.Exists(Local(path + ".MapDefinition")));
        }

        /// <summary>Writes a package's resources into the site, reporting progress after each.</summary>
        public void LoadPackage(string file)
        {
            // In this stub a package is the plain XML that PackageWriter saves, and it is loaded
            // whole. MapGuide's own packages (.mgp) are zip archives with a manifest, which
            // XDocument.Load here cannot read.
            XElement[] resources = XDocument.Load(file).Root.Elements("Resource").ToArray();
            for (int i = 0; i < resources.Length; i++)
            {
                string local = Local((string)resources[i].Attribute("Id"));
                Directory.CreateDirectory(Path.GetDirectoryName(local));
                resources[i].Elements().Single().Save(local);
                if (ProgressUpdate != null)
                    ProgressUpdate(this, new ProgressEventArgs(100.0 * (i + 1) / resources.Length));
            }
        }
    }

    public class FolderInfo
    {
        private readonly SiteConnection site;
        private readonly string path;

        internal FolderInfo(SiteConnection site, string path)
        {
            this.site = site;
            this.path = path.EndsWith("/", StringComparison.Ordinal) ? path : path + "/";
        }

        public string Name
        {
            get { return path.TrimEnd('/').Split('/').Last(); }
        }

        public string FullName
        {
            get { return path; }
        }

        public bool Exists
        {
            get { return Directory.Exists(site.Local(path)); }
        }

        public void Create()
        {
            if (Exists)
                throw SiteConnection.Error("DuplicateResource", path);
            Directory.CreateDirectory(site.Local(path));
        }

        public void Refresh()
        {
        }

        public void Delete(bool recursive)
        {
            try
            {
                Directory.Delete(site.Local(path), recursive);
            }
            catch (IOException)
            {
                throw SiteConnection.Error("ResourceNotEmpty", path);
            }
        }

        public void MoveTo(string newPath, bool overwrite)
        {
            string target = site.Local(newPath);
            if (Directory.Exists(target))
            {
                if (!overwrite)
                    throw SiteConnection.Error("DuplicateResource", newPath);
                Directory.Delete(target, true);
            }
            Directory.Move(site.Local(path), target);
        }

        public FolderInfo[] GetFolders()
        {
            return Directory.GetDirectories(site.Local(path)).Select(d => new FolderInfo(site, path + Path.GetFileName(d))).ToArray();
        }

        public ResourceInfo[] GetResources()
        {
            return Directory.GetFiles(site.Local(path)).Select(f => new ResourceInfo(path + Path.GetFileName(f))).ToArray();
        }
    }

    public class MapInfo
    {
        internal MapInfo(bool exists)
        {
            Exists = exists;
        }

        public bool Exists { get; }
    }

    public class ResourceInfo
    {
        internal ResourceInfo(string fullName)
        {
            FullName = fullName;
            string file = fullName.Split('/').Last();
            int dot = file.LastIndexOf('.');
            Name = dot < 0 ? file : file.Substring(0, dot);
            ResourceType type;
            ResourceType = dot >= 0 && Enum.TryParse(file.Substring(dot + 1), out type) ? type : ResourceType.Unknown;
        }

        public string Name { get; }
        public string FullName { get; }
        public ResourceType ResourceType { get; }
    }

    /// <summary>A package of resources to load into a site: a plain XML file.</summary>
    public class PackageWriter
    {
        private readonly string file;
        private readonly XElement package = new XElement("Package");

        public PackageWriter(string file)
        {
            this.file = file;
        }

        public void AddResource(string resourceId, string xml)
        {
            package.Add(new XElement("Resource", new XAttribute("Id", resourceId), XElement.Parse(xml)));
        }

        public void Close()
        {
            package.Save(file);
        }
    }
}
