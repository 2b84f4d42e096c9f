/*
 * Holds the process-wide engine settings: the data folder that every log file is written under,
 * and one flag read from app settings.
 */
using System.Configuration;
using System.IO;
using System.Reflection;

namespace Reason.rsEngine
{
    public class Core
    {
        /// <summary>
        /// Folder of the executing assembly, used whenever no data folder is given.
        /// </summary>
        private static readonly string _vExeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public static Core GetInstance { get; } = new Core();

        /// <summary>The folder where the engine keeps its files.</summary>
        public string DataFolder { get; private set; } = _vExeFolder;

        public bool WscClientEnable { get; private set; }

        public void Initialize(string dataFolder)
        {
            // Only an empty string falls back to the assembly folder; any other value, null
            // included, is stored as given.
            DataFolder = dataFolder == "" ? _vExeFolder : dataFolder;

            bool wscClientEnable;
            // TryParse leaves the flag false when the setting is missing or is not "true"/"false".
            bool.TryParse(ConfigurationManager.AppSettings["WscClientEnable"], out wscClientEnable);
            WscClientEnable = wscClientEnable;
        }
    }
}
