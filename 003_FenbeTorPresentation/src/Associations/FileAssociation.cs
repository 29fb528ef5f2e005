using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace FenbeTor.Presentation.Associations
{
    public class FileAssociation
    {
        private const string ApplicationsKeyPath = @"Software\Classes";
        private const string RecommendedApplicationsKeyPath = @"Software\Classes\Applications";
        private const string ExplorerExtensionsKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts";

        private const string ProgrammaticIdParameter = "ProgId";

        private readonly string applicationKeyPath;
        private readonly string recommendedApplicationKeyPath;
        private readonly string applicationFileOpenKeyPath;
        private readonly string recommendedApplicationFileOpenKeyPath;
        private readonly string recommendedApplicationSupportedTypesKeyPath;
        private readonly string applicationDefaultIconKeyPath;
        private readonly string programmaticId;
        private readonly string explorerExtensionOpenWithKeyPath;
        private readonly string explorerExtensionUserChoiceKeyPath;

        [DllImport("shell32.dll")]
        private static extern void SHChangeNotify(int wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);

        private static string[] supportedFileTypes = new string[0];
        private static string[] fileTypesToRegister = new string[0];

        public FileAssociation()
        {
            programmaticId = GetProgrammaticId();

            applicationKeyPath = Path.Combine(ApplicationsKeyPath, programmaticId);
            applicationFileOpenKeyPath = Path.Combine(applicationKeyPath, @"shell\open\command");
            applicationDefaultIconKeyPath = Path.Combine(applicationKeyPath, "DefaultIcon");

            recommendedApplicationKeyPath = Path.Combine(RecommendedApplicationsKeyPath, GetExecutableName());

            recommendedApplicationFileOpenKeyPath = Path.Combine(recommendedApplicationKeyPath, @"shell\open\command");
            recommendedApplicationSupportedTypesKeyPath = Path.Combine(recommendedApplicationKeyPath,
                "SupportedTypes");
        }

        public FileAssociation(string extension)
            : this()
        {
            extension = string.Format(".{0}", extension);

            var extensionKeyPath = Path.Combine(ExplorerExtensionsKeyPath, extension);

            explorerExtensionOpenWithKeyPath = Path.Combine(extensionKeyPath, "OpenWithProgids");
            explorerExtensionUserChoiceKeyPath = HasUserChoiceSubkey()
                                                     ? Path.Combine(extensionKeyPath, "UserChoice")
                                                     : extensionKeyPath;
        }

        public static string[] SupportedFileTypes
        {
            get { return FileAssociation.supportedFileTypes; }
            set { FileAssociation.supportedFileTypes = value; }
        }

        public static string[] FileTypesToRegister
        {
            get { return FileAssociation.fileTypesToRegister; }
            set { FileAssociation.fileTypesToRegister = value; }
        }

        public bool IsDefaultProgram
        {
            get { return IsDefaultProgramInt(Registry.CurrentUser); }
        }

        public bool IsProgramRegistered
        {
            get { return IsProgramRegisteredInt(Registry.CurrentUser); }
        }

        public bool IsProgramInOpenWithDialog
        {
            get { return IsProgramInOpenWithDialogInt(Registry.CurrentUser); }
        }

        public void RegisterProgram()
        {
#if !DEBUG
            try
            {
#endif
            RegisterProgram(Registry.CurrentUser);
#if !DEBUG
            }
            catch (UnauthorizedAccessException ex)
            {
            }
            catch (System.Security.SecurityException ex)
            {
            }
#endif
            NotifyAboutAssociationsChanging();
        }

        public void UnregisterProgram()
        {
#if !DEBUG
            try
            {
#endif
            UnregisterProgram(Registry.CurrentUser);
#if !DEBUG
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
#endif
            NotifyAboutAssociationsChanging();
        }

        public void Register()
        {
            ThrowIfNoExtensionSpecified();

#if !DEBUG
            try
            {
#endif
            var userKey = Registry.CurrentUser;
            AddProgramToOpenWithDialog(userKey);
            SetAsDefaultProgram(userKey);
#if !DEBUG
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
#endif
            NotifyAboutAssociationsChanging();
        }

        public void Unregister()
        {
            ThrowIfNoExtensionSpecified();

#if !DEBUG
            try
            {
#endif
            var userKey = Registry.CurrentUser;
            RemoveDefaultProgram(userKey);
            RemoveProgramFromOpenWithDialog(userKey);
#if !DEBUG
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
#endif
            NotifyAboutAssociationsChanging();
        }

        private static void NotifyAboutAssociationsChanging()
        {
            const int SHCNE_ASSOCCHANGED = 0x08000000;
            SHChangeNotify(SHCNE_ASSOCCHANGED, 0, IntPtr.Zero, IntPtr.Zero);
        }

        private static bool HasUserChoiceSubkey()
        {
            return Environment.OSVersion.Version.Major >= 6;
        }

        private static string GetApplicationPath()
        {
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var codeBase = new Uri(assembly.GetName().CodeBase);
            return codeBase.LocalPath;
        }

        private static string GetProgrammaticId()
        {
            return Path.GetFileNameWithoutExtension(GetApplicationPath());
        }

        private static string GetExecutableName()
        {
            return Path.GetFileName(GetApplicationPath());
        }

        private static string GetFileOpenCommand()
        {
            return string.Format("\"{0}\" \"%L\"", GetApplicationPath());
        }

        private static string GetIconPath()
        {
            return string.Format("\"{0}\",0", GetApplicationPath());
        }

        private void RegisterProgram(RegistryKey userKey)
        {
            RegisterProgramAsFileViewer(userKey);
            RegisterProgramAsRecommended(userKey, SupportedFileTypes);
        }

        private void RegisterProgramAsFileViewer(RegistryKey userKey)
        {
            using (var fileOpenKey = userKey.CreateSubKey(applicationFileOpenKeyPath))
            {
                if (fileOpenKey != null)
                {
                    fileOpenKey.SetValue(string.Empty, GetFileOpenCommand());
                }
            }

            using (var defaultIconKey = userKey.CreateSubKey(applicationDefaultIconKeyPath))
            {
                if (defaultIconKey != null)
                {
                    defaultIconKey.SetValue(string.Empty, GetIconPath());
                }
            }
        }

        private void RegisterProgramAsRecommended(RegistryKey userKey, IEnumerable<string> supportedFileTypes)
        {
            using (var fileOpenKey = userKey.CreateSubKey(recommendedApplicationFileOpenKeyPath))
            {
                if (fileOpenKey != null)
                {
                    fileOpenKey.SetValue(string.Empty, GetFileOpenCommand());
                }
            }

            using (var supportedTypesKey = userKey.CreateSubKey(recommendedApplicationSupportedTypesKeyPath))
            {
                if (supportedTypesKey != null)
                {
                    foreach (var extension in supportedFileTypes)
                    {
                        supportedTypesKey.SetValue(
                            "." + extension,
                            string.Empty);
                    }
                }
            }
        }

        private void UnregisterProgram(RegistryKey userKey)
        {
            try
            {
                userKey.DeleteSubKeyTree(applicationKeyPath);
            }
            catch (ArgumentException)
            {
            }

            try
            {
                userKey.DeleteSubKeyTree(recommendedApplicationKeyPath);
            }
            catch (ArgumentException)
            {
            }
        }

        private bool IsProgramRegisteredInt(RegistryKey userKey)
        {
            using (var fileOpenKey = userKey.OpenSubKey(applicationFileOpenKeyPath))
            {
                return fileOpenKey != null;
            }
        }

        private bool IsProgramInOpenWithDialogInt(RegistryKey userKey)
        {
            if (!IsProgramRegisteredInt(userKey))
            {
                return false;
            }

            using (var openWithKey = userKey.OpenSubKey(explorerExtensionOpenWithKeyPath))
            {
                if (openWithKey == null)
                {
                    return false;
                }

                return (string)openWithKey.GetValue(programmaticId) == string.Empty;
            }
        }

        private void AddProgramToOpenWithDialog(RegistryKey userKey)
        {
            RegisterProgram(userKey);
            using (var openWithKey = userKey.CreateSubKey(explorerExtensionOpenWithKeyPath))
            {
                if (openWithKey != null)
                {
                    openWithKey.SetValue(programmaticId, string.Empty);
                }
            }
        }

        private void RemoveProgramFromOpenWithDialog(RegistryKey userKey)
        {
            using (var openWithKey = userKey.CreateSubKey(explorerExtensionOpenWithKeyPath))
            {
                if (openWithKey != null)
                {
                    openWithKey.DeleteValue(programmaticId, false);
                }
            }
        }

        private bool IsDefaultProgramInt(RegistryKey userKey)
        {
            if (!IsProgramInOpenWithDialogInt(userKey))
            {
                return false;
            }

            using (var userChoiceKey = userKey.OpenSubKey(explorerExtensionUserChoiceKeyPath))
            {
                if (userChoiceKey == null)
                {
                    return false;
                }

                return (string)userChoiceKey.GetValue(ProgrammaticIdParameter) == programmaticId;
            }
        }

        private void SetAsDefaultProgram(RegistryKey userKey)
        {
            RemoveDefaultProgram(userKey);

            using (var userChoiceKey = userKey.CreateSubKey(explorerExtensionUserChoiceKeyPath))
            {
                if (userChoiceKey != null)
                {
                    userChoiceKey.SetValue(ProgrammaticIdParameter, programmaticId);
                }
            }
        }

        private void RemoveDefaultProgram(RegistryKey userKey)
        {
            if (HasUserChoiceSubkey())
            {
                userKey.DeleteSubKey(explorerExtensionUserChoiceKeyPath, false);
            }
            else
            {
                using (var userChoiceKey = userKey.CreateSubKey(explorerExtensionUserChoiceKeyPath))
                {
                    if (userChoiceKey != null)
                    {
                        userChoiceKey.DeleteValue(ProgrammaticIdParameter, false);
                    }
                }
            }
        }

        private void ThrowIfNoExtensionSpecified()
        {
            if (string.IsNullOrEmpty(explorerExtensionOpenWithKeyPath))
            {
                throw new InvalidOperationException(
                    "Interaction with extension requires extension specifying in constructor parameter.");
            }
        }
    }
}
