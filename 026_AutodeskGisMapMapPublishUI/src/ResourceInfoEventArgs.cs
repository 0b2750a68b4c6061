/*
 * Pairs a ResourceInfo with a separately supplied full name, and exposes both through getters
 * only, so neither can be reassigned after construction.
 */
using Autodesk.MapGuide.Studio.Site;

namespace Autodesk.Gis.Map.MapPublish.UI
{
    public class ResourceInfoEventArgs
    {
        private ResourceInfo resourceInfo;
        private string originalFullName;

        /// <summary>
        /// Both arguments are stored as given with no null checks, so either property can return
        /// null.
        /// </summary>
        public ResourceInfoEventArgs(ResourceInfo resourceInfo, string originalFullName)
        {
            this.resourceInfo = resourceInfo;
            this.originalFullName = originalFullName;
        }

        public ResourceInfo ResourceInfo
        {
            get
            {
                return this.resourceInfo;
            }
        }

        public string OriginalFullName
        {
            get
            {
                return this.originalFullName;
            }
        }
    }
}
