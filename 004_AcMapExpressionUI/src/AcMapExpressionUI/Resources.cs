/*
 * Provides localised strings from the assembly's "AcMapExpressionUI.AcMapExpressionUI" resources.
 * The resource manager is created on first use, and the current thread culture is captured as the
 * default at that moment. Each lookup method returns the requested name itself if the lookup
 * throws.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace AcMapExpressionUI
{
    internal class Resources
    {
        private static ResourceManager mResourceMan;

        private static CultureInfo mResourceCulture;

        /// <summary>
        /// Lazy creation without locking. The first access also resets mResourceCulture to the
        /// thread's current culture, which replaces any value set earlier through ResCulture.
        /// </summary>
        public static ResourceManager ResManager
        {
            get
            {
                if (object.ReferenceEquals(mResourceMan, null))
                {
                    mResourceMan = new ResourceManager("AcMapExpressionUI.AcMapExpressionUI", Assembly.GetExecutingAssembly());
                    mResourceCulture = Thread.CurrentThread.CurrentCulture;
                }
                return mResourceMan;
            }
        }

        public static CultureInfo ResCulture
        {
            get
            {
                return mResourceCulture;
            }
            set
            {
                mResourceCulture = value;
            }
        }

        public static string GetStringCmds(string name)
        {
            try
            {
                // ResManager is evaluated before the culture argument, so mResourceCulture is
                // already set by the first access. A name with no resource makes GetString return
                // null, and the result is then just "\n".
                return "\n" + ResManager.GetString(name, mResourceCulture);
            }
            catch (Exception)
            {
            }
            return name;
        }

        /// <summary>
        /// Uses resCulture only for this one lookup and leaves the stored default unchanged.
        /// </summary>
        public static string GetString(string name, CultureInfo resCulture)
        {
            try
            {
                return ResManager.GetString(name, resCulture);
            }
            catch (Exception)
            {
            }
            return name;
        }

        public static string GetString(string name)
        {
            try
            {
                return ResManager.GetString(name, mResourceCulture);
            }
            catch (Exception)
            {
            }
            return name;
        }
    }
}
