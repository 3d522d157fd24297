// Stand-in for the WMI part of System.Management, which Mono lacks (its own throws
// NotImplementedException). It answers only the process query that JotNotes asks,
// "select name from CIM_Process where name = '...'", from the running processes.
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
	public class ManagementObjectSearcher
	{
		private static readonly Regex processByName = new Regex(
			@"^\s*select\s+name\s+from\s+CIM_Process\s+where\s+name\s*=\s*'((?:[^'\\]|\\.)*)'\s*$",
			RegexOptions.IgnoreCase);
		private readonly string queryString;

		public ManagementObjectSearcher(string queryString)
		{
			this.queryString = queryString;
		}

		public ManagementObjectCollection Get()
		{
			Match match = processByName.Match(queryString);
			if(!match.Success)
				throw new NotSupportedException("Query not supported: " + queryString);
			string name = Regex.Replace(match.Groups[1].Value, @"\\(.)", "$1");
			ArrayList found = new ArrayList();
			foreach(Process process in Process.GetProcesses())
			{
				try
				{
					if(string.Equals(ProgramFileName(process), name, StringComparison.OrdinalIgnoreCase))
						found.Add(new ManagementObject());
				}
				catch(InvalidOperationException)
				{
					// The process ended while the list was read.
				}
			}
			return new ManagementObjectCollection(found);
		}

		// Windows names a process by its program file. Mono names the program that it runs in
		// this process by its assembly name, and any other that it runs by "mono-sgen"; that
		// program's file is the first argument of its command line that ends in ".exe".
		private static string ProgramFileName(Process process)
		{
			string commandLine = "/proc/" + process.Id + "/cmdline";
			if(process.ProcessName.StartsWith("mono") && File.Exists(commandLine))
				foreach(string argument in File.ReadAllText(commandLine).Split('\0'))
					if(argument.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
						return Path.GetFileName(argument);
			return process.ProcessName + ".exe";
		}
	}

	public class ManagementObjectCollection : IEnumerable
	{
		private readonly ArrayList objects;

		internal ManagementObjectCollection(ArrayList objects)
		{
			this.objects = objects;
		}

		public IEnumerator GetEnumerator()
		{
			return objects.GetEnumerator();
		}
	}

	public class ManagementObject
	{
	}
}
