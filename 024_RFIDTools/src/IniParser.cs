/*
 * Loads an INI-style text file into an in-memory map from section name to key/value pairs, lets
 * callers read typed values, change or remove entries, and writes the map back out as INI text.
 * Each constructor parses the file once through setFile, which also remembers the path that the
 * parameterless SaveSettings writes to. The getters, setters, deletes and saves all take the same
 * lock object; the public fileInfo property hands out the live dictionary without that lock.
 * Nothing reaches disk until SaveSettings is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace RFIDTools
{
    public class IniParser
    {
        /// <summary>
        /// Taken by every read, write, delete and save of _fileInfo, so a save does not enumerate
        /// the map while another of these methods is changing it.
        /// </summary>
        private object lockSetValue = new object();

        /// <summary>
        /// Maps section name to (key to value); both levels use the default case-sensitive string
        /// comparer, so 'Port' and 'port' are separate entries.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _fileInfo =
            new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Assigned by setFile before it checks that the file exists, so SaveSettings() still
        /// targets this path when the two-argument constructor has created a new empty file.
        /// </summary>
        private string iniFilePath;

        public Dictionary<string, Dictionary<string, string>> fileInfo
        {
            get { return this._fileInfo; }
        }

        /// <summary>
        /// Clears the map and reparses the whole file. Lines are trimmed, lines starting with ';'
        /// are skipped, '[name]' starts a section, and other lines are split at the first '=' only,
        /// so 'a=b=c' stores key 'a' with value 'b=c'. Lines without '=', including blank ones, are
        /// dropped.
        /// </summary>
        private void setFile(string iniPath)
        {
            TextReader iniFile = null;
            string strLine = null;
            string currentSection = null;

            string[] keyPair = null;

            _fileInfo.Clear();
            iniFilePath = iniPath;

            // A missing file raises FileNotFoundException, which the two-argument constructor may
            // catch.
            if (File.Exists(iniPath))
            {
                try
                {
                    iniFile = new StreamReader(iniPath, Encoding.Default);

                    strLine = iniFile.ReadLine();

                    while (strLine != null)
                    {
                        strLine = strLine.Trim();

                        if (strLine.StartsWith(";") == false)
                        {
                            if (strLine.StartsWith("[") && strLine.EndsWith("]"))
                            {
                                currentSection = strLine.Substring(1, strLine.Length - 2);
                            }
                            else
                            {
                                keyPair = strLine.Split(new char[] { '=' }, 2);

                                // Settings that come before any section header are filed under
                                // ROOT, and SaveSettings writes them back under a literal [ROOT]
                                // header.
                                if (currentSection == null) currentSection = "ROOT";

                                // If a key repeats within a section, the last value is kept,
                                // because AddSetting overwrites existing keys.
                                if (keyPair.Length > 1) AddSetting(currentSection, keyPair[0].Trim(), keyPair[1].Trim());
                            }
                        }

                        strLine = iniFile.ReadLine();
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if (iniFile != null)
                        iniFile.Close();
                }
            }
            else
                throw new FileNotFoundException("Unable to locate " + iniPath);

        }

        /// <summary>
        /// When createNoExists is true, any exception from setFile, not only a missing file, is
        /// caught and an empty file is written at iniPath, truncating one that already exists. The
        /// map is then empty. A failure to write that file propagates to the caller.
        /// </summary>
        public IniParser(string iniPath, bool createNoExists)
        {
            try
            {
                setFile(iniPath);
            }
            catch
            {
                if (!createNoExists) throw;
                else
                {
                    try
                    {
                        TextWriter iniFile = new System.IO.StreamWriter(iniPath);

                        iniFile.Write("");
                        iniFile.Close();
                    }
                    catch
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Throws FileNotFoundException if iniPath does not exist.
        /// </summary>
        public IniParser(string iniPath)
        {
            setFile(iniPath);
        }


        /// <summary>
        /// Returns the empty string, never null, for a missing section or key. A missing key yields
        /// the default KeyValuePair, whose Value is null, and that is mapped to the empty string.
        /// </summary>
        public string GetSetting(string sectionName, string settingName)
        {
            lock (this.lockSetValue)
            {
                if (!_fileInfo.Keys.Contains(sectionName)) return "";

                var result = _fileInfo
                        .FirstOrDefault(section => section.Key == sectionName).Value
                        .FirstOrDefault(val => val.Key == settingName).Value;

                if (String.IsNullOrEmpty(result)) result = "";

                return result;
            }
        }


        /// <summary>
        /// Whitespace-only values count as absent and fall back to Default.
        /// </summary>
        public string GetSetting(string sectionName, string settingName, string Default)
        {
            string result = GetSetting(sectionName, settingName);

            if (String.IsNullOrWhiteSpace(result)) return Default;
            else return result;
        }

        /// <summary>
        /// Convert.ToBoolean accepts only 'true' or 'false' text, ignoring case. Text such as '1'
        /// or 'yes' throws, so Default is returned.
        /// </summary>
        public bool GetSetting(string sectionName, string settingName, bool Default)
        {
            string result = GetSetting(sectionName, settingName);

            if (String.IsNullOrWhiteSpace(result)) return Default;
            else
            {
                try
                {
                    return Convert.ToBoolean(result);
                }
                catch
                {
                    return Default;
                }
            }
        }

        /// <summary>
        /// Text such as 'abc', or '3000000000', which is beyond the Int32 range, throws inside
        /// Convert.ToInt32, and Default is returned instead of the exception propagating.
        /// </summary>
        public int GetSetting(string sectionName, string settingName, int Default)
        {
            string result = GetSetting(sectionName, settingName);

            if (String.IsNullOrWhiteSpace(result)) return Default;
            else
            {
                try
                {
                    return Convert.ToInt32(result);
                }
                catch
                {
                    return Default;
                }
            }
        }

        /// <summary>
        /// Follows the same fallback rules as the int overload, using the Int64 range.
        /// </summary>
        public long GetSetting(string sectionName, string settingName, long Default)
        {
            string result = GetSetting(sectionName, settingName);

            if (String.IsNullOrWhiteSpace(result)) return Default;
            else
            {
                try
                {
                    return Convert.ToInt64(result);
                }
                catch
                {
                    return Default;
                }
            }
        }

        /// <summary>
        /// Creates the section on first use, then inserts the key or overwrites its value. The
        /// change stays in memory until SaveSettings.
        /// </summary>
        public void AddSetting(string sectionName, string settingName, string settingValue)
        {
            lock (this.lockSetValue)
            {
                if (_fileInfo.ContainsKey(sectionName) == false)
                    _fileInfo.Add(sectionName, new Dictionary<string, string>());

                if (_fileInfo[sectionName].ContainsKey(settingName) == false)
                    _fileInfo[sectionName].Add(settingName, settingValue);
                else
                    _fileInfo[sectionName][settingName] = settingValue;
            }
        }

        /// <summary>
        /// A missing section or key is a no-op. A section left empty is kept and is still written
        /// as a bare header.
        /// </summary>
        public void DeleteSetting(string sectionName, string settingName)
        {
            lock (this.lockSetValue)
            {
                if (!_fileInfo.ContainsKey(sectionName)) return;

                _fileInfo[sectionName].Remove(settingName);
            }
        }

        /// <summary>
        /// Removes the section together with all of its keys.
        /// </summary>
        public void DeleteSetting(string sectionName)
        {
            lock (this.lockSetValue)
            {
                if (!_fileInfo.ContainsKey(sectionName)) return;

                _fileInfo.Remove(sectionName);
            }
        }

        /// <summary>
        /// Rebuilds the whole file from the map in dictionary order, with a blank line after each
        /// section. Entries with empty keys are skipped, and whitespace-only values are written as
        /// empty. The final Trim drops the trailing newline. If the map has no sections, nothing is
        /// written and newFilePath is left untouched.
        /// </summary>
        public void SaveSettings(string newFilePath)
        {
            lock (this.lockSetValue)
            {
                String newFileStr = "";

                foreach (KeyValuePair<string, Dictionary<string, string>> section in _fileInfo)
                {
                    newFileStr += "[" + section.Key + "]\r\n";

                    foreach (KeyValuePair<string, string> keyPair in section.Value)
                    {
                        if (String.IsNullOrEmpty(keyPair.Key)) continue;

                        newFileStr += keyPair.Key + "=" + (String.IsNullOrWhiteSpace(keyPair.Value) ? "" : keyPair.Value) + "\r\n";
                    }

                    newFileStr += "\r\n";
                }

                if (!String.IsNullOrEmpty(newFileStr))
                {
                    try
                    {
                        File.WriteAllText(newFilePath, newFileStr.Trim(), Encoding.Default);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Writes back to the path given at construction.
        /// </summary>
        public void SaveSettings()
        {
            SaveSettings(iniFilePath);
        }
    }
}
