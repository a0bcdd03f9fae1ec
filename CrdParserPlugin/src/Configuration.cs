/*
 * Reads and writes a per-user set of filtered column names as XML, and falls back to a default set
 * when the file is missing or cannot be read. The overloads without a filename build a path under
 * the local application data folder, creating the folder if needed, then call the overloads that
 * take a filename. Load and save failures are logged rather than thrown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using CrdParserPlugin.Model;
using DevFsFunctions.Logging;

namespace CrdParserPlugin
{
	public class Configuration
	{
		public static Configuration LoadConfiguration(Log log, Enum configurationLogMessageType)
		{
			return LoadConfiguration(GetStandardFullConfigFilename(), configurationLogMessageType, log);
		}


		public static Configuration LoadConfiguration(string filename, Enum configurationLogMessageType, Log log)
		{
			Configuration ret = null;
			// A missing file returns the defaults without logging anything; only a failed read or
			// parse is logged.
			if (!File.Exists(filename))
				return DefaultConfiguration();

			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(Configuration));
				using (StreamReader file = new StreamReader(filename))
				{
					ret = serializer.Deserialize(file) as Configuration;
				}
			}
			catch (Exception e)
			{
				log.Add(string.Format("Error loading configuartion file [{0}]: {1}", filename, e.GetBaseException().Message), EnumLogLevel.Error, configurationLogMessageType);
				ret = DefaultConfiguration();
			}
			return ret;
		}

		private static Configuration DefaultConfiguration()
		{
			var ret = new Configuration();

			var columnProps = typeof(PaymentRecordDisplayItem).GetProperties();
			// The default set holds the name of each PaymentRecordDisplayItem property that has
			// both RelatedRecordTypeAttribute and OptionalColumnAttribute; a property missing
			// either attribute is left out.
			foreach (var column in columnProps)
			{
				if (column.GetCustomAttribute<RelatedRecordTypeAttribute>() == null)
					continue; //it's not a crd column, we won't deal with this

				if (column.GetCustomAttribute<OptionalColumnAttribute>() != null)
					ret.FilteredColumns.Add(column.Name);
			}

			return ret;
		}

		public void SaveConfiguration(Log log, Enum configurationLogMessageType)
		{
			SaveConfiguration(GetStandardFullConfigFilename(), configurationLogMessageType, log);
		}

		public void SaveConfiguration(string filename, Enum configurationLogMessageType, Log log)
		{
			try
			{
				var serializer = new XmlSerializer(typeof(Configuration));
				// StreamWriter replaces any existing file; if writing fails, the error is logged
				// and the caller is not told.
				using (StreamWriter file = new StreamWriter(filename))
				{
					serializer.Serialize(file, this);
				}
			}
			catch (Exception e)
			{
				log.Add(string.Format("Error writing configuration file [{0}]: {1}", filename, e.GetBaseException().Message), EnumLogLevel.Error, configurationLogMessageType);
			}
		}

		/// <summary>
		/// XmlSerializer needs this public parameterless constructor, and every new instance starts
		/// with an empty set.
		/// </summary>
		public Configuration()
		{
			FilteredColumns = new System.Collections.Generic.HashSet<string>();
		}

		public System.Collections.Generic.HashSet<string> FilteredColumns { get; set; }

		private static string GetStandardFullConfigFilename()
		{
			string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string folderName = localAppData + @"\" + Assembly.GetEntryAssembly().GetName().Name;

			if (!Directory.Exists(folderName))
				Directory.CreateDirectory(folderName);

			// The folder is named after the entry (host) assembly and the file after this
			// assembly, so each plugin gets its own config file within the host's folder.
			string configFilename = Assembly.GetExecutingAssembly().GetName().Name + ".config";
			return folderName + @"\" + configFilename;
		}
	}
}
