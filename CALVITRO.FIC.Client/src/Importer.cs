/*
 * Scans folders for .dll files, loads each one as a .NET assembly, and collects the classes that
 * derive directly from Implementation or from Compression, wrapping each class in an info object.
 * The path methods list a folder's files and pass each file to the matching file method, then
 * optionally recurse into subfolders, appending all results to one list. Progress and failure
 * messages go into the shared StringList. When a file or a type fails to load, the failure is
 * recorded and skipped instead of being thrown.
 */
using CALVITRO.FIC.Lib.Basic.Classes;
using CALVITRO.FIC.Lib.Basic;
using System;
using CALVITRO.FIC.Lib.Basic.Compression;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace CALVITRO.FIC.Client
{
    static class Importer
    {
        #region IMPLEMENTATION

        /// <summary>
        /// Results come in depth-first order: first this folder's files, then the results of each
        /// subfolder in the order that Directory.GetDirectories returns them.
        /// </summary>
        public static ImplementationInfoList LoadImplementationsFromPath(string path, bool searchRecursive, ref StringList info, bool verboseReport)
        {
            ImplementationInfoList implementationInfoList = new ImplementationInfoList();

            string[] dllFileNames = Directory.GetFiles(path, "*.dll");

            if (verboseReport)
            {
                info.Add($"{path} - {dllFileNames.Length} files found.");
            }

            foreach (string fileName in dllFileNames)
            {
                // Files whose path ends with f_transform.dll are skipped here; the compression
                // scan does not skip them.
                if(fileName.EndsWith("f_transform.dll"))
                    continue;
                implementationInfoList.AddRange(LoadImplementationsFromFile(fileName, ref info, verboseReport));
            }

            // Each recursive call reports its own file count when verbose, so the log gets one
            // count line per folder visited.
            if (searchRecursive)
            {
                string[] directories = Directory.GetDirectories(path);
                foreach (string directory in directories)
                {
                    implementationInfoList.AddRange(LoadImplementationsFromPath(directory, searchRecursive, ref info, verboseReport));
                }
            }

            return implementationInfoList;
        }

        public static ImplementationInfoList LoadImplementationsFromFile(string fileName, ref StringList info, bool verboseReport)
        {
            ImplementationInfoList implementationInfoList = new ImplementationInfoList();

            Assembly assembly = null;
            try
            {
                // A file that is not a .NET assembly makes LoadFile throw. The catch turns that
                // into a log line and an empty result, so the caller moves on to the next file.
                assembly = Assembly.LoadFile(fileName);
                if (verboseReport)
                {
                    // This success line is written before the null check below.
                    info.Add(fileName + " assembly succesfully loaded");
                }

                if (assembly == null)
                    throw new Exception("Assembly not loaded. Probably not .NET dll file.");
            }
            catch (Exception ex)
            {
                if (verboseReport)
                {
                    info.Add(fileName + " failed to load (" + ex.Message + "). Is .NET assembly?");
                }
                return implementationInfoList;
            }

            // GetTypes sits outside the try, so an exception it throws leaves this method and any
            // path scan that called it.
            Type[] availableTypes = assembly.GetTypes();
            ImplementationInfo implementationInfo;
            foreach (Type type in availableTypes)
            {
                // Only direct subclasses match, compared by the GUID of the base type. A class
                // that derives through an intermediate type is not picked up.
                if (type.BaseType != null && type.BaseType.GUID == typeof(Implementation).GUID)
                {
                    try
                    {
                        // Building the info object instantiates the type. A missing parameterless
                        // constructor or a throwing constructor therefore ends in the catch, and
                        // only that type is dropped.
                        implementationInfo = new ImplementationInfo(type, fileName);
                        implementationInfoList.Add(implementationInfo);
                        // The success line is added whether or not verboseReport is set; only
                        // failures depend on it.
                        info.Add("\t " + implementationInfo.ImplementationName + " recognized and loaded");
                    }
                    catch (Exception ex)
                    {
                        if (verboseReport)
                            info.Add("\t " + type.Name + " recognized but failed to load (" + ex.Message + ")");

                    }
                }
            }

           
            return implementationInfoList;
        }

        #endregion

        #region COMPRESSION

        public static CompressionInfoList LoadCompressionsFromPath(string path, bool searchRecursive, ref StringList info, bool verboseReport)
        {
            CompressionInfoList compressionInfoList = new CompressionInfoList();

            string[] dllFileNames = Directory.GetFiles(path, "*.dll");

            if (verboseReport)
            {
                info.Add($"{path} - {dllFileNames.Length} files found.");
            }

            foreach (string fileName in dllFileNames)
            {
                // Unlike the implementation scan, every .dll here is tried, including
                // f_transform.dll.
                compressionInfoList.AddRange(LoadCompressionsFromFile(fileName, ref info, verboseReport));
            }

            if (searchRecursive)
            {
                string[] directories = Directory.GetDirectories(path);
                foreach (string directory in directories)
                {
                    compressionInfoList.AddRange(LoadCompressionsFromPath(directory, searchRecursive, ref info, verboseReport));
                }
            }

            return compressionInfoList;
        }

        public static CompressionInfoList LoadCompressionsFromFile(string fileName, ref StringList info, bool verboseReport)
        {
            CompressionInfoList compressionInfoList = new CompressionInfoList();

            Assembly assembly = null;
            try
            {
                assembly = Assembly.LoadFile(fileName);
                if (verboseReport)
                {
                    info.Add(fileName + " assembly succesfully loaded");
                }

                if (assembly == null)
                    throw new Exception("Assembly not loaded. Probably not .NET dll file.");
            }
            catch (Exception ex)
            {
                if (verboseReport)
                {
                    info.Add(fileName + " failed to load (" + ex.Message + "). Is .NET assembly?");
                }
                return compressionInfoList;
            }

            Type[] availableTypes = assembly.GetTypes();
            CompressionInfo compressionInfo;

            foreach (Type type in availableTypes)
            {
                // Same direct-base GUID test as for implementations, against Compression.
                if (type.BaseType != null && type.BaseType.GUID == typeof(Compression).GUID)
                {
                    try
                    {
                        compressionInfo = new CompressionInfo(type, fileName);
                        compressionInfoList.Add(compressionInfo);
                        info.Add("\t " + compressionInfo.CompressionName + " recognized and loaded");
                    }
                    catch (Exception ex)
                    {
                        if (verboseReport)
                            info.Add("\t " + type.Name + " recognized but failed to load (" + ex.Message + ")");
                    }
                }
            }


            return compressionInfoList;
        }

        #endregion
    }
}
