using System;

using Extensibility;


namespace AutomaticPartsID
{
    public static class StartupPath
    {
        private const string clsidKeyName = "CLSID\\{5989CB2E-2FAC-4E8B-A7F4-7DCA47FC6AE5}\\InprocServer32";

        /// <summary>
        /// COM registration writes the add-in's CodeBase under its CLSID. Where nothing registered
        /// it (Mono has no regasm), the running add-in's file is recorded there, so ModuleFilePath
        /// names it; an existing CodeBase is left as it is.
        /// </summary>
        public static void InitStartupPath(object addInInst)
        {
            try
            {
                Microsoft.Win32.RegistryKey clsidKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(clsidKeyName);
                // CodeBase names the loaded file where it lies, also when the host runs a shadow
                // copy of it. ModuleFilePath strips "file:///" whole, so the file's own path
                // follows it, on Linux too.
                if (clsidKey.GetValue("CodeBase") == null)
                    clsidKey.SetValue("CodeBase", "file:///" + new System.Uri(typeof(StartupPath).Assembly.CodeBase).LocalPath);
                clsidKey.Close();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Folder of the executable that started the process, used as the fallback when the
        /// registration gives no folder.
        /// </summary>
        public static string ApplicationPath
        {
            get { return System.Windows.Forms.Application.StartupPath; }
        }

        public static string EntryAssemblyPath
        {
            get
            {
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
                return path;
            }
        }

        public static string ModuleFilePath
        {
            get
            {
                // Any failure, such as a missing key or value or a CodeBase shorter than the
                // prefix, is caught, so callers get an empty string instead of an exception.
                try
                {
                    Microsoft.Win32.RegistryKey classesKey = Microsoft.Win32.Registry.ClassesRoot;
                    Microsoft.Win32.RegistryKey clsidKey = classesKey.OpenSubKey(clsidKeyName);
                    string codebase = (string)clsidKey.GetValue("CodeBase");
                    clsidKey.Close();
                    classesKey.Close();
                    string file_prefix = "file:///";
                    if (file_prefix == codebase.Substring(0, file_prefix.Length))
                        codebase = codebase.Remove(0, file_prefix.Length);
                    return codebase;
                }
                catch (System.Exception)
                {
                    return "";
                }
            }
        }

        public static string ModulePath
        {
            get
            {
                string moduleFilePath = ModuleFilePath;
                string path = string.IsNullOrEmpty(moduleFilePath) ? null : System.IO.Path.GetDirectoryName(moduleFilePath);

                // Directory.Exists returns false for null, so an empty module path also falls back
                // to the host program's folder.
                if (!System.IO.Directory.Exists(path))
                    return ApplicationPath;
                else
                    return path;
            }
        }

        public static string CombineWithModulePath(string filename)
        {
            return System.IO.Path.Combine(ModulePath, filename);
        }

        public static string CombineWithUserAppDataPath(string filename)
        {
            return System.IO.Path.Combine(System.Windows.Forms.Application.UserAppDataPath, filename);
        }
    }
}
