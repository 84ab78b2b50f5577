using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;
using Microsoft.Win32;
using MILATOR.Wordwall.Services;

namespace MILATOR.Wordwall.Application
{
    /// <summary>
    /// Settings come first from a registry.xml file, then from the registry. Every lookup appends
    /// to an in-memory log, which is never cleared.
    /// </summary>
    public static class SettingsManager
    {
        private const string RegistryLocation = @"Software\Wordwall";
        private const string AltRegistryLocation = @"Software\Wow6432Node\Wordwall";
        private const string registryFileName = @"\registry.xml";

        /// <summary>
        /// The full text of every lookup since start-up, including the values read; password values
        /// are hidden.
        /// </summary>
        public static string Log
        {
            get
            {
                return log.ToString();
            }
        }
        static StringBuilder log = new StringBuilder();
        static Dictionary<string, string> registryXmlDictionary = null;

        /// <summary>
        /// Copies a whole file into the log. A read failure is logged, not thrown, so diagnostics
        /// never stop the settings lookup.
        /// </summary>
        private static void AddFileToLog(string filename)
        {
            try
            {
                using (StreamReader reader = new StreamReader(filename))
                {
                    AddToLog("reading file contents >>> " + filename);
                    AddToLog("-----------------------\r\n" + reader.ReadToEnd() + "\r\n-----------------------");
                }
            }
            catch (Exception ex)
            {
                AddToLog("file open failed: " + filename);
                AddToLog(ex.ToString());
            }
        }

        private static void AddToLog(string text)
        {
            log.AppendLine(Regex.Replace(text, @"(password\s*=\s*)(""[^""]*""|'[^']*'|.*)", "$1[HIDDEN]", RegexOptions.IgnoreCase));
        }

