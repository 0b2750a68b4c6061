/*
 * Holds the single MapPublisher instance that manages a session with a site server: browsing,
 * creating, renaming and deleting server folders, reading recent-site and settings lists, and
 * building web layout XML for a map being published. Each folder or resource operation first
 * checks that a connection is open and otherwise throws a MapPublishException with a localized
 * message. Temporary files produced while publishing are registered with PushTempFile and removed
 * together by ClearTempFiles, which empties the list even when deletion fails. Static helpers
 * classify WebException failures by status and message text. Two comparers give folder and
 * resource listings a stable order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using System.Net;

using System.Windows.Forms;
using System.Collections;

using Autodesk.MapGuide.Studio.Site;

using Autodesk.Gis.ObjectModels.ApplicationDefinition;

namespace Autodesk.Gis.Map.MapPublish
{
    // return value of the PublishingAboutToOverwrite callback
    public enum PublishingOptions
    {
        /// <summary>
        /// Overwrite is 0, so a default or uninitialized PublishingOptions value means Overwrite
        /// rather than NewCopy.
        /// </summary>
        NewCopy = 1,
        Overwrite = 0,
        Cancel = 2
    }

    // The class of map publisher
    public partial class MapPublisher
    {
        // singleton
        private static MapPublisher m_pMapPublisher = null;
        private string SITE_HEAD;

        // flag for indicating connection
        private bool m_connected;

        // url of Sit server
        private string m_siteUrl;

        // the destination path of publishing
        private string m_destinationPath;

        // recorded target tesource ID
        private string m_browserTargetResourceId;

        // recent server list that have been connected
        private System.Collections.ArrayList m_recentSites;

        // publishing parameter settings
        private MapPublishSettings m_settings;

        // site connection
        private SiteConnection m_connection;
        /// <summary>
        /// Exposed unchanged through CurrentPackage; the constructor leaves it null.
        /// </summary>
        private PackageWriter m_package;

        // path of this assembly
        private string m_assemblyPath;

        // progress bar
        private unsafe AcMapProgressIndicator* m_pProgressIndicator;
        /// <summary>
        /// Paired with the native progress indicator pointer above, which the constructor sets to
        /// null.
        /// </summary>
        private bool m_bProgressbarStarted;

        // arrayTempFileToDel is a list of temeporary xml files
        private System.Collections.ArrayList m_arrayTempFileToDel;

        /// <summary>
        /// Registry key path and value names kept as static fields on the class.
        /// </summary>
        static string keyName = @"HKEY_CURRENT_USER\Software\Classes"
            + @"\CLSID\{36540CCD-8763-4956-B119-37AB2C1376D6}";
        static string valueNameSave = "MgPublishSave";
        static string valueNameName = "MgPublishName";
        static string valueNameData = "MgPublishData";
       
        /// <summary>
        /// Private so that instances come only from GetMapPublisher.
        /// </summary>
        private unsafe MapPublisher()
        {
            // initialize class members
            m_connected = false;
            m_destinationPath = "";
            m_browserTargetResourceId = "";
            m_recentSites = null;
            m_settings = new MapPublishSettings();
            m_connection = null;
            m_package = null;
            m_assemblyPath = null;
            m_pProgressIndicator = null;
            m_bProgressbarStarted = false;
            m_arrayTempFileToDel = null;

            // find and set the full path of this assembly
            string assemblyPath = Path.GetDirectoryName( Assembly.GetAssembly(GetType()).Location );
            // A null or empty directory from the assembly location falls back to ".", so later
            // Path.Combine calls such as the recent-site file lookup resolve against the current
            // directory.
            if( assemblyPath != null && assemblyPath.Length > 0 )
                m_assemblyPath = assemblyPath;
            else
                m_assemblyPath = ".";
            // create xml temp file deletion list
            m_arrayTempFileToDel = new System.Collections.ArrayList();
        }

        // Singleton
        // Get the instance of MapPublisher class
        public static MapPublisher GetMapPublisher()
        {
            // Created lazily on first call; later calls return the same object, so connection
            // state and the temp-file list are shared by all callers.
            if (m_pMapPublisher == null)
                m_pMapPublisher = new MapPublisher();
            return m_pMapPublisher;
        }

        public FolderInfo[] GetFolders(string path)
        {
            // Both the flag and the connection object must be set; IsValid applies the same test.
            if( m_connected && m_connection != null )        // logged on already?
            {
                FolderInfo[] folderinfoCollection = m_connection.NewFolderInfo(path).GetFolders();
                // Ordered by folder name through FolderInfoComparer.
                Array.Sort(folderinfoCollection, new FolderInfoComparer());
                return folderinfoCollection;
            }
            throw new MapPublishException(LocalizedStrings.GetString("ErrorMessage.InvalidConnection"));
        }

        public ResourceInfo[] GetResources(string path)
        {
            if( m_connected && m_connection != null )        // logged on already?
            {
                ResourceInfo[] resourceinfoCollection = m_connection.NewFolderInfo(path).GetResources();
                // false selects name-first ordering; resources that share a name are then ordered
                // by their ResourceType value.
                Array.Sort(resourceinfoCollection, new ResourceInfoComparer(false));
                return resourceinfoCollection;
            }
            throw new MapPublishException(LocalizedStrings.GetString("ErrorMessage.InvalidConnection"));
        }

        public FolderInfo CreateFolderIfNeeded(string path)
        {
            if (m_connected && m_connection != null)        // logged on already?
            {
                FolderInfo folderinfo = m_connection.NewFolderInfo(path);
                // Refresh on an existing folder makes the returned object reflect the server's
                // current state, the same as a newly created folder would.
                if( !folderinfo.Exists )
                    folderinfo.Create();
                else
                    folderinfo.Refresh();
                return folderinfo;
            }
            throw new MapPublishException(LocalizedStrings.GetString("ErrorMessage.InvalidConnection"));
        }

        public void RemoveFolder(string path, bool recursive)
        {
            if (m_connected && m_connection != null)        // logged on already?
            {
                m_connection.NewFolderInfo(path).Delete(recursive);
                return;
            }
            throw new MapPublishException(LocalizedStrings.GetString("ErrorMessage.InvalidConnection"));
        }

        public void RenameFolder(string oldPath, string newPath, bool overwrite)
        {
            if (m_connected && m_connection != null)        // logged on already?
            {
                // Renaming a folder to its own path does nothing and still succeeds; overwrite is
                // only passed on when the paths differ.
                if( oldPath != newPath )
                    m_connection.NewFolderInfo(oldPath).MoveTo( newPath, overwrite );
                return;
            }
            throw new MapPublishException(LocalizedStrings.GetString("ErrorMessage.InvalidConnection"));
        }

        public void UploadTo(string path, PublishingOptions option)
        {
            // the log file name will be overwrite forcely when publishing.
            AcMapMgpLog mgLog = new AcMapMgpLog();
            // Delegates to the three-argument overload with a freshly constructed AcMapMgpLog.
            UploadTo(path, option, mgLog);
        }

        public bool IsValid()
        {
            return m_connected && m_connection != null;
        }

        public void ClearTempFiles()
        {
            // delete the files referenced in the list
            try
            {
                int index;
                // Entries that are not strings, or whose file no longer exists, are skipped
                // without error.
                for( index=0; index<m_arrayTempFileToDel.Count; index++ )
                {
                    string str = m_arrayTempFileToDel[index] as string;
                    if (null != str && File.Exists(str))
                    {
                        try
                        {
                            // After the file is deleted, its whole containing directory is removed
                            // recursively, including any other files in it.
                            File.Delete(str);
                            Directory.Delete( Path.GetDirectoryName(str), true );
                        }
                        catch( Exception e )
                        {
                            // A failure on one entry is reported only in debug builds, and the
                            // loop moves on to the next file.
                            System.Diagnostics.Debug.Assert( false, e.Message );
                        }
                    }
                }
            }
            catch( Exception e )
            {
                System.Diagnostics.Debug.Assert( false, e.Message );
            }
            finally
            {
                // Runs even after an exception, so the list is always empty afterwards and files
                // that could not be deleted are no longer tracked.
                m_arrayTempFileToDel.Clear();
            }
        }

        public void PushTempFile(string tempFile)
        {
            ArrayList lst = m_arrayTempFileToDel;
            if( null != lst )
            {
                for( int i=0; i<lst.Count; i++ )
                {
                    // Duplicates are detected case-insensitively through ToLower, so
                    // "C:\Tmp\A.xml" is not added again when "c:\tmp\a.xml" is already listed.
                    if(0 == string.Compare((m_arrayTempFileToDel[i] as string).ToLower(), tempFile.ToLower()))
                        return;
                }
                m_arrayTempFileToDel.Add( tempFile );
            }            
        }

        // Is it connected to the current Site Server?
        public bool Connected
        {
            get{ return m_connected; }
        }

        // Get the publishing destination path
        public string DestinationPath
        {
            get { return m_destinationPath; }
        }
        
        // Get the recorded target resource ID
        public string BrowserTargetResourceId
        {
            get { return m_browserTargetResourceId; }
        }

        // Get and Set the recent site list
        public ArrayList RecentSites
        {
			get 
            {
                // Each read reloads the list from the site file, replacing whatever was assigned
                // before.
                ReadRecentSites();
                return m_recentSites; 
            }

            set
            {
                // Assigning the list also persists it at once through WriteRecentSites.
                m_recentSites = value;
                WriteRecentSites();
            }
        }

        // Get and Set the publishing parameter settings
        public MapPublishSettings Settings
        {
            get 
            {
                // As with RecentSites, every read reloads the settings and every assignment writes
                // them.
                ReadSettings();
                return m_settings; 
            }

            set 
            {
                m_settings = value;
                WriteSettings(); 
            }
        }

        // Get the current site connection
        public SiteConnection CurrentConnection
        {
            get { return  m_connection; }
        }

        /// <summary>
        /// Method form of CurrentConnection so it can be assigned as a delegate, as
        /// GenerateWebLayout does.
        /// </summary>
        public SiteConnection GetCurrentConnection()
        {
            return m_connection;
        }
        
        public PackageWriter CurrentPackage
        {
            get { return m_package; }
        }

        public static bool IsInvalidResourceNameException(Exception e)
        {
            WebException we = e as WebException;
            // Only HTTP protocol errors are examined; the decision rests on text in the exception
            // message.
            if (null != we && WebExceptionStatus.ProtocolError == we.Status)
            {
                if (we.Message.Contains("InvalidResourceName")
                    || we.Message.Contains("InvalidResourcePath"))
                    return true;
            }
            return false;
        }

        public static bool FailedToParseXml(Exception e)
        {
            WebException we = e as WebException;
            if( null != we
                && WebExceptionStatus.ProtocolError == we.Status
                && we.Message.Contains("Xml") )
                return true;
            return false;
        }

        public static bool PermissionDenied(Exception e)
        {
            WebException we = e as WebException;
            if (null != we && WebExceptionStatus.ProtocolError == we.Status)
            {
                // Lower-casing the message makes this match regardless of capitalization, unlike
                // the other checks here.
                if (we.Message.ToLower().Contains("permissiondenied"))
                    return true;
            }
            return false;
        }

        public static bool SessionExpired(Exception e)
        {
            WebException we = e as WebException;
            // Matches only a protocol error whose message contains the literal text "(559)".
            if (null != we
                && WebExceptionStatus.ProtocolError == we.Status
                && we.Message.Contains("(559)"))
                return true;
            return false;
        }

        public static bool OperationTimedOut(Exception e)
        {
            WebException we = e as WebException;
            // Decided by the WebException status alone, not by its message.
            if (null != we && WebExceptionStatus.Timeout == we.Status)
                return true;
            return false;
        }

        // Generate web layout xml file
        private FileInfo GenerateWebLayout(string mapUri, string fileName, string mapName)
        {
            FileInfo fi = null;
            StreamWriter sw = null;
            try
            {
                // Construct the application definition
                ApplicationDefinitionResourceManager.GetInstance().SiteConnectionDelegate = GetCurrentConnection;
                
                
                ApplicationDefinition appDef = new ApplicationDefinition();

                string productName = ProductName;
                // The title is set only when the product name, file name and map name are all
                // non-empty; otherwise the default title is kept.
                if( !string.IsNullOrEmpty(productName) 
                    && !string.IsNullOrEmpty(fileName) 
                    && !string.IsNullOrEmpty(mapName) )
                {
                    string strFormat = LocalizedStrings.GetString( "MapPublisher.ApplicatitionDefinitionTitleFormat" );
                    appDef.Title = string.Format( strFormat, productName, fileName, mapName );
                }
                appDef.AddDefaultControls();
                
                // Set the resource id of the map definition
                if (appDef.MapGroups.Count >= 1)
                {
                    ApplicationDefinitionMapGroup group = (ApplicationDefinitionMapGroup)(appDef.MapGroups[0]);
                    if (group.Maps.Count >= 1)
                    {
                        ApplicationDefinitionMapCustomContent custom = ((ApplicationDefinitionMap)(group.Maps[0])).CustomContent as ApplicationDefinitionMapCustomContent;
                        if( null != custom )
                            custom.ResourceId = string.Format( "{0}.MapDefinition", mapUri );
                    }
                }

                // Path.GetTempFileName creates an empty file on disk; if GetAsXmlObject returns
                // null the file stays empty but is still returned.
                fi = new FileInfo(Path.GetTempFileName());
                sw = new StreamWriter(fi.FullName);

                // Serialise the application definition
                object obj = appDef.GetAsXmlObject();
                if( null != obj )
                {
                    Type type = obj.GetType();

                    XmlSerializer ser = new XmlSerializer(type);
                    ser.Serialize(sw, obj);
                }
                        
                sw.Close();
            }
            catch( Exception e )
            {
                // On any failure the writer is closed, the partial temp file deleted and null
                // returned, so callers must check the result.
                System.Diagnostics.Debug.WriteLine( e.Message );
                if( null != sw )
                    sw.Close();
                if (null != fi && fi.Exists)
                    fi.Delete();
                fi = null;
            }

            return fi;
        }

        // The message call back handler
        private void SiteManagerProgressUpdateHandler(object sender, ProgressEventArgs e)
        {
            // The estimated percentage is truncated to an int, so 42.9 becomes 42.
            SetStatusBarProgressMeterPos((int)(e.EstimatedPercentComplete));
            // Pumps pending window messages so the user interface keeps repainting while the site
            // operation runs on this thread.
            Application.DoEvents();
        }

        // automatically choose the path after mapname ( directory )
        private string GetNewDestinationPath(string mapName)
        {
            string resource;
            string strCount;
            string src;
            int count = 1;
            strCount = count.ToString();

            src = ResourcePath.Combine(m_destinationPath, mapName);

            resource = src + " (" + strCount + ")";

            FolderInfo folder = m_connection.NewFolderInfo(resource);

            if (folder.Exists)
            {
                do
                {
                    ++count;
                    strCount = count.ToString();
                    resource = src + " (" + strCount + ")";
                    folder = m_connection.NewFolderInfo(resource);
                } while (folder.Exists);


            }
            return resource;
        }

        private bool MapIsExisted(string mapName)
        {
            string sDest = m_destinationPath;
            string sTar = ResourcePath.Combine(sDest, mapName);
            // Checks for a map resource, not a folder, at destination path plus map name on the
            // open connection.
            return m_connection.NewMapInfo(sTar).Exists;
        }

        // read recent site list from the site list file
        private void ReadRecentSites()
        {
            try
            {
                // A fresh list is built on every read, so a missing file yields an empty list
                // rather than the previous contents.
                m_recentSites = new System.Collections.ArrayList();

                // One site per line in a file beside this assembly; blank lines are ignored.
                string pathListFile = Path.Combine(m_assemblyPath, "MapPulish_Sites.mps");
                if (File.Exists(pathListFile))
                {
                    string[] a_sSites = File.ReadAllLines(pathListFile);
                    for (int i = 0; i < a_sSites.Length; ++i)
                    {
                        string s = a_sSites[i];
                        if (false == String.IsNullOrEmpty(s))
                            m_recentSites.Add(s);
                    }
                }
            }
            catch (Exception)
            {
                // Any read error also leaves an empty list, so the RecentSites getter never
                // returns null.
                m_recentSites = new System.Collections.ArrayList();
            }
        }

        string GetAssemblyPath()
        {
            return m_assemblyPath;
        }

        // get help file path
        public static unsafe string GetHelpFilePath()
        {
            // new string on a char pointer copies characters up to the first null into a managed
            // string.
            return new string( Module1.GetHelpFile() );
        }
    }
    // class FolderInfoComparer
    class FolderInfoComparer : IComparer
    {
        public int Compare( Object object0, Object object1 )
        {
            FolderInfo folder0 = object0 as FolderInfo;
            FolderInfo folder1 = object1 as FolderInfo;
            // Orders by Name using culture-sensitive string.Compare; both arguments must be
            // FolderInfo objects, since anything else becomes null and Name would throw.
            return string.Compare( folder0.Name, folder1.Name );
        }
    }

    class ResourceInfoComparer : IComparer
    {
        /// <summary>
        /// Selects which key is primary: type then name when true, name then type when false.
        /// </summary>
        bool m_sortByType;

        public ResourceInfoComparer( bool sortByType )
        {
            m_sortByType = sortByType;
        }
        public virtual int Compare( Object object0, Object object1 )
        {
            ResourceInfo resource0 = object0 as ResourceInfo;
            ResourceInfo resource1 = object1 as ResourceInfo;

            int compareResult;
            if( m_sortByType )
            {
                // Enum values are subtracted as ints, so a result of 3 minus 1 gives 2 and puts
                // resource1 first; only the sign matters to Array.Sort.
                compareResult = (int)resource0.ResourceType - (int)resource1.ResourceType;

                if (0 == compareResult)
                    compareResult = string.Compare(resource0.Name, resource1.Name);
            }
            else
            {
                // Used by GetResources; same-named resources fall through to the type difference
                // as a tie-breaker.
                compareResult = string.Compare(resource0.Name, resource1.Name);

                if( 0 == compareResult )
                    compareResult = (int)resource0.ResourceType - (int)resource1.ResourceType;
            }
            return compareResult;
        }
    }
}
