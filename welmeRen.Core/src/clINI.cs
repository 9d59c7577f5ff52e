/*
 * Reads and writes one INI settings file in plain managed code: [Section] lines followed by
 * Key=Value lines. Sections and keys match without regard to case, as in Windows INI files. The
 * file is read again on each call, so it may be deleted and recreated while the object exists.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace welmeRen.Core
{
	public class clINI
	{
		#region Global Variables
		private String				isFile;
		#endregion

		#region Constructors
		public clINI(String psFile)
		{
			isFile					= psFile;
		}
		#endregion

		#region Functions
		/// <summary>
		/// Returns the text after '=' ("" for an empty value), or null when the file, the section
		/// or the key is missing.
		/// </summary>
		public String ofReadValue(String psSection, String psKey)
		{
			String[]				lsLines;
			Int32					liSection;
			Int32					liKey;

			if (!File.Exists(isFile))
				return null;
			lsLines					= File.ReadAllLines(isFile);
			liSection				= ofFindSection(lsLines, psSection);
			if (liSection < 0)
				return null;
			liKey					= ofFindKey(lsLines, liSection, psKey);
			if (liKey < 0)
				return null;
			return lsLines[liKey].Substring(lsLines[liKey].IndexOf('=') + 1).Trim();
		}

		/// <summary>
		/// Replaces the key's line, or adds it at the end of its section; the file and the section
		/// are created when missing.
		/// </summary>
		public void ofWriteValue(String psSection, String psKey, String psValue)
		{
			List<String>			lLines;
			Int32					liSection;
			Int32					liKey;
			Int32					liLast;
			String					lsLine;

			lLines					= new List<String>();
			if (File.Exists(isFile))
				lLines.AddRange(File.ReadAllLines(isFile));
			lsLine					= psKey + "=" + psValue;
			liSection				= ofFindSection(lLines.ToArray(), psSection);
			if (liSection < 0)
			{
				lLines.Add("[" + psSection + "]");
				lLines.Add(lsLine);
			}
			else
			{
				liKey				= ofFindKey(lLines.ToArray(), liSection, psKey);
				if (liKey >= 0)
					lLines[liKey]	= lsLine;
				else
				{
					// Insert after the section's last non-empty line.
					liLast			= liSection;
					for (Int32 liLine = liSection + 1; liLine < lLines.Count && !ofIsSection(lLines[liLine]); liLine++)
						if (lLines[liLine].Trim().Length > 0)
							liLast	= liLine;
					lLines.Insert(liLast + 1, lsLine);
				}
			}
			File.WriteAllLines(isFile, lLines.ToArray());
		}

		private static Boolean ofIsSection(String psLine)
		{
			return psLine.Trim().StartsWith("[");
		}

		private static Int32 ofFindSection(String[] psLines, String psSection)
		{
			for (Int32 liLine = 0; liLine < psLines.Length; liLine++)
				if (String.Equals(psLines[liLine].Trim(), "[" + psSection + "]", StringComparison.OrdinalIgnoreCase))
					return liLine;
			return -1;
		}

		private static Int32 ofFindKey(String[] psLines, Int32 piSection, String psKey)
		{
			Int32					liEquals;

			for (Int32 liLine = piSection + 1; liLine < psLines.Length && !ofIsSection(psLines[liLine]); liLine++)
			{
				liEquals			= psLines[liLine].IndexOf('=');
				if (liEquals > 0 && String.Equals(psLines[liLine].Substring(0, liEquals).Trim(), psKey, StringComparison.OrdinalIgnoreCase))
					return liLine;
			}
			return -1;
		}
		#endregion
	}
}
