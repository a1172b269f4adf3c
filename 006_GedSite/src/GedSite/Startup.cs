/*
 * Parses the command line into a list of input files and two flags, MakePending and ExitPending.
 * Arguments starting with '-' are switches; anything else must name an existing file. An invalid
 * switch, a missing file, an extra file, or a make switch without exactly one file marks an error,
 * and an error clears both flags while the collected files remain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using CalnoVia.Utility;

namespace GedSite
{
	internal sealed class Startup
	{
		#region Construction
		public Startup() : this(Environment.GetCommandLineArgs())
		{}


		public Startup(string[] parameters)
		{
			log.Info("Startup command line = {0}", Environment.CommandLine);
			Files = [];
			bool errorFound = false;
			// Starts at 1 because the first element of Environment.GetCommandLineArgs is the
			// program itself; an explicitly passed array is treated the same way.
			for (int i = 1; i < parameters.Length; i++)
			{
				string parameter = parameters[i];
				if (parameter[0] == '-')
				{
					// Command switch
					switch (parameter)
					{
						case "-i":
							// Obsolete switch; its argument is ignored.
							i++;
							if (i < parameters.Length)
							{
								log.Info("Ignoring \"{0}\"", parameters[i]);
							}
							break;
						case "-m":
						case "-M":
							MakePending = true;
							log.Info("Found -m startup switch (Make Site)");
							break;
						case "-mx":
						case "-MX":
							MakePending = true;
							ExitPending = true;
							log.Info("Found -mx startup switch (Make Site and Exit)");
							break;
						default:
							log.Error("Invalid parameter \"{0}\"", parameter);
							errorFound = true;
							break;
					}
				}
				else
				{
					// Not a switch - assume it's a file name
					if (File.Exists(parameter))
					{
						log.Info("Added file \"{0}\"", parameter);
						Files.Add(parameter);
					}
					else
					{
						log.Error("Startup file \"{0}\" not found", parameter);
						errorFound = true;
					}
				}
			}
			if (Files.Count > 1)
			{
				log.Error("Only one .gsfile may be specified; additional files are ignored");
				errorFound = true;
			}
			// Example: "-mx" with no file, or with two files, leaves Files.Count not equal to 1,
			// so both flags end up cleared.
			if (Files.Count != 1)
			{
				if (ExitPending || MakePending)
				{
					log.Error("You must enter a .gsfile when using -m or -mx");
					errorFound = true;
				}
			}
			if (errorFound)
			{
				if (ExitPending || MakePending)
				{
					log.Info("Startup switch(es) ignored due to parameter error");
					MakePending = false;
					ExitPending = false;
				}
			}
		}
		#endregion


		public bool ExitPending { get; set; }

		public List<string> Files { get; private set; }

		public bool MakePending { get; set; }


		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	}
}
