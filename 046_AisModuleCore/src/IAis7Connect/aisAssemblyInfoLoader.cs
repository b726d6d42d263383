/*
 * Reads assembly metadata without loading the file into the calling AppDomain. The public
 * LoadAssembly creates a child domain and passes the path under AName. The private LoadAssembly
 * runs there and returns an ais7Assembly under AList with version, hash and PrefList-matching
 * references. After the domain is unloaded, the result is merged into the caller's list.
 * Non-managed .dll/.exe files fall back to their Win32 file version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using AisLog;

namespace IAis7Connect
{
    [Serializable]
    public class aisAssemblyInfoLoader
    {
        /// <summary>
        /// True when any type's full name equals an entry in modules.
        /// </summary>
        static bool isModuleInAssembly(Assembly assembly, List<string> modules)
        {
            foreach (Type t in assembly.GetTypes())
                foreach (string m in modules)
                    if(t.ToString() == m)
                        return true;
            return false;
        }


        static string AssemblyRefListParam = "AList";
        static string AssemblyNameParam = "AName";

        #region Reflection support functions

        private static void LoadAssembly()
        {
            try
            {
                AppDomain.CurrentDomain.SetupInformation.LoaderOptimization = System.LoaderOptimization.SingleDomain;
                string assemblyName = AppDomain.CurrentDomain.GetData(AssemblyNameParam).ToString();
                Assembly _assembly = Assembly.LoadFrom(assemblyName);

                ais7Assembly outAssembly = new ais7Assembly(Path.GetDirectoryName(assemblyName), Path.GetFileName(assemblyName), _assembly.GetName().Version);
                // References whose simple name starts with a PrefList entry, ignoring case, become
                // dependencies assumed to sit beside the file as name plus ".dll"; AddItem keeps
                // one per name with the higher version.
                foreach (var rasm in _assembly.GetReferencedAssemblies())
                    foreach (var pref in ais7Assembly.PrefList)
                        if (rasm.Name.Length >= pref.Length && rasm.Name.Substring(0, pref.Length).ToLower() == pref)
                        {
                            outAssembly.DependsOn.AddItem(new ais7Assembly(Path.GetDirectoryName(assemblyName), rasm.Name + ".dll", rasm.Version));
                        }
                // ais7Assembly is [Serializable], so the caller's GetData receives a copy of this
                // object.
                AppDomain.CurrentDomain.SetData(AssemblyRefListParam, outAssembly);
            }
            catch (ReflectionTypeLoadException ex)
            {
                foreach (Exception ex2 in ex.LoaderExceptions)
                    aisLogger.Write(String.Format("Ошибка загрузки сборки {0}", ex2.Message.ToString()), aisLogItemType.Error, aisLogVerbosity.logNormal);
            }
        }

        public static void LoadAssembly(string assemblyName, ais7AssemblyList asList)
        {

            object loadInfo = null;
            AppDomain domain = AppDomain.CreateDomain("ScanDirFor_" + Path.GetFileNameWithoutExtension(assemblyName));
            try
            {
                domain.SetData(AssemblyNameParam, assemblyName);
                domain.DoCallBack(LoadAssembly);
                loadInfo = domain.GetData(AssemblyRefListParam);
               
            }
            catch (ReflectionTypeLoadException ex)
            {
                foreach (Exception ex2 in ex.LoaderExceptions)
                    aisLogger.Write(String.Format("Ошибка загрузки сборки {1}: {0}", ex2.Message.ToString(), Path.GetFileName(assemblyName)), aisLogItemType.Error, aisLogVerbosity.logNormal);
            }
            catch (BadImageFormatException ex)
            {
                if (new[] { ".dll", ".exe" }.Contains(Path.GetExtension(assemblyName).ToLower()))
                {
                    var fvi = FileVersionInfo.GetVersionInfo(assemblyName);
                    Version ver;
                    if (fvi.FileVersion == null || !Version.TryParse(fvi.FileVersion.Replace(',', '.'), out ver))
                        ver = new Version(fvi.FileMajorPart, fvi.FileMinorPart, fvi.FileBuildPart, fvi.FilePrivatePart);
                    loadInfo = new ais7Assembly(Path.GetDirectoryName(assemblyName), Path.GetFileName(assemblyName), ver);
                    
                }
                aisLogger.Write(ex);
            }
            catch (Exception ex)
            {
                aisLogger.Write(ex);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
            // Nothing is added when loading failed without a fallback; Add merges entries with the
            // same name.
            if (loadInfo != null)
                asList.Add(loadInfo as ais7Assembly);

        }
        #endregion
    }
}
