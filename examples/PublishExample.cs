/*
 * Connects a map publisher to a site folder and runs one verb against it. The verbs list a folder,
 * create, remove or rename a folder, upload a drawing loaded from a file, or read and optionally
 * replace the publish settings. Any exception from connecting or from the verb is printed together
 * with the publisher's five classification checks, and the method still returns 0. Only bad usage
 * or an unknown verb returns 2. For a rename, resources are gathered recursively before and after,
 * keyed by their path relative to the folder, so each resource's old and new full names can be
 * paired.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.Map.MapPublish;
using Autodesk.Gis.Map.MapPublish.UI;
using Autodesk.MapGuide.Studio.Site;

namespace Examples
{
    /// <summary>
    /// publish &lt;site-folder&gt; list &lt;path&gt; | mkdir &lt;path&gt; | rmdir &lt;path&gt; | rename &lt;old&gt; &lt;new&gt; [overwrite]
    /// | upload &lt;drawing.xml&gt; &lt;path&gt; &lt;Overwrite|NewCopy|Cancel&gt; | settings [&lt;save&gt; &lt;name&gt; &lt;data&gt;]:
    /// the map publisher of 007 on a site folder.
    /// </summary>
    public static class PublishExample
    {
        public static int Run(string[] args)
        {
            // Only the site folder and the verb are checked. A missing verb argument throws
            // IndexOutOfRangeException, which the catch below prints like any other failure.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Examples.exe publish <site-folder> list|mkdir|rmdir|rename|upload|settings [args]");
                return 2;
            }
            MapPublisher publisher = MapPublisher.GetMapPublisher();
            try
            {
                publisher.Connect(args[0], "", "");
                Console.WriteLine("Help file: " + MapPublisher.GetHelpFilePath());
                Console.WriteLine("Recent sites: " + string.Join(", ", publisher.RecentSites.Cast<string>()));
                // The verb's own arguments, re-indexed from 0.
                string[] rest = args.Skip(2).ToArray();
                switch (args[1])
                {
                    case "list":
                        // Lists only the direct subfolders and resources of the given path,
                        // without recursing.
                        foreach (FolderInfo folder in publisher.GetFolders(rest[0]))
                            Console.WriteLine("folder " + folder.Name);
                        foreach (ResourceInfo resource in publisher.GetResources(rest[0]))
                            Console.WriteLine(resource.ResourceType + " " + resource.Name);
                        break;
                    case "mkdir":
                        publisher.CreateFolderIfNeeded(rest[0]);
                        break;
                    case "rmdir":
                        publisher.RemoveFolder(rest[0], true);
                        break;
                    case "rename":
                        // Full names before the rename, keyed by relative path, so the same key
                        // finds a resource after it has moved to rest[1].
                        Dictionary<string, string> before = Resources(publisher, rest[0], "");
                        // The third verb argument must be exactly "overwrite" to pass true.
                        publisher.RenameFolder(rest[0], rest[1], rest.Length > 2 && rest[2] == "overwrite");
                        foreach (KeyValuePair<string, ResourceInfo> moved in ResourceInfos(publisher, rest[1], ""))
                        {
                            // before[moved.Key] throws KeyNotFoundException for a resource under
                            // the new folder whose relative path was not under the old one.
                            ResourceInfoEventArgs e = new ResourceInfoEventArgs(moved.Value, before[moved.Key]);
                            Console.WriteLine(e.OriginalFullName + " -> " + e.ResourceInfo.FullName);
                        }
                        break;
                    case "upload":
                        // The drawing file is read and made the working database before UploadTo
                        // runs.
                        HostApplicationServices.WorkingDatabase = Database.Read(rest[0]);
                        AcMapMgpLog log = new AcMapMgpLog();
                        // The option must match a PublishingOptions member name exactly, because
                        // Enum.Parse here is case-sensitive.
                        publisher.UploadTo(rest[1], (PublishingOptions)Enum.Parse(typeof(PublishingOptions), rest[2]), log);
                        Console.WriteLine("Destination: " + publisher.DestinationPath);
                        Console.WriteLine("Browser target: " + publisher.BrowserTargetResourceId);
                        // The log is printed from its file after the upload; the temp files are
                        // cleared only after that.
                        Console.Write(File.ReadAllText(log.FileName));
                        publisher.ClearTempFiles();
                        break;
                    case "settings":
                        // With exactly three arguments the settings are replaced first, for
                        // example "true site1 x" sets Save true, Name "site1" and Data "x". Any
                        // other count only reads the settings back.
                        if (rest.Length == 3)
                            publisher.Settings = new MapPublishSettings { Save = bool.Parse(rest[0]), Name = rest[1], Data = rest[2] };
                        MapPublishSettings settings = publisher.Settings;
                        Console.WriteLine("Settings: save " + settings.Save + ", name " + settings.Name + ", data " + settings.Data);
                        break;
                    default:
                        Console.Error.WriteLine("Unknown verb " + args[1]);
                        return 2;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // Each check asks the publisher whether the exception is of that kind.
                Console.WriteLine("InvalidResourceName " + MapPublisher.IsInvalidResourceNameException(e) + ", FailedToParseXml " + MapPublisher.FailedToParseXml(e)
                    + ", PermissionDenied " + MapPublisher.PermissionDenied(e) + ", SessionExpired " + MapPublisher.SessionExpired(e) + ", OperationTimedOut " + MapPublisher.OperationTimedOut(e));
            }
            return 0;
        }

        /// <summary>
        /// Flattens ResourceInfos into a map from relative path to full name.
        /// </summary>
        private static Dictionary<string, string> Resources(MapPublisher publisher, string folder, string relative)
        {
            return ResourceInfos(publisher, folder, relative).ToDictionary(r => r.Key, r => r.Value.FullName);
        }

        /// <summary>The resources below a folder by their path relative to it.</summary>
        private static IEnumerable<KeyValuePair<string, ResourceInfo>> ResourceInfos(MapPublisher publisher, string folder, string relative)
        {
            // The relative part starts as "" and grows by one child name plus "/" per level. For
            // example, folder "f", subfolder "a", then "b", then resource "r" yields the key
            // "a/b/r".
            string path = ResourcePath.Combine(folder, relative);
            foreach (ResourceInfo resource in publisher.GetResources(path))
                yield return new KeyValuePair<string, ResourceInfo>(relative + resource.FullName.Split('/').Last(), resource);
            // Depth-first order: a level's own resources come before those of its subfolders. The
            // iterator is lazy, so the publisher is queried only while the result is enumerated.
            foreach (FolderInfo child in publisher.GetFolders(path))
                foreach (KeyValuePair<string, ResourceInfo> resource in ResourceInfos(publisher, folder, relative + child.Name + "/"))
                    yield return resource;
        }
    }
}
