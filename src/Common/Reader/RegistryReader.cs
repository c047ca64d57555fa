/*
 * Reads from the Windows registry: subkey listings, string values and integer values, each
 * selected by a hive name string and a key path. Every public method collapses doubled backslashes
 * in the path, opens the key read-only through GetRegKeyObject, and closes it in a finally block.
 * A missing key or value surfaces as a NullReferenceException that is caught and turned into a
 * null result. Any other failure is rethrown as a plain Exception carrying the original message,
 * with the original as inner exception.
 */
using System;
using System.Collections.Generic;

using Microsoft.Win32;


namespace Jp.Velrivan.Checker.Common.Reader
{
    public static class RegistryReader
    {
        /// <summary>
        /// Appends one entry per subkey of hive\key to the caller's keys list and always returns
        /// null, so the list is the real output. Each entry is key followed directly by the subkey
        /// name, with no separator inserted. If hive or key is empty the list is left untouched.
        /// </summary>
        public static string GetRegKeys(string hive, string key, List<string> keys)
        {
            string value = null;

            if (string.IsNullOrEmpty(hive) == false && string.IsNullOrEmpty(key) == false)
            {
                // Turns each pair of backslash characters into one, so a path written with doubled
                // separators, SOFTWARE\\Vendor, opens SOFTWARE\Vendor.
                key = key.Replace(@"\\", @"\");
                RegistryKey rk = GetRegKeyObject(hive, key);
                try
                {
                    // When the key does not exist rk is null, so this call throws the
                    // NullReferenceException handled below and keys stays unchanged.
                    foreach (string subKeyName in rk.GetSubKeyNames())
                    {
                        keys.Add(key + subKeyName);
                    }
                }catch(NullReferenceException)
                {
                    value = null;
                }   
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    if (rk != null)
                    {
                        rk.Close();
                    }
                }
            }

            return value;
        }
        public static string GetReg(string hive, string key, string name)
        {
            string value = null;

            if (string.IsNullOrEmpty(hive) == false && string.IsNullOrEmpty(key) == false && string.IsNullOrEmpty(name) == false)
            {
                key = key.Replace(@"\\", @"\");
                RegistryKey rk = GetRegKeyObject(hive, key);
                try
                {
                    // Null results both when the key is missing (rk is null) and when the value
                    // name is absent (GetValue returns null); any value type is reduced to its
                    // ToString text.
                    value = rk.GetValue(name).ToString();
                }
                catch (NullReferenceException)
                {
                    value = null;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    if (rk != null)
                    {
                        rk.Close();
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Returns the value parsed as a 32-bit integer and formatted back as a decimal string.
        /// Empty arguments give "0", a missing key or value gives null, and text that int.Parse
        /// rejects is rethrown wrapped.
        /// </summary>
        public static string GetRegDWORD(string hive, string key, string name)
        {
            int value = 0;

            if (string.IsNullOrEmpty(hive) == false && string.IsNullOrEmpty(key) == false && string.IsNullOrEmpty(name) == false)
            {
                key = key.Replace(@"\\", @"\");
                RegistryKey rk = GetRegKeyObject(hive, key);
                try
                {
                    value = int.Parse(rk.GetValue(name).ToString());
                }
                catch (NullReferenceException)
                {
                    // Returning here still runs the finally block, so a key that was opened is
                    // closed.
                    return null;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    if (rk != null)
                    {
                        rk.Close();
                    }
                }
            }

            return value.ToString();
        }

        /// <summary>
        /// 指定したハイブ配下のキーを取得する
        /// </summary>
        /// <param name="hive">ハイブ</param>
        /// <param name="key">キー</param>
        /// <returns>ハイブ配下のキー</returns>
        private static RegistryKey GetRegKeyObject(string hive, string key)
        {
            // Hive names are matched exactly and case-sensitively against root names such as
            // HKEY_LOCAL_MACHINE; OpenSubKey opens read-only and yields null for a missing path.
            if (Registry.ClassesRoot.Name.Equals(hive))
            {
                return Registry.ClassesRoot.OpenSubKey(key);
            }
            else if (Registry.CurrentUser.Name.Equals(hive))
            {
                return Registry.CurrentUser.OpenSubKey(key);
            }
            else if (Registry.LocalMachine.Name.Equals(hive))
            {
                return Registry.LocalMachine.OpenSubKey(key);
            }
            else if (Registry.Users.Name.Equals(hive))
            {
                return Registry.Users.OpenSubKey(key);
            }
            else if (Registry.CurrentConfig.Name.Equals(hive))
            {
                return Registry.CurrentConfig.OpenSubKey(key);
            }
            else
            {
                // Any unrecognised hive name, including a short form like HKLM, falls back to
                // HKEY_LOCAL_MACHINE.
                return Registry.LocalMachine.OpenSubKey(key);
            }
        }
    }
}
