using System.IO;
namespace CALVITRO.FTransformDLLProxy
{
	/// <summary>
	/// Managed code, hopefully to be in the RunTime later, which will solve the DLL location issues.
	/// Please do not confuse with Proxy internal class or FTransformDouble or FTransformByte
	/// </summary>
	public class AccessManager
	{
		/// <summary>
		/// The name DllImport loads the library by from the process search path, which includes PATH.
		/// </summary>
		public static string DllFileName
		{
			get
			{
				return Proxy.DLLFILENAME;
			}
		}

		/// <summary>
		/// I does not happen automatically, so the program must execute this method first. Putting the .dll in PATH seems to do the job too. Strange I know...
		/// </summary>
		/// <param name="applicationStartupPath">Path to the application startup, which is passsed by the caller, because .NET is kind of brain dead and can;t gather the path automatically. C++ can do that well...</param>
		/// <param name="paths">Optional path to where to search the .dll. Note that internal search is done before this.</param>
		/// <returns>Path that was appended to the PATH environment variable</returns>
		public static string MakeDLLAccessable(string applicationStartupPath, string[] paths)
		{
			string fName = DllFileName;
			string envp = System.Environment.GetEnvironmentVariable("PATH");
			string path = null;

			path = applicationStartupPath;

			// The startup path is joined with a backslash, but candidate paths are concatenated
			// directly. Each candidate must therefore already end with a separator, e.g.
			// "C:\libs\".
			if (!File.Exists(path + @"\" + fName))
			{
				foreach (string pathCandidate in paths ?? new string[0])
				{
					if (File.Exists(pathCandidate + fName))
					{
						path = pathCandidate;
						break;
					}
				}
			}
			// If the startup path has no copy of the file and no candidate matches, path still
			// holds applicationStartupPath. This check therefore fires only when that argument
			// itself is null or empty.
			if (string.IsNullOrEmpty(path))
			{
				throw new System.Exception("Cannot find " + fName + " file!");
			}
			// A ';' is added only when PATH is non-empty and lacks a trailing one, and the new
			// entry is always terminated with ';'. Calling this again appends the directory a
			// second time.
			envp = (string.IsNullOrEmpty(envp) || envp.EndsWith(";") ? envp : envp + ";") + path + ";";
			// This changes PATH only for the current process, and it must happen before the first
			// native call, because the library is loaded on first use.
			System.Environment.SetEnvironmentVariable("PATH", envp);
			return path;
		}
	}
}