        /// <summary>
        /// Returns the named value from registry.xml, or null when there is no file, no such name,
        /// or a parse error. Names match case-insensitively, because both stored and requested
        /// names are lowered.
        /// </summary>
        private static string ReadFromRegistryXml(string name)
        {
            try
            {
                // The first call reads the whole XML file into the dictionary. Later calls only
                // consult the dictionary. The dictionary is assigned before the file is found, so
                // once a search has failed, the file is not searched for again.
                if (registryXmlDictionary == null)
                {
                    registryXmlDictionary = new Dictionary<string, string>();

                    string appPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                    string curPath = Directory.GetCurrentDirectory();
                    string staPath = System.Windows.Forms.Application.StartupPath;
                    AddToLog("first looking for settings in the " + registryFileName + " file");

                    // The file is looked for next to the executable, then in the current
                    // directory, then at the startup path. The first match wins.
                    XmlTextReader xmlReader;
                    if (File.Exists(appPath + registryFileName))
                    {
                        AddFileToLog(appPath + registryFileName);
                        xmlReader = new XmlTextReader(appPath + registryFileName);
                        AddToLog(registryFileName + "found at executable path (" + appPath + ")");
                    }
                    else
                    {
                        AddToLog(registryFileName + " not found at executable path (" + appPath + ")");
                        if (File.Exists(curPath + registryFileName))
                        {
                            AddFileToLog(curPath + registryFileName);
                            xmlReader = new XmlTextReader(curPath + registryFileName);
                            AddToLog(registryFileName + "found at current dir (" + curPath + ")");
                        }
                        else
                        {
                            AddToLog(registryFileName + " not found in current dir (" + curPath + ")");
                            if (File.Exists(staPath + registryFileName))
                            {
                                AddFileToLog(staPath + registryFileName);
                                xmlReader = new XmlTextReader(staPath + registryFileName);
                                AddToLog(registryFileName + "found at startup path (" + staPath + ")");
                            }
                            else
                            {
                                AddToLog(registryFileName + " not found at startup path (" + staPath + ")");
                                AddToLog("now looking for settings in the registry instead");
                                return null;
                            }
                        }
                    }

                    // No resolver, so the file cannot pull in external entities or DTDs.
                    xmlReader.XmlResolver = null;
                    while (xmlReader.Read())
                    {
                        switch (xmlReader.NodeType)
                        {
                            case XmlNodeType.Element:
                                // Every attribute of every element becomes an entry. A later
                                // duplicate name overwrites an earlier one.
                                while (xmlReader.MoveToNextAttribute())
                                {
                                    string nameLower = xmlReader.Name.ToLower();
                                    registryXmlDictionary[nameLower] = xmlReader.Value;
                                    AddToLog("read: " + nameLower + "=" + xmlReader.Value);
                                }
                                break;
                        }
                    }
                    xmlReader.Close();
                }

                string findNameLower = name.ToLower();
                string findNameValue;
                if (registryXmlDictionary.TryGetValue(findNameLower, out findNameValue))
                {
                    AddToLog("retreived: " + findNameLower + "=" + findNameValue);
                    return findNameValue;
                }
                AddToLog("could not retreive: " + findNameLower);
                return null;
            }
            catch (Exception ex)
            {
                AddToLog(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Missing key, missing value, or a value that is only whitespace all count as not found,
        /// so the caller falls back. For example, a stored "  " gives the default, not blanks.
        /// </summary>
        private static bool Read(RegistryKey key, string name, ScopeEnum scope, out string value)
        {
            if (key == null)
            {
                value = null;
                return false;
            }
            object result = key.GetValue(name);
            if (result == null)
            {
                value = null;
                return false;
            }
            value = result.ToString();
            return !string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Lookup order is XML file, then HKCU (unless the scope is ThisMachine), then HKLM (unless
        /// the scope is ThisUser), then the default. Any exception yields the default.
        /// </summary>
        private static string Read(string name, ScopeEnum scope, string defaultValue)
        {
            string value;
            RegistryKey s = null;

            string regResult = ReadFromRegistryXml(name);
            if (regResult != null)
            {
                return regResult;
            }

            try
            {
                AddToLog(string.Format("reading registry: name = {0}; scope = {1}; default = {2}", name, scope, defaultValue));

                // Under each hive, the Wow6432Node path is only tried when the plain path cannot
                // be opened.
                if (scope != ScopeEnum.ThisMachine)
                {
                    try
                    {
                        AddToLog(@"reading registry key HKCU\" + RegistryLocation);
                        s = Registry.CurrentUser.OpenSubKey(RegistryLocation);
                    }
                    catch (Exception)
                    {
                        s = null;
                    }
                    if (s == null)
                    {
                        AddToLog(@"reading registry key HKCU\" + AltRegistryLocation);
                        try
                        {
                            AddToLog(@"key not found");
                            s = Registry.CurrentUser.OpenSubKey(AltRegistryLocation);
                        }
                        catch (Exception)
                        {
                            AddToLog(@"key not found");
                        }
                    }
                    if (s != null)
                    {
                        if (Read(s, name, scope, out value))
                        {
                            AddToLog("found value: " + name + "=" + value);
                            return value;
                        }
                        else
                        {
                            AddToLog("value not found: " + name);
                        }
                    }
                }

                // ThisUser settings never consult HKLM.
                if (scope == ScopeEnum.ThisUser)
                {
                    if (string.IsNullOrWhiteSpace(defaultValue))
                    {
                        AddToLog("falling back on default value: " + name + "= [BLANK]");
                    }
                    else
                    {
                        AddToLog("falling back on default value: " + name + "=" + defaultValue);
                    }
                    return defaultValue;
                }

                try
                {
                    AddToLog(@"reading registry key HKLM\" + RegistryLocation);
                    s = Registry.LocalMachine.OpenSubKey(RegistryLocation);
                }
                catch (Exception)
                {
                    s = null;
                }
                if (s == null)
                {
                    AddToLog(@"key not found");
                    AddToLog(@"reading registry key HKLM\" + AltRegistryLocation);
                    try
                    {

                        s = Registry.LocalMachine.OpenSubKey(AltRegistryLocation);
                    }
                    catch (Exception)
                    {
                        AddToLog(@"key not found");
                    }
                }

                if (s != null)
                {
                    if (Read(s, name, scope, out value))
                    {
                        AddToLog("found value: " + name + "=" + value);
                        return value;
                    }
                    else
                    {
                        AddToLog("value not found: " + name);
                    }
                }

                if (string.IsNullOrWhiteSpace(defaultValue))
                {
                    AddToLog("falling back on default value: " + name + "= [BLANK]");
                }
                else
                {
                    AddToLog("falling back on default value: " + name + "=" + defaultValue);
                }
                return defaultValue;
            }
            catch (Exception ex)
            {
                AddToLog(ex.ToString());
                if (string.IsNullOrWhiteSpace(defaultValue))
                {
                    AddToLog("falling back on default value: " + name + "= [BLANK]");
                }
                else
                {
                    AddToLog("falling back on default value: " + name + "=" + defaultValue);
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// A value that fails to parse, such as "yes", gives the default rather than an error.
        /// bool.TryParse accepts only "True" or "False", in any case.
        /// </summary>
        private static bool Read(string name, ScopeEnum scope, bool defaultValue)
        {
            bool result;
            if (bool.TryParse(Read(name, scope, defaultValue.ToString()), out result))
            {
                return result;
            }
            return defaultValue;
        }

        /// <summary>
        /// A stored "abc" or an out-of-range number returns the default.
        /// </summary>
        private static int Read(string name, ScopeEnum scope, int defaultValue)
        {
            int result;
            if (int.TryParse(Read(name, scope, defaultValue.ToString()), out result))
            {
                return result;
            }
            return defaultValue;
        }

        private static void Write(RegistryKey key, string name, string value)
        {
            key.SetValue(name, value);
        }

        /// <summary>
        /// AllUsers writes to both HKCU and HKLM. Returns false if either write throws. The HKCU
        /// write may already have happened when an HKLM failure occurs. A null value throws and so
        /// returns false.
        /// </summary>
        private static bool Write(string name, ScopeEnum scope, object value)
        {
            try
            {
                if (scope == ScopeEnum.AllUsers || scope == ScopeEnum.ThisUser)
                {
                    RegistryKey key;
                    try
                    {
                        key = Registry.CurrentUser.OpenSubKey(RegistryLocation, true);
                        if (key == null)
                        {
                            key = Registry.CurrentUser.CreateSubKey(RegistryLocation);
                        }
                    }
                    catch (Exception)
                    {
                        key = null;
                    }
                    // This falls back to the Wow6432Node path only when opening or creating the
                    // main key failed.
                    if (key == null)
                    {
                        key = Registry.CurrentUser.OpenSubKey(AltRegistryLocation, true);
                        if (key == null)
                        {
                            key = Registry.CurrentUser.CreateSubKey(AltRegistryLocation);
                        }
                    }
                    // The value is stored as a string, so reads re-parse it, for example True
                    // becomes "True".
                    Write(key, name, value.ToString());
                }

                if (scope == ScopeEnum.AllUsers || scope == ScopeEnum.ThisMachine)
                {
                    RegistryKey key = null;
                    try
                    {
                        key = Registry.LocalMachine.OpenSubKey(RegistryLocation, true);
                        if (key == null)
                        {
                            key = Registry.LocalMachine.CreateSubKey(RegistryLocation);
                        }
                    }
                    catch (Exception)
                    {
                        key = null;
                    }
                    if (key == null)
                    {
                        key = Registry.LocalMachine.OpenSubKey(AltRegistryLocation, true);
                        if (key == null)
                        {
                            key = Registry.LocalMachine.CreateSubKey(AltRegistryLocation);
                        }
                    }
                    Write(key, name, value.ToString());
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region Setting Registry Keys

        const int Wordpad2KeyboardDefault = 0;
        const string Wordpad2KeyboardSetting = "Wordpad2_Keyboard";
        const ScopeEnum Wordpad2KeyboardScope = ScopeEnum.ThisUser;
        /// <summary>
        /// The Wordpad 2 Keyboard system setting.
        /// </summary>
        public static int Wordpad2Keyboard
        {
            get
            {
                return Read(Wordpad2KeyboardSetting, Wordpad2KeyboardScope, Wordpad2KeyboardDefault);
            }
            set
            {
                Write(Wordpad2KeyboardSetting, Wordpad2KeyboardScope, value);
            }
        }

        const string InterferenceJumpSetting = "Interference_Jump";
        const ScopeEnum InterferenceJumpScope = ScopeEnum.AllUsers;
        public static bool InterferenceJump
        {
            get
            {
                return Read(InterferenceJumpSetting, InterferenceJumpScope, true);
            }
            set
            {
                Write(InterferenceJumpSetting, InterferenceJumpScope, value);
            }
        }

        const string RadioChannelSetting = "Radio_Channel";
        const ScopeEnum RadioChannelScope = ScopeEnum.AllUsers;

        public static int RadioChannel
        {
            get
            {
                return Read(RadioChannelSetting, RadioChannelScope, 0);
            }
            set
            {
                Write(RadioChannelSetting, RadioChannelScope, value);
            }
        }

        const bool IsBlockedDefault = false;
        const string IsBlockedSetting = "Is_Blocked";
        const ScopeEnum IsBlockedScope = ScopeEnum.ThisUser;

        public static bool IsBlocked
        {
            get
            {
                return Read(IsBlockedSetting, IsBlockedScope, IsBlockedDefault);
            }
            set
            {
                Write(IsBlockedSetting, IsBlockedScope, value);
            }
        }

        /// <summary>
        /// 2057 is the LCID named in the existing comment.
        /// </summary>
        const int LocaleIdDefault = 2057; // en-GB
        const string LocaleIdSetting = "Locale_Lcid";
        const ScopeEnum LocaleIdScope = ScopeEnum.AllUsers;

        public static int LocaleId
        {
            get
            {
                return Read(LocaleIdSetting, LocaleIdScope, LocaleIdDefault);
            }
            set
            {
                Write(LocaleIdSetting, LocaleIdScope, value);
            }
        }

        const string SubnetIdDefault = "";
        const string SubnetIdSetting = "Subnet_Id";
        const ScopeEnum SubnetIdScope = ScopeEnum.ThisUser;

        public static string SubnetId
        {
            get
            {
                return Read(SubnetIdSetting, SubnetIdScope, SubnetIdDefault);
            }
            set
            {
                Write(SubnetIdSetting, SubnetIdScope, value);
            }
        }

        const bool UseDefaultPortDefault = true;
        const string UseDefaultPortSetting = "Use_Default_Port";
        const ScopeEnum UseDefaultPortScope = ScopeEnum.ThisUser;

        public static bool UseDefaultPort
        {
            get
            {
                return Read(UseDefaultPortSetting, UseDefaultPortScope, UseDefaultPortDefault);
            }
            set
            {
                Write(UseDefaultPortSetting, UseDefaultPortScope, value);
            }
        }

        const string AppKeySetting = "App_Key";
        const ScopeEnum AppKeyScope = ScopeEnum.ThisMachine;

        public static string AppKey
        {
            get
            {
                return Read(AppKeySetting, AppKeyScope, string.Empty);
            }
            set
            {
                Write(AppKeySetting, AppKeyScope, value);
            }
        }

        const string FeaturesSetting = "Features";
        const ScopeEnum FeaturesScope = ScopeEnum.ThisUser;
        /// <summary>
        /// The stored value is encrypted. Decrypt is applied to whatever Read returns, including
        /// the empty default.
        /// </summary>
        public static string Features
        {
            get
            {
                return SecurityHelper.Decrypt(Read(FeaturesSetting, FeaturesScope, string.Empty), true);
            }
            set
            {
                Write(FeaturesSetting, FeaturesScope, SecurityHelper.Encrypt(value, true));
            }
        }

        const string GamesSetting = "Games";
        const ScopeEnum GamesScope = ScopeEnum.ThisUser;

        public static string Games
        {
            get
            {
                return SecurityHelper.Decrypt(Read(GamesSetting, GamesScope, string.Empty), true);
            }
            set
            {
                Write(GamesSetting, GamesScope, SecurityHelper.Encrypt(value, true));
            }
        }

        const string ThemesSetting = "Themes";
        const ScopeEnum ThemesScope = ScopeEnum.ThisUser;

        public static string Themes
        {
            get
            {
                return SecurityHelper.Decrypt(Read(ThemesSetting, ThemesScope, string.Empty), true);
            }
            set
            {
                Write(ThemesSetting, ThemesScope, SecurityHelper.Encrypt(value, true));
            }
        }

        const string TemplatesSetting = "Templates";
        const ScopeEnum TemplatesScope = ScopeEnum.ThisUser;
        public static string Templates
        {
            get
            {
                return SecurityHelper.Decrypt(Read(TemplatesSetting, TemplatesScope, string.Empty), true);
            }
            set
            {
                Write(TemplatesSetting, TemplatesScope, SecurityHelper.Encrypt(value, true));
            }
        }

        const string LocalesSetting = "Locales";
        const ScopeEnum LocalesScope = ScopeEnum.ThisUser;
        public static string Locales
        {
            get
            {
                return SecurityHelper.Decrypt(Read(LocalesSetting, LocalesScope, string.Empty), true);
            }
            set
            {
                Write(LocalesSetting, LocalesScope, SecurityHelper.Encrypt(value, true));
            }
        }

        /// <summary>
        /// A null default means Read returns null when nothing is stored.
        /// </summary>
        const string ProxyAddressDefault = null;
        const string ProxyAddressSetting = "Proxy_Address";
        const ScopeEnum ProxyAddressScope = ScopeEnum.AllUsers;

        public static string ProxyAddress
        {
            get
            {
                return Read(ProxyAddressSetting, ProxyAddressScope, ProxyAddressDefault);
            }
            set
            {
                Write(ProxyAddressSetting, ProxyAddressScope, value);
            }
        }

        const string ProxyDomainDefault = null;
        const string ProxyDomainSetting = "Proxy_Domain";
        const ScopeEnum ProxyDomainScope = ScopeEnum.AllUsers;

        public static string ProxyDomain
        {
            get
            {
                return Read(ProxyDomainSetting, ProxyDomainScope, ProxyDomainDefault);
            }
            set
            {
                Write(ProxyDomainSetting, ProxyDomainScope, value);
            }
        }

        const string ProxyPasswordDefault = null;
        const string ProxyPasswordSetting = "Proxy_Password";
        const ScopeEnum ProxyPasswordScope = ScopeEnum.AllUsers;

        public static string ProxyPassword
        {
            get
            {
                return Read(ProxyPasswordSetting, ProxyPasswordScope, ProxyPasswordDefault);
            }
            set
            {
                Write(ProxyPasswordSetting, ProxyPasswordScope, value);
            }
        }

        const string ProxyUserDefault = null;
        const string ProxyUserSetting = "Proxy_User";
        const ScopeEnum ProxyUserScope = ScopeEnum.AllUsers;

        public static string ProxyUser
        {
            get
            {
                return Read(ProxyUserSetting, ProxyUserScope, ProxyUserDefault);
            }
            set
            {
                Write(ProxyUserSetting, ProxyUserScope, value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Probes write access by writing a random value under Permission_Test in the chosen scope.
        /// For AllUsers, both hives must accept the write.
        /// </summary>
        public static bool HasPermission(ScopeEnum scope)
        {
            return Write("Permission_Test", scope, Guid.NewGuid().ToString("N"));
        }

        #endregion

        #region Types

        public enum ScopeEnum
        {
            ThisUser,
            AllUsers,
            ThisMachine
        }

        #endregion
    }
}
