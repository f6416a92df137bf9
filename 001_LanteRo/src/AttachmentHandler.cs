using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.Contacts;

namespace LanteRo
{
	/// <summary>
	/// What an import plug-in DLL offers: it gets the framework and the contact and returns the activities it scheduled.
	/// </summary>
	public interface IImportPlugin
	{
		Activity[] Setup(ActFramework framework, Contact contact);
	}

	/// <summary>
	/// Loads the import plug-ins of a folder and runs them for a contact.
	/// </summary>
	public class AttachmentHandler
	{
		private FileLogger logger;
		private List<IImportPlugin> plugins = new List<IImportPlugin>();
		public List<Activity> Activities = new List<Activity>();

		public void SetLog(FileLogger logger)
		{
			this.logger = logger;
		}

		/// <summary>
		/// Creates each plug-in found in the DLLs of the folder; false when the folder is not there.
		/// </summary>
		public bool LoadPlugins(string sFolder)
		{
			if (!Directory.Exists(sFolder))
				return false;

			foreach (string sFile in Directory.GetFiles(sFolder, "*.dll"))
			{
				foreach (Type type in Assembly.LoadFrom(sFile).GetExportedTypes())
				{
					if (typeof(IImportPlugin).IsAssignableFrom(type) && !type.IsAbstract)
						plugins.Add((IImportPlugin)Activator.CreateInstance(type));
				}
			}
			return true;
		}

		public int GetCountOfPlugins()
		{
			return plugins.Count;
		}

		public void SetupPlugins(ActFramework framework, Contact contact)
		{
			foreach (IImportPlugin plugin in plugins)
			{
				Activities.AddRange(plugin.Setup(framework, contact));
			}
		}
	}
}
