/*
 * Installs the Nature PowerShell module for the current user through a fixed chain of steps. It
 * locates or creates the CurrentUserAllHosts profile, ensures the module directory and its Nature
 * subfolder exist, and extracts embedded resources into that subfolder. Optionally it then puts an
 * Import-Module line at the top of the profile. The steps share state through fields:
 * CreateProfile fills m_profileFileInfo for UpdateProfile, and CreateModulesDir then
 * CreateNatureDir advance m_directoryInfo to the folder CopyResources writes to. Invoke wraps each
 * step, turning an exception into an Error callback and a false result that stops the chain.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;

namespace Nature.PSSetup
{
    public class NatureModuleInstaller {
        private string m_psmodulepath;
        private FileInfo m_profileFileInfo;
        /// <summary>
        /// Points at the module directory after CreateModulesDir and at its Nature subfolder after
        /// CreateNatureDir, so its meaning depends on which steps have run.
        /// </summary>
        private DirectoryInfo m_directoryInfo; 

        /// <summary>
        /// Null until CopyResources completes; it then describes launching PowerShell_ISE.exe on
        /// the example script.
        /// </summary>
        public ProcessStartInfo ExamplesStartInfo { get; private set; }

        /// <summary>
        /// Public delegate fields, so callers attach handlers with +=; when none is attached, the
        /// null checks in Invoke and ReportProgress skip the call.
        /// </summary>
        public Action<Exception> Error; 
        public Action<string> Progress;

        private void ReportProgress(string message)
        {
            if (Progress != null)
            {
                Progress(message);
            }
        }

        ProcessStartInfo m_startInfo = new ProcessStartInfo();

        public NatureModuleInstaller(string path)
        {
            m_psmodulepath = path;
            m_startInfo.CreateNoWindow = true;
            m_startInfo.FileName = "powershell";
            m_startInfo.RedirectStandardOutput = true;
            m_startInfo.RedirectStandardInput = true;
            m_startInfo.UseShellExecute = false;
        }

        /// <summary>
        /// Must be set before Install, because CreateProfile already reads it when it writes a new
        /// profile.
        /// </summary>
        public bool DoUpdateProfile { get; set; }
        
        private bool Invoke(Func<bool> step)
        {
            try
            {
                return step();
            }
            catch (Exception e)
            {
                if (Error != null)
                {
                    Error(e);
                }
                return false;
            }
        }

        public bool Install()
        {
            // && short-circuits, so the first step that returns false or throws ends the install;
            // with DoUpdateProfile false the last term is true and UpdateProfile never runs.
            return Invoke(CreateProfile)
                && Invoke(CreateModulesDir)                
                && Invoke(CreateNatureDir)
                && Invoke(CopyResources)
                && (!DoUpdateProfile || Invoke(UpdateProfile));
        }

        private bool UpdateProfile()
        {
            var content = File.ReadAllText(m_profileFileInfo.FullName);
            // Removes every existing Import-Module Nature, ignoring case and spacing, before one
            // is prepended, so repeated installs keep a single import: "Import-Module Nature" CRLF
            // "foo" becomes "Import-Module Nature" CRLF CRLF "foo".
            content = Regex.Replace(content, @"(?mix)\bImport\s*-\s*Module\s*Nature\b", string.Empty);
            content = string.Format("{0}\r\n{1}", "Import-Module Nature", content);
            File.WriteAllText(m_profileFileInfo.FullName, content);
            return true;
        }

        private bool CopyResources()
        {
            var files = new string[] { "Nature.dll", "Nature.psd1", "Nature.psm1", "Example.ps1" };
            var assembly = Assembly.GetExecutingAssembly();
            foreach (var file in files)
            {                
                ReportProgress(string.Format("Copying {0}", file));
                var resourceName = string.Format("{0}.{1}", assembly.GetName().Name, file);
                using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                {
                    var resource = new byte[stream.Length];
                    stream.Read(resource, 0, resource.Length);
                    using (FileStream writer = File.Create(Path.Combine(m_directoryInfo.FullName, file)))
                    {                        
                        writer.Write(resource, 0, resource.Length);
                        writer.Flush();
                    }
                }
            }
            // Builds the ISE arguments from each listed file whose name starts with Example,
            // joining more than one with ", ".
            var examples = files.Where(i => i.StartsWith("Example")).ToArray();
            var arguments = new StringBuilder("-File \"");
            foreach (var example in examples)
            {
                if (example != examples.First())
                {
                    arguments.Append(", ");                    
                }
                arguments.AppendFormat(Path.Combine(m_directoryInfo.FullName, example));
            }
            ExamplesStartInfo = new ProcessStartInfo() { FileName = "PowerShell_ISE.exe", Arguments = arguments.ToString() };
            return true;
        }

        private bool CreateNatureDir()
        {
            // Builds on the directory CreateModulesDir stored, so that step must run first.
            m_directoryInfo = new DirectoryInfo(Path.Combine(m_directoryInfo.FullName, "Nature"));
            if (!m_directoryInfo.Exists)
            {
                ReportProgress(string.Format("Creating directory {0}", m_directoryInfo.FullName));
                m_directoryInfo.Create();
            }
            return true;
        }

        private bool CreateModulesDir()
        {
            m_directoryInfo = new DirectoryInfo(m_psmodulepath);
            if (!m_directoryInfo.Exists)
            {
                ReportProgress(string.Format("Creating directory {0}", m_directoryInfo.FullName));
                m_directoryInfo.Create();
            }            
            return true;
        }

        private bool CreateProfile()
        {
            // -NoProfile keeps the user's profile from running, so the output is just the profile
            // path, trimmed below.
            m_startInfo.Arguments = "-NoProfile $profile.CurrentUserAllHosts";
            using (Process process = Process.Start(m_startInfo))
            {
                var result = process.StandardOutput.ReadToEnd();
                m_profileFileInfo = new FileInfo(result.Trim());
                if (!m_profileFileInfo.Exists)
                {                    
                    ReportProgress(string.Format("Creating user profile {0}", m_profileFileInfo.FullName));
                    if (m_profileFileInfo.Directory != null)
                    {
                        m_profileFileInfo.Directory.Create();
                    }
                    // With DoUpdateProfile set, a new profile already holds the import;
                    // UpdateProfile then removes it and adds it again.
                    File.WriteAllText(m_profileFileInfo.FullName, DoUpdateProfile ? "Import-Module Nature" : string.Empty);
                }
                process.Close();
                return true;
            }
        }

        /// <summary>
        /// Starts a powershell process on every read and returns the first ";"-separated entry of
        /// PSModulePath; for example, "C:\A;C:\B" gives "C:\A".
        /// </summary>
        public static string PSModuleDir
        {
            get
            {
                string result = null;
                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    FileName = "powershell",
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    RedirectStandardInput = true,
                    UseShellExecute = false,
                    Arguments = "-NoProfile $env:PSModulePath"
                };
                using (Process process = Process.Start(startInfo))
                {
                    result = process.StandardOutput.ReadToEnd();
                    result = Regex.Split(result, ";").FirstOrDefault();
                    process.Close();
                }
                return result;
            }
        }       
    }
}
