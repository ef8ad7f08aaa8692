/*
 * Expands a path template into a concrete string. GetParts splits the template into literal text,
 * "<*name*>" environment variable references and "<**name**>" values from the current user's Shell
 * Folders registry key; the private Resolve then concatenates the parts, replacing each reference
 * with its value. A malformed placeholder, a reference with no value, or an empty or null template
 * makes the whole result null.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace SeeLog.Tools
{
	class ResolvePath
	{
		const string RegShellFolders= "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders";

		const string RegVarBegin = "<**";
		const string RegVarEnd = "**>";

		const string SysVarBegin = "<*";
		const string SysVarEnd = "*>";

		const string VarBegin = "<";

		enum EPartType { eUndefined, eText, eEnvVar, eRegVar }

		public static string Resolve(string Path)
		{
			return Resolve(GetParts(Path));
		}

		private static List<Tuple<string, EPartType>>GetParts(string Path)
		{
			List<Tuple<string, EPartType>> parts = new List<Tuple<string, EPartType>>();

			string remains = Path;

			bool error = false;
			while(!string.IsNullOrEmpty(remains) && !error)
			{
				// The registry marker is tested first because it also starts with the environment
				// marker "<*". For "<**name**>x" the end marker is found at 7, the name is taken
				// from index 3 for 4 characters, and "x" remains.
				int index= remains.IndexOf(RegVarBegin);
				if(index == 0)
				{
					int indexEnd= remains.IndexOf(RegVarEnd);
					// An absent end marker or an empty name stops parsing and makes GetParts
					// return null.
					if (indexEnd >= 0 && indexEnd - RegVarBegin.Length > 0)
					{
						string regKey = remains.Substring(RegVarBegin.Length, indexEnd-RegVarBegin.Length);
						parts.Add(new Tuple<string, EPartType>(regKey, EPartType.eRegVar));
						remains = remains.Substring(indexEnd + RegVarBegin.Length);
					}
					else
						error = true;
				}
				else
				{
					index = remains.IndexOf(SysVarBegin);
					if (index == 0)
					{
						int indexEnd= remains.IndexOf(SysVarEnd);
						if (indexEnd >= 0 && indexEnd - SysVarBegin.Length > 0)
						{
							string variable = remains.Substring(SysVarBegin.Length, indexEnd-SysVarBegin.Length);
							parts.Add(new Tuple<string, EPartType>(variable, EPartType.eEnvVar));
							remains = remains.Substring(indexEnd + SysVarBegin.Length);
						}
						else
							error = true;
					}
					else
					{
						// Plain text runs up to the next "<*", so "C:\a<*TEMP*>" yields the text
						// "C:\a" and then the variable on the next pass.
						index= remains.IndexOf(SysVarBegin);
						if(index>=0)
						{
							string text= remains.Substring(0, index);
							parts.Add(new Tuple<string, EPartType>(text, EPartType.eText));
							remains = remains.Substring(index);
						}
						else
						{
							parts.Add(new Tuple<string, EPartType>(remains, EPartType.eText));
							remains = string.Empty;
						}
					}
				}
			}

			if (error)
				return null;
			return parts;
		}

		private static string Resolve(List<Tuple<string, EPartType>> Parts)
		{
			if (Parts == null)
				return null;

			// Starting from null means an empty part list resolves to null rather than an empty
			// string.
			string result = null;
			foreach (var item in Parts)
			{
				bool error = false;

				switch(item.Item2)
				{
					case EPartType.eText:
						result += item.Item1;
						break;
					case EPartType.eEnvVar:
						string variableValue = GetEnvironmentVariable(item.Item1);
						if(variableValue!=null)
							result += variableValue;
						else
							error= true;
						break;
					case EPartType.eRegVar:
						string registryValue = GetRegistryVariableValue(item.Item1);
						if (registryValue != null)
							result += registryValue;
						else
							error= true;
						break;
				}

				if (error)
				{
					result = null;
					break;
				}
			}

			return result;
		}

		private static string GetEnvironmentVariable(string Name)
		{
			return Environment.GetEnvironmentVariable(Name);
		}

		private static string GetRegistryVariableValue(string Name)
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(RegShellFolders);
			if (key != null)
				return key.GetValue(Name) as string;
			return null; 
		}
	}
}
