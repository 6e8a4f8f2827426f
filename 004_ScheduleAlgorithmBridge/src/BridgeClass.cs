/*
 * Finds, inspects and runs schedule algorithms stored as DLLs in a directory, for COM callers.
 * Each method builds the path "<dir>\<name>.dll", loads it with Assembly.LoadFrom and looks for
 * types whose direct base class is BaseScheduleAlgorithm. IsAlgorithm and GetAlgorithmList only
 * check whether such a type exists. ExecuteAlgoritm and GetAlgorithmScheduleOptionList create the
 * first match, give it the caller's objects, run it and then release those COM objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Dorlevel.Schedule;
using ScheduleDataModel;

namespace ScheduleAlgorithmBridge
{
    [ComVisible(true)]
    [Guid("B8D25829-6C61-42a6-9487-BAF47E7F0559")]
    public class BridgeClass
    {

        /// <summary>
        /// Ignores its argument and returns a fixed string, so a COM caller can check that the
        /// bridge answers.
        /// </summary>
        public string TestCommunication(string TestData)
        {
            return "Test Comm OK.";
        }

        public string TestCommunication2(string TestData)
        {
            return "Test Comm OK.";
        }

        /// <summary>
        /// Only the first matching type is run, because the loop breaks after it. The result is 1
        /// whenever no exception escapes, even when the DLL holds no matching type. Load or
        /// algorithm errors reach the caller after the finally block.
        /// </summary>
        public int ExecuteAlgoritm(string SearchDirectory, string AlgorithmName, ScheduleDataModel.IScheduleData ScheduleData, ScheduleDataModel.IScheduleOptionList ScheduleOptionList)
        {
            string path = GetFullPath(SearchDirectory, AlgorithmName);

            try
            {
                // BaseType is compared exactly, so a class that derives from a subclass of
                // BaseScheduleAlgorithm is not picked.
                foreach (Type type in GetLoadedAlgorithmAssembly(path).GetTypes().Where(p => p.BaseType == typeof(BaseScheduleAlgorithm)))
                {
                    IScheduleAlgorithm scheduleAlgorithm = Activator.CreateInstance(type) as IScheduleAlgorithm;

                    scheduleAlgorithm.ScheduleData = ScheduleData;
                    scheduleAlgorithm.ScheduleOptionList = ScheduleOptionList;
                    scheduleAlgorithm.ExecuteAlgorithm();

                    break;
                }
            }
            finally
            {
                // The caller's COM wrappers are released only after the algorithm has finished using
                // them, also when it fails.
                if (Marshal.IsComObject(ScheduleData))
                    Marshal.ReleaseComObject(ScheduleData);
                if (Marshal.IsComObject(ScheduleOptionList))
                    Marshal.ReleaseComObject(ScheduleOptionList);

                GC.Collect();
            }

            return 1;
        }

        Assembly GetLoadedAlgorithmAssembly(string fullPath)
        {
            return Assembly.LoadFrom(fullPath);
        }

        string GetFullPath(string SearchDirectory, string AlgorithmName)
        {
            // Trailing backslashes are trimmed to avoid a doubled separator: "C:\Algs\\" with
            // "Foo" gives "C:\Algs\Foo.dll".
            string directoryName = SearchDirectory.TrimEnd(new char[] { '\\' });
            return string.Format("{0}\\{1}.dll", directoryName, AlgorithmName);
        }

        public bool IsAlgorithm(string SearchDirectory, string AlgorithmName)
        {
            string fullPath = GetFullPath(SearchDirectory, AlgorithmName);

            return isTypeOfBaseSchedulealgorithm(fullPath);
        }

        /// <summary>
        /// Returns true at the first direct subclass. Any exception from loading or GetTypes, such
        /// as a DLL that is not a .NET assembly, gives false, so GetAlgorithmList skips that file.
        /// </summary>
        bool isTypeOfBaseSchedulealgorithm(string fullPath)
        {
            try
            {
                foreach (Type type in GetLoadedAlgorithmAssembly(fullPath).GetTypes().Where(p => p.BaseType == typeof(BaseScheduleAlgorithm)))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        public string GetAlgorithmList(string SearchDirectory)
        {
            List<string> algorithmList = new List<string>();

            // Only top-level DLLs are scanned, and each is loaded into the process to be checked.
            foreach (string fileName in Directory.GetFiles(SearchDirectory, "*.dll", SearchOption.TopDirectoryOnly))
            {
                Uri uri = new Uri(fileName);

                if (isTypeOfBaseSchedulealgorithm(uri.LocalPath))
                {
                    // The last URI segment is escaped, so it is unescaped here: "C:\Algs\My
                    // Alg.dll" gives "My%20Alg.dll", then "My Alg.dll".
                    string algorithmName = Uri.UnescapeDataString(uri.Segments[uri.Segments.Length - 1]);
                    // The extension is dropped in any case, so "Foo.DLL" gives "Foo".
                    algorithmName = Path.GetFileNameWithoutExtension(algorithmName);
                    algorithmList.Add(algorithmName);
                }
            }

            // Names are separated by ";" with no trailing separator. No matching DLLs gives an
            // empty string.
            return string.Join(";", algorithmList.ToArray());
        }

        public void GetAlgorithmScheduleOptionList(string SearchDirectory, string AlgorithmName, ScheduleDataModel.IScheduleOptionList pScheduleOptionList)
        {
            try
            {
                string path = GetFullPath(SearchDirectory, AlgorithmName);

                foreach (Type type in GetLoadedAlgorithmAssembly(path).GetTypes().Where(p => p.BaseType == typeof(BaseScheduleAlgorithm)))
                {
                    IScheduleAlgorithm scheduleAlgorithm = Activator.CreateInstance(type) as IScheduleAlgorithm;

                    scheduleAlgorithm.ScheduleOptionList = pScheduleOptionList;
                    scheduleAlgorithm.GetScheduleOptionList();

                    // The option list is released only inside the loop, so not when no matching
                    // type exists or the algorithm throws.
                    if (Marshal.IsComObject(pScheduleOptionList))
                        Marshal.ReleaseComObject(pScheduleOptionList);
                    GC.Collect();
                    break;
                }
            }
            catch (Exception ex)
            {
                // Errors go to the user with their message and stack trace, then to the COM caller.
                Utils.ShowMessage(ex.Message + Environment.NewLine + ex.StackTrace);
                throw;
            }

        }

        public void ShowGanttChart(ScheduleDataModel.IScheduleData ScheduleData)
        {
            // Passes the data straight to Utils for display.
            Utils.ShowGanttChart(ScheduleData);
        }
    }
}
