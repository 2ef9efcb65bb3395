/*
 * Reads key=value lines from a UTF-8 stream into a dictionary, skipping blank lines, lines whose
 * first character is # and lines without =.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Branovia.FindCommon.Utils
{
	public static class PropertiesUtils
	{
		public static void Load(Dictionary<string, string> table, Stream stream)
		{
			using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Trim().Length == 0 || line.StartsWith("#"))
					{
						continue;
					}

					int separatorIndex = line.IndexOf('=');
					if (separatorIndex < 0)
					{
						continue;
					}

					string key = line.Substring(0, separatorIndex).Trim();
					// Only the key is trimmed; the value keeps its spaces and any later = signs,
					// and a repeated key overwrites the earlier value.
					table[key] = line.Substring(separatorIndex + 1);
				}
			}
		}
	}
}
