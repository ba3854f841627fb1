/*
 * Provides the WPF dialog pages that save or recall instrument files through a file browser, plus
 * a screen-configuration save page built on top of them. When a page opens, it builds a
 * FileBrowserConfiguration from several sources: the user shortcuts stored in system settings, a
 * system path list for the current and licensed built-in applications, and a prefix and extension
 * chosen by FileKind. It then makes SaveFile or RecallFile the browser's commit action. The
 * "UserPaths" setting is shared state: it is read when the page opens, written back on LeavePage
 * and Closing, and reloaded while the page is subscribed if another party changes it. Each
 * constructor calls Initialize only when the runtime type is exactly its own class, so only the
 * most-derived Initialize runs, and it reaches the base versions through base.Initialize() calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Controls;


using Agilent.SA.InstInterfaces;
using Agilent.SA.Serialize;
using Agilent.SA.Utils;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.LicenseHandlerInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Types;

using Keysight.XFramework.Presentation;
using Keysight.SA.Data;
using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
	/// <summary>
	/// Subclasses supply IsSave, FileKind and UpdateWithLastInfo, and override SaveFile or
	/// RecallFile to do the real work; every other step is built from those answers.
	/// </summary>
	public abstract class SaveRecallBaseViewModel : DialogPageViewModelEx
	{							
		#region Members
		protected ISaveRecallService _saveRecallService; // get via InstrumentServiceProvider.GetService<ISaveRecallService>();
		/// <summary>
		/// Points to the same service object as _saveRecallService, cast to its WPF interface;
		/// subclasses use it for calls that need FileBrowserConfiguration.
		/// </summary>
		protected ISaveRecallServiceWpf _saveRecallServiceWpf;  // casting of _saveRecallService to ISaveRecallServiceWpf 
		protected FileBrowserViewModel FileBrowser;
		protected Action<string, string> _onSaveRecallPanelOK;
		protected Action _onSaveRecallPanelCancel;		
		/// <summary>
		/// Used by SaveUserPaths and SystemSetting_Changed to skip writing or reloading "UserPaths"
		/// when the stored list already matches the browser's list.
		/// </summary>
		protected PathDefinitionListComparer _pathDefinitionListComparer = new PathDefinitionListComparer();

		/// <summary>
		/// Drives every save/recall branch: the serializer mode, the browser mode and commit
		/// action, which trace flag is set, and whether missing folders are kept in the path list.
		/// </summary>
		protected abstract bool IsSave { get; }
		protected abstract SaveRecallKind FileKind { get; }

		/// <summary>
		/// Runs after the defaults are built, so whatever it sets on the configuration takes the
		/// place of those defaults.
		/// </summary>
		protected abstract void UpdateWithLastInfo(FileBrowserConfiguration fileBrowserConfiguration);
		
		protected FileBrowserConfiguration FileBrowserConfiguration { get; set; }
		#endregion

		#region Constructors

		/// <summary>
		/// The type check stops this constructor from running Initialize when a derived class is
		/// being built, because the derived constructor runs its own Initialize, which chains back
		/// here.
		/// </summary>
		public SaveRecallBaseViewModel(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
			: base(viewData, parent, viewLocator, serviceContext)
		{
			if (this.GetType() == typeof(SaveRecallBaseViewModel))
			{
				Initialize();
			}
		}
		#endregion

		#region Initialization
		/// <summary>
		/// Must run before Opening, since GetDefaultDirectory and the subclasses call the services
		/// resolved here.
		/// </summary>
		protected void Initialize()
		{
			base.Initialize();

			// Get reference to SaveRecall Service
			_saveRecallService = InstrumentServiceProvider.GetService<ISaveRecallService>();
			AssertUtil.DebugAssert("SaveRecallBaseViewModel", _saveRecallService != null, "SaveRecallService must not be null!");
			_saveRecallServiceWpf = _saveRecallService as ISaveRecallServiceWpf;
			// Both references come from a single GetService call, so they name the same instance
			// whenever the cast succeeds.
			AssertUtil.DebugAssert("SaveRecallBaseViewModel", _saveRecallServiceWpf != null, "SaveRecallService must not be ISaveRecallServiceWpf for WPF UI!");
		}

		#region Initialize SaveRecall Panel
		/// <summary>
		/// Initialize the filebrowser with the passed in info
		/// </summary>
		/// <param name="panelName"></param>
		/// <param name="valueName"></param>
		protected void InitializeSaveRecallPanel(string panelName, string valueName, Func<string> labelFunc)
		{
			// The child has to exist before Opening, because CreateSaveRecallDefinition assigns
			// FileBrowser.Configuration.
			FileBrowser = AddChild<FileBrowserViewModel>(panelName);

			// Adds a local action whose label comes from labelFunc; running it calls
			// SaveToOrRecallFrom_Click.
			AddValue(new LocalActionValue(valueName)
			{
				LabelFunc = labelFunc,
				Action = SaveToOrRecallFrom_Click
			});
		}
		#endregion

		/// <summary>
		/// The instrument's trace parameter is set before the page switches, so it already holds
		/// the save or recall choice when the browser commits.
		/// </summary>
		protected virtual void SaveToOrRecallFrom_Click()
		{
			// Set the requested TraceSave flag
			if (IsSave)
			{
				SetTraceSaveFlag();
			}
			else
			{
				SetTraceRecallFlag();
			}

				SwitchPage(FileBrowser);
		}
		#endregion

		#region Page Overrides
		/// <summary>
		/// The configuration is built before the settings subscription, because
		/// SystemSetting_Changed returns without doing anything while FileBrowserConfiguration is
		/// null.
		/// </summary>
		public override void Opening()
		{
			base.Opening();

			CreateSaveRecallDefinition();

			SubscribeToEvents();

		} 

		/// <summary>
		/// Unsubscribing first means that if SaveUserPaths's own write raises Changed, this page
		/// does not handle the event.
		/// </summary>
		public override void Closing(DialogButtons result)
		{
			UnsubscribeFromEvents();

			SaveUserPaths(); // save the user paths

			base.Closing(result);
		}

		protected override void Activated(object view)
		{
			base.Activated(view);
		}

		/// <summary>
		/// Writes "UserPaths" without comparing it to the stored list, unlike SaveUserPaths. It
		/// relies on Opening having set FileBrowserConfiguration.
		/// </summary>
		public override void LeavePage()
		{
			ISystemSettingsService systemSettings = GetService<ISystemSettingsService>();
			systemSettings.SetSetting<FileBrowserShortcutCollection>("UserPaths", FileBrowserConfiguration.UserPaths);
			base.LeavePage();
		}


		protected virtual bool MultipleFileSelection
		{
			get
			{
				return false; // just single selection as default
			}
		}

		/// <summary>
		/// Example: FileKind Measurement yields "MeasR_" here and ".csv" from DefaultExtension.
		/// State and Trace share the prefix "State_" but get different extensions.
		/// </summary>
		protected virtual string DefaultPrefix
		{
			get
			{
				switch (FileKind)
				{
					case SaveRecallKind.Favorite:
						return string.Empty;
					case SaveRecallKind.History:
						return string.Empty;
					case SaveRecallKind.Limit:
						return "Limit_";
					case SaveRecallKind.Mask:
						return string.Empty;
					case SaveRecallKind.Measurement:
						return "MeasR_";
					case SaveRecallKind.Screen:
						return "Screen_";
					case SaveRecallKind.State:
					case SaveRecallKind.Trace:
						return "State_";
					case SaveRecallKind.CorrectionNoise:
						return "Ampcor_";
					case SaveRecallKind.ScreenConfig:
						return "ScreenConfig_";
					case SaveRecallKind.CaptureBuffer:
						return "CapBuf_";
					default:
						return string.Empty;
				}
			}
		}

		/// <summary>
		/// Kinds not listed here fall back to "*" as the filter extension.
		/// </summary>
		protected virtual string DefaultExtension
		{
			get
			{
				switch (FileKind)
				{
					case SaveRecallKind.Favorite:
						return ".favorite";
					case SaveRecallKind.History:
						return ".history";
					case SaveRecallKind.Screen:
						return ".png";
					case SaveRecallKind.Limit:
						return ".csv";
					case SaveRecallKind.Mask:
						return ".mask";
					case SaveRecallKind.Measurement:
						return ".csv";
					case SaveRecallKind.State:
						return ".state";
					case SaveRecallKind.Trace:
						return ".trace";
					case SaveRecallKind.CorrectionNoise:
						return ".csv";
					case SaveRecallKind.ScreenConfig:
						return ".screen";
					case SaveRecallKind.CaptureBuffer:
						return ".bin";
					default:
						return "*";
				}
			}
		}

		/// <summary>
		/// Subclasses set this; CreateSaveRecallDefinition uses it to look up the serializer whose
		/// Mode it sets.
		/// </summary>
		protected DataContainerType DataContainerType { get; set; }

		protected virtual void CreateSaveRecallDefinition()
		{
			// The configuration is stored on the page and also handed to the browser, so later
			// changes such as Mode and CommitAction show up in the browser.
			FileBrowserConfiguration = GetSaveRecallInfo();
			FileBrowser.Configuration = FileBrowserConfiguration;


			// commit/cancel handled by FileBrowser

			IStateManager stateManager = InstrumentServiceProvider.GetService<IStateManager>();

			// find the serializer for the DataContainerType
			IDataSerializerContainer iSerializerContainer = stateManager as IDataSerializerContainer;
			// The serializer mode is set only when the state manager is also a serializer
			// container and has a serializer for DataContainerType; otherwise the step is skipped.
			if (iSerializerContainer != null)
			{
				IDataSerializer serializer = iSerializerContainer.FindDataSerializer(DataContainerType);
				if (serializer != null)
				{
					if (IsSave)
					{
						serializer.Mode = SerializerMode.Save;
					}
					else
					{
						serializer.Mode = SerializerMode.Recall;
					}
				}
			}


			// set up save or recall
			if (IsSave)
			{
				// set up for save
				FileBrowserConfiguration.Mode = FileBrowserConfiguration.SaveRecallMode.Save;
				// When the browser commits, it calls the virtual SaveFile or RecallFile with the
				// chosen path.
				FileBrowserConfiguration.CommitAction = SaveFile;
			}
			else
			{
				// set up for recall
				FileBrowserConfiguration.Mode = FileBrowserConfiguration.SaveRecallMode.Recall;
				FileBrowserConfiguration.CommitAction = RecallFile;
			}

			// Only ever turns multiple selection on; a false value leaves the browser's current
			// setting as it is.
			if (MultipleFileSelection)
			{
				FileBrowser.MultipleFileSelection = true;
			}
		}

		/// <summary>
		/// Steps run in this order: stored user paths, then defaults, then the subclass's last-used
		/// info laid on top.
		/// </summary>
		protected virtual FileBrowserConfiguration GetSaveRecallInfo()
		{
			FileBrowserShortcutCollection userPaths = SetupUserPaths();  // get the user paths from the settings
			FileBrowserConfiguration fileBrowserInfo = CreateDefaultSaveRecallInfo(userPaths);
			UpdateWithLastInfo(fileBrowserInfo);

			return fileBrowserInfo;
		}

		/// <summary>
		/// If looking up the current application throws, the error is swallowed and PathUIShortName
		/// stays empty.
		/// </summary>
		protected virtual FileBrowserConfiguration CreateDefaultSaveRecallInfo(FileBrowserShortcutCollection fileBrowserShortcuts)
		{
			string applicationName = string.Empty;

			try
			{
				IApplicationContainer appContainer = InstrumentServiceProvider.GetService<IApplicationContainer>();
				if (appContainer != null && appContainer.CurrentApplicationInfo != null)
				{
					applicationName = appContainer.CurrentApplicationInfo.ScpiName;
				}
			}
			catch { }

			FileBrowserShortcutCollection systemPaths = BuildPathList();

			// Drives whose volume label is "CAL_BACKUP" are hidden from the browser. Properties
			// not set here keep the FileBrowserConfiguration defaults.
			FileBrowserConfiguration fileBrowserInfo = new FileBrowserConfiguration
			{
				IgnoreDrivesWithVolumeLabel = new string[] { "CAL_BACKUP" },
				PathUIShortName = applicationName,

				FileFilterExtension = DefaultExtension,
				Prefix = DefaultPrefix,

				NoFileFoundMessage = GetNoFilesFoundMessage(),
				ScanningDrivesMessage = SoftpanelResources.ScanningForUsbDrives,
				SystemShortcutsTitle = SoftpanelResources.Select,

				SystemPaths = systemPaths,
				UserPaths = fileBrowserShortcuts,

				Mode = IsSave ? FileBrowserConfiguration.SaveRecallMode.Save : FileBrowserConfiguration.SaveRecallMode.Recall,
			};

			// defaults are used for the remaining properties

			return fileBrowserInfo;

		}


		/// <summary>
		/// Entries are grouped by full folder path, filtered by save or recall mode, ordered with
		/// PathTableEntrySorter, and turned into system shortcuts.
		/// </summary>
		protected virtual FileBrowserShortcutCollection BuildPathList()
		{
			Dictionary<string, SortedSet<PathTableEntry>> pathTable = new Dictionary<string, SortedSet<PathTableEntry>>();

			// add Default directory entry.. this will override an application path that has the same folder
			AddToPathTable(pathTable, DefaultDirectory);

			// Application entries go into the table after the default entry, so an application
			// entry can share a folder key with it.
			BuildApplicationPathList(pathTable);


			// Sort by entry-specific sort
			SortedSet<PathTableEntry> sortedEntries = new SortedSet<PathTableEntry>(new PathTableEntrySorter());
			// In recall mode a non-default folder that does not exist on disk is dropped; in save
			// mode it is kept, presumably so a file can still be written to it.
			foreach (var set in pathTable.Values)
			{
				foreach (var item in set)
				{
					if (item.IsDefault)
					{
						// always include the default
						sortedEntries.Add(item);
					}
					else if (IsSave || item.Exists)
					{
						// include the path only if we are saving, or if it exists for load
						sortedEntries.Add(item);
					}
				}
			}

			// ----------------------------------------------
			// build up the FileBrowser shortcut collection
			FileBrowserShortcutCollection systemPaths = new FileBrowserShortcutCollection();
			// Because of the sorter, the default entry always comes first, and the rest follow by
			// Order, then ShortName, then Folder.
			foreach (var item in sortedEntries)
			{
				systemPaths.Add(FileBrowserShortcut.CreateSystemShortcut(item.Folder, item.ShortName));
			}

			// ----------------------------------------------
			return systemPaths;
		}

		/// <summary>
		/// Takes only built-in applications that are available in the current UI, have a WPF view
		/// assembly and implementor, are not the excluded name or assembly, are enabled, and have a
		/// license whose State is true.
		/// </summary>
		protected virtual void BuildApplicationPathList(Dictionary<string, SortedSet<PathTableEntry>> pathTable)
		{
			ILicenseHandler licenseHandler = LicenseHandlerHelper.GetLicenseHandler();
			IApplicationContainer appContainer = InstrumentServiceProvider.GetService<IApplicationContainer>();

			if (appContainer != null && licenseHandler != null)
			{
				foreach (object value in appContainer.Catalog.Values)
				{
					IApplicationInfo info = value as IApplicationInfo;
					if (info != null && info.BuiltIn && info.AvailableInCurrentUI &&
						!string.IsNullOrEmpty(info.ViewAssemblyNameWpf) &&
						!string.IsNullOrEmpty(info.ViewImplementorWpf) &&
						info.Name != "89601 VSA" &&
						info.ViewAssemblyNameWpf != "HostPresentationWpf.dll")
					{
						// Lookup is by application Name; a null license info skips the
						// application.
						ILogicalLicenseInfo licenseInfo = ((ILogicalLicenseHandler)licenseHandler).GetLicenseInfo(info.Name);
						if (licenseInfo != null && licenseInfo.State && info.Enabled)
						{
							PathTableEntry pathEntry = GetPathTableEntry(info);
							AddToPathTable(pathTable, pathEntry);
						}
					}
				}
			}
		}

		/// <summary>
		/// Add to the path table with sorted entries.. suppress duplicates
		/// </summary>
		private static void AddToPathTable(Dictionary<string, SortedSet<PathTableEntry>> pathTable, PathTableEntry entry)
		{
			// Entries with an empty Folder are dropped. This covers Favorite and History, whose
			// default directory is empty, so their system path list has no entries.
			if (pathTable == null)
				return;

			if (entry == null)
				return;

			if (String.IsNullOrEmpty(entry.Folder))
				return;

			// Within a folder's set, SortedSet treats an entry as a duplicate only when Order,
			// ShortName and Folder all compare equal. Two entries for the same folder with
			// different labels or orders are both kept.
			if (!pathTable.ContainsKey(entry.Folder))
			{
				// just add it
				SortedSet<PathTableEntry> set = new SortedSet<PathTableEntry>();
				set.Add(entry);
				pathTable.Add(entry.Folder, set);
			}
			else
			{
				// gather the existing set
				SortedSet<PathTableEntry> existingSet = pathTable[entry.Folder];
				if (!existingSet.Contains(entry))
				{
					existingSet.Add(entry);
				}
			}
		}


		/// <summary>
		/// Returns the PathTableEntry for the DefaultDirectory
		/// </summary>
		protected PathTableEntry DefaultDirectory
		{
			get
			{
				return GetPathTableEntry(null);
			}
		}

		/// <summary>
		/// isDefault is captured before the null is replaced. So the default entry still uses the
		/// current application's label and order, and falls back to the file type text and
		/// int.MaxValue only when no current application exists.
		/// </summary>
		protected PathTableEntry GetPathTableEntry(IApplicationInfo appInfo)
		{
			bool isDefault = ResolveDefaultAppInfo(ref appInfo);
			return new PathTableEntry(GetDefaultDirectory(appInfo), ResolveShortName(appInfo), ResolveOrder(appInfo), isDefault);
		}

		/// <summary>
		/// Most kinds ask the service for a directory for the given application; ScreenConfig
		/// ignores appInfo, and Favorite, History and unlisted kinds return an empty string.
		/// </summary>
		protected virtual string GetDefaultDirectory(IApplicationInfo appInfo)
		{
			string defaultDir = string.Empty;
			switch (FileKind)
			{
				case SaveRecallKind.Favorite:
					defaultDir = string.Empty;
					break;

				case SaveRecallKind.History:
					defaultDir = string.Empty;
					break;

				case SaveRecallKind.Screen:
					defaultDir = _saveRecallService.GetScreenDefaultDirectory(appInfo);
					break;

				case SaveRecallKind.Limit:
					defaultDir = _saveRecallService.GetDataDefaultDirectory(DataContainerType.LimitLines, appInfo);
					break;

				case SaveRecallKind.Mask:
					defaultDir = _saveRecallService.GetDataDefaultDirectory(DataContainerType.Masks, appInfo);
					break;

				case SaveRecallKind.Measurement:
					defaultDir = _saveRecallService.GetDataDefaultDirectory(DataContainerType.Results, appInfo);
					break;

				case SaveRecallKind.State:
				case SaveRecallKind.Trace:
					defaultDir = _saveRecallService.GetStateDefaultDirectory(appInfo);
					break;

				case SaveRecallKind.CorrectionNoise:
					defaultDir = _saveRecallService.GetDataDefaultDirectory(DataContainerType.NoiseCorrection, appInfo);
					break;

				case SaveRecallKind.ScreenConfig:
					defaultDir = _saveRecallService.ScreenConfigDefaultDirectory;
					break;

				case SaveRecallKind.CaptureBuffer:
					defaultDir = _saveRecallService.GetDataDefaultDirectory(DataContainerType.CaptureBuffers, appInfo);
					break;
			}

			return defaultDir;
		}

		/// <summary>
		/// ServiceContext is asked for the settings service on each call, and the same handler is
		/// removed in UnsubscribeFromEvents.
		/// </summary>
		protected virtual void SubscribeToEvents()
		{
			ISystemSettingsService systemSettings = ServiceContext.Get<ISystemSettingsService>();
			systemSettings.Changed += SystemSetting_Changed;
		}

		protected virtual void UnsubscribeFromEvents()
		{
			ISystemSettingsService systemSettings = ServiceContext.Get<ISystemSettingsService>();
			systemSettings.Changed -= SystemSetting_Changed;
		}

		protected string ResolveShortName(IApplicationInfo appInfo)
		{
			if (appInfo != null)
			{
				return appInfo.Label;
			}
			else
			{
				return GetFileTypeText();
			}
		}

		/// <summary>
		/// int.MaxValue sorts entries that have no application after all entries with a real Order.
		/// </summary>
		protected int ResolveOrder(IApplicationInfo appInfo)
		{
			if (appInfo != null)
			{
				return appInfo.Order;
			}

			return int.MaxValue;
		}

		/// <summary>
		/// Returns whether the caller passed null, even when no current application could be found
		/// to fill appInfo.
		/// </summary>
		protected bool ResolveDefaultAppInfo(ref IApplicationInfo appInfo)
		{
			// resolve to current application if app info is null
			bool isDefault = appInfo == null;

			if (appInfo == null)
			{
				IApplicationContainer appContainer = InstrumentServiceProvider.GetService<IApplicationContainer>();
				if (appContainer != null && appContainer.CurrentApplicationInfo != null)
				{
					appInfo = appContainer.CurrentApplicationInfo;
				}
			}

			return isDefault;
		}

		protected virtual string GetNoFilesFoundMessage()
		{
			return string.Format(SoftpanelResources.NoFilesFoundFormat, GetFileTypeText());
		}

		protected virtual string GetFileTypeText()
		{
			switch (FileKind)
			{
				case SaveRecallKind.Favorite:
					return SoftpanelResources.Favorite;

				case SaveRecallKind.History:
					return SoftpanelResources.History;

				case SaveRecallKind.Screen:
					return SoftpanelResources.Image;

				case SaveRecallKind.Limit:
					return SoftpanelResources.Limit;

				case SaveRecallKind.Mask:
					return SoftpanelResources.Mask;

				case SaveRecallKind.Measurement:
					return SoftpanelResources.Data;

				case SaveRecallKind.State:
					return SoftpanelResources.State;

				case SaveRecallKind.Trace:
					return SoftpanelResources.Trace;

				case SaveRecallKind.CorrectionNoise:
					return SoftpanelResources.Correction;

				case SaveRecallKind.ScreenConfig:
					return SoftpanelResources.ScreenConfig;

				case SaveRecallKind.CaptureBuffer:
					return SoftpanelResources.CaptureBuffer;

				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Never returns null; a missing setting yields an empty collection, so the configuration
		/// always has a list to edit.
		/// </summary>
		protected virtual FileBrowserShortcutCollection SetupUserPaths()
		{
			ISystemSettingsService systemSettings = ServiceContext.Get<ISystemSettingsService>();
			FileBrowserShortcutCollection userPaths = systemSettings.GetSetting<FileBrowserShortcutCollection>("UserPaths", null);
			if (userPaths == null)
			{
				userPaths = new FileBrowserShortcutCollection();
			}

			return userPaths;
		}

		/// <summary>
		/// Writes only when the stored list differs from the browser's list, and does nothing if
		/// Opening never built a configuration.
		/// </summary>
		protected virtual void SaveUserPaths()
		{
			if (FileBrowserConfiguration != null)
			{
				ISystemSettingsService systemSettings = GetService<ISystemSettingsService>();
				FileBrowserShortcutCollection older = systemSettings.GetSetting<FileBrowserShortcutCollection>("UserPaths", null);

				if (!_pathDefinitionListComparer.Equals(older, FileBrowserConfiguration.UserPaths))
				{
					systemSettings.SetSetting<FileBrowserShortcutCollection>("UserPaths", FileBrowserConfiguration.UserPaths);
				}
			}
		}
		

		/// <summary>
		/// Reloads the browser's user paths only when the new stored value differs. The setting is
		/// read a second time for the assignment.
		/// </summary>
		private void SystemSetting_Changed(string settingName)
		{
			if (FileBrowserConfiguration == null) return;

			ISystemSettingsService systemSettings = ServiceContext.Get<ISystemSettingsService>();
			if (settingName == "UserPaths")
			{
				FileBrowserShortcutCollection current = systemSettings.GetSetting<FileBrowserShortcutCollection>("UserPaths", null);

				if (!_pathDefinitionListComparer.Equals(current, FileBrowserConfiguration.UserPaths))
				{
					FileBrowserConfiguration.UserPaths = systemSettings.GetSetting<FileBrowserShortcutCollection>("UserPaths", null);
				}

			}
		}

		#endregion Page Overrides

		#region TraceSave/Recall

		/// <summary>
		/// Set the TraceSave flag for TraceAndState so that only traces are saved
		/// </summary>
		protected virtual void SetTraceSaveFlag() 
		{
			// Does nothing if the system data service is missing or "TraceSave" is not an enum
			// parameter.
			IEnumParameter param = GetTraceSaveParameter();

			// set the value (if the param exists)
			if (param != null)
			{
				param.Value = TraceWAll.State_TracesWithAllData;
			}
		}

		/// <summary>
		/// Returns null either when the system data service is unavailable or when the "TraceSave"
		/// item is not an IEnumParameter.
		/// </summary>
		protected virtual IEnumParameter GetTraceSaveParameter() 
		{
			ISystemDataService systemData = InstrumentServiceProvider.GetService<ISystemDataService>();
			if (systemData != null)
			{
				// get the data item
				return systemData["TraceSave"] as IEnumParameter;
			}
			return null;
		}

		/// <summary>
		/// Store the TraceRecall flag as having Only Traces
		/// </summary>
		protected virtual void SetTraceRecallFlag()
		{
			// Same pattern as SetTraceSaveFlag, but writes Traces_Only to "TraceRecall"; nothing
			// is done when the parameter is absent.
			IEnumParameter param = GetTraceRecallParameter();

			// set the value (if the param exists)
			if (param != null)
			{
				param.Value = TraceWOAll.Traces_Only;
			}

		}

		protected IEnumParameter GetTraceRecallParameter()
		{
			ISystemDataService systemData = InstrumentServiceProvider.GetService<ISystemDataService>();
			if (systemData != null)
			{
				// get the data item
				return systemData["TraceRecall"] as IEnumParameter;
			}
			return null;
		}


		#endregion

		/// <summary>
		/// Empty default: a page that does not override the method it uses as commit action does
		/// nothing when the browser commits.
		/// </summary>
		protected virtual void SaveFile(string path)
		{
		}

		protected virtual void RecallFile(string path)
		{
		}


		/// <summary>
		/// Describes one candidate system folder. Its natural ordering by Order, then ShortName,
		/// then Folder decides duplicates in AddToPathTable, and it is also PathTableEntrySorter's
		/// tie-break.
		/// </summary>
		protected class PathTableEntry : IComparable<PathTableEntry>
		{
			public string Folder { get; private set; }
			public string ShortName { get; private set; }
			public bool IsDefault { get; set; }

			public bool Exists { get; private set; }
			public int Order { get; private set; }

			public PathTableEntry(string path, string shortName, int order, bool isDefault = false)
			{
				// Non-empty paths become absolute before Exists is checked, so relative paths
				// resolve against the process's current directory. Empty or null paths are kept as
				// given and then rejected by AddToPathTable.
				Folder = string.IsNullOrEmpty(path) ? path : Path.GetFullPath(path);
				ShortName = shortName;
				IsDefault = isDefault;
				Order = order;

				// If the existence check throws, the error is written to Trace output and the
				// folder is treated as missing, so the entry is dropped in recall mode.
				try
				{
					// check for existance after the path name has been resolved
					Exists = Directory.Exists(Folder);
				}
				catch (Exception ex)
				{
					Trace.WriteLine(
						string.Format("{0} checking for existance of '{1}'", ex.GetType().Name, Folder) + Environment.NewLine +
						string.Format("Message: {0}", ex.Message));
					Exists = false;
				}

			}

			/// <summary>
			/// Example: a default entry with Order 5, label "SA" and a missing folder formats as
			/// "#005 - *SA[!]: " followed by the folder.
			/// </summary>
			public override string ToString()
			{
				// for debugging only
				return string.Format("#{0} - {1}{2}{3}: {4}",
					Order == int.MaxValue ? "Max" : Order.ToString("000"),
					IsDefault ? "*" : "",
					ShortName,
					Exists ? "" : "[!]",
					Folder);
			}

			//======== IComparable Interface =======

			/// <summary>
			/// Order, then shortname then path
			/// </summary>
			/// <param name="other"></param>
			/// <returns></returns>
			public int CompareTo(PathTableEntry other)
			{
				// Example: Orders 2 and 7 make the entry with 2 sort first. With equal Orders, the
				// labels are compared, and only when the labels also match are the folders
				// compared.
				int retVal = 0;

				retVal = Order.CompareTo(other.Order);
				if (retVal != 0)
				{
					return retVal;
				}

				retVal = ShortName.CompareTo(other.ShortName);
				if (retVal != 0)
				{
					return retVal;
				}

				retVal = Folder.CompareTo(other.Folder);

				return retVal;
			}

		}

		/// <summary>
		/// Defaults first,then entry comparison
		/// </summary>
		protected class PathTableEntrySorter : IComparer<PathTableEntry>
		{
			/// <summary>
			/// Example: a default entry with Order int.MaxValue still sorts before a non-default
			/// entry with Order 1, because IsDefault is compared first.
			/// </summary>
			public int Compare(PathTableEntry x, PathTableEntry y)
			{ 
				int retVal = 0;

				if (x.IsDefault == y.IsDefault)
				{
					retVal = 0;
				}
				else if (x.IsDefault && !y.IsDefault)
				{
					retVal = -1;
				}
				else
				{
					retVal = +1;
				}

				if (retVal != 0) return retVal;  // don't check any further

				return  x.CompareTo(y);
			}
		}
	}

	/// <summary>
	/// Base-level view for Save and SaveVirtual Recall Views, etc.
	/// </summary>
	internal class SaveRecallVirtualViewVM : SaveRecallBaseViewModel
	{
		#region Constructors

		/// <summary>
		/// Same exact-type guard as the base constructor; SaveVirtualViewVM skips this Initialize
		/// and reaches it through base.Initialize.
		/// </summary>
		public SaveRecallVirtualViewVM(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
			: base(viewData, parent, viewLocator, serviceContext)
		{
			if (this.GetType() == typeof(SaveRecallVirtualViewVM))
			{
				Initialize();
			}
		}
		#endregion

		#region Initialization
		protected void Initialize()
		{
			base.Initialize();

			// Sets the page name's text function to the screen-config-plus-state resource method.
			Name.GetFunction = SoftpanelResources.Methods.ScreenConfigPlusState;

		}
		#endregion

		#region Overrides

		protected override bool IsSave { get { return true; } }

		protected override SaveRecallKind FileKind { get { return SaveRecallKind.ScreenConfig; } }

		/// <summary>
		/// Replaces the application path table with a single shortcut labeled "ScreenConfig" that
		/// points at the service's screen-config directory, whether or not that folder exists.
		/// </summary>
		protected override FileBrowserShortcutCollection BuildPathList()
		{
			FileBrowserShortcutCollection systemPaths = new FileBrowserShortcutCollection();

			systemPaths.Add(FileBrowserShortcut.CreateSystemShortcut(_saveRecallService.ScreenConfigDefaultDirectory, "ScreenConfig"));

			return systemPaths;
		}

		/// <summary>
		/// Hands the configuration to the WPF service so it can fill in the last screen-plus-state
		/// save details.
		/// </summary>
		protected override void UpdateWithLastInfo(FileBrowserConfiguration fileBrowserConfiguration)
		{
			_saveRecallServiceWpf.GetLastScreenPlusStateInfo(fileBrowserConfiguration);
		}
		#endregion
	}


	/// <summary>
	/// The concrete screen-configuration save page: it adds the browser panel and a balloon text
	/// value, and commits through SaveScreenConfigToFile.
	/// </summary>
	[View(typeof(SaveVirtualView))]
	internal class SaveVirtualViewVM : SaveRecallVirtualViewVM
	{
		#region Constructors

		public SaveVirtualViewVM(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
			: base(viewData, parent, viewLocator, serviceContext)
		{
			if (this.GetType() == typeof(SaveVirtualViewVM))
			{
				Initialize();
			}
		}
		#endregion

		#region Initialization
		protected void Initialize()
		{
			base.Initialize();

			// Adds the browser child and the action value that opens it; the balloon value is set
			// once here from a resource string.
			InitializeSaveRecallPanel("VirtualViewSaveRecallPanel", "SaveVirtualViewsToFile", SoftpanelResources.Methods.SaveAs_Slider);

			var saveScreenConfigBalloonValue = new LocalStringValue("ScreenConfigBalloon");
			saveScreenConfigBalloonValue.Value = SoftpanelResources.SaveScreenConfigBalloon;
			AddValue(saveScreenConfigBalloonValue);
		}
		#endregion

		#region Overrides

		protected override bool IsSave { get { return true; } }

		/// <summary>
		/// Looks the service up again instead of using the cached fields. fullFileName is passed by
		/// ref, so any path the service writes back is the one shown in the success message.
		/// </summary>
		protected override void SaveFile(string fullFileName)
		{
			string serviceError = null;
			ISaveRecallService saveRecallService = InstrumentServiceProvider.GetService<ISaveRecallService>();
			ISaveRecallServiceWpf saveRecallServiceWpf = saveRecallService as ISaveRecallServiceWpf;

			bool success = false;
			if (saveRecallServiceWpf == null)
			{
				serviceError = "Could not find required save/recall service";
			}
			else
			{
				success = saveRecallServiceWpf.SaveScreenConfigToFile(ref fullFileName);
			}

			// A missing service gets a message box with OK; a successful save gets a box with no
			// buttons that closes after 2 seconds; a failed save shows nothing. The panel is
			// closed in all three cases.
			if (!string.IsNullOrEmpty(serviceError))
			{
				// the service is invalid.. no way to save
				DialogService.Show(new XMessageBox
				{
					Message = serviceError,
					SecondsUntilAutoClose = 2,
					Placement = Placement.Center,
					Buttons = DialogButtons.OK,
					TakeFocus = false,
				});
			}
			else if (success)
			{
				// indicate to the user that the screen configuration was saved:
				DialogService.Show(new XMessageBox
				{
					Message = fullFileName + " saved.",
					SecondsUntilAutoClose = 2,
					Placement = Placement.Center,
					Buttons = DialogButtons.None,
					TakeFocus = false,
				});
			}

			// Finally.. close out the panel
			Close();
		}
		#endregion
	}
}
