// Stand-in for the platform half of Xamarin.Essentials' VersionTracking: the served package's
// netstandard build throws off a phone. A phone reads the installed package's version name and
// code; here they are read from the running program's version.
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        static System.Version Installed => Assembly.GetEntryAssembly().GetName().Version;

        /// <summary>The version name: the first three parts, e.g. "1.0.0".</summary>
        public static string CurrentVersion => Installed.ToString(3);

        /// <summary>The build: the fourth part, e.g. "1".</summary>
        public static string CurrentBuild => Installed.Revision.ToString();
    }
}
