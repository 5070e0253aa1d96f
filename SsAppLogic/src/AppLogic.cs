/*
 * Sets up the shared environment that a derived application builds on: product identity from the
 * assembly, folders under roaming application data, a startup local log, saved local settings, a
 * size-limited log file and an optional translator. The constructor runs these steps in a fixed
 * order because each later step uses paths or settings made by an earlier one. It then calls the
 * initializeLogic and afterInitializedLogic hooks. SetProduct must be called before any instance
 * is built. Once built, the class offers logging helpers, text translation and form position
 * keeping, and it changes and saves the log level and locale.
 */
using Seal.Slogger;
using Seal.STranslator;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace SsAppLogic
{
	/// <summary>
	/// All of the basic setup to run both windows and service are handled here, 
	/// so add your service to the list of services.
	/// </summary>
	public abstract class AppLogic
	{
		//----------------------------------------
		// VARIABLES
		//----------------------------------------
		private Version _CurrentVersion;
		/// <summary>
		/// Full path of the log file, set by setLogger; it stays null if the logs folder cannot be
		/// created.
		/// </summary>
		protected string LogFileName;
		protected SscLogAdapter LogAdapter;

		protected SsSettings.FormPositionKeeper AppPositionKeeper;

		/// <summary>
		/// Null unless the saved locale's LCID is 1041 or a resource was included; while it is
		/// null, tr returns its input unchanged and the form hooks do nothing.
		/// </summary>
		public XmlTranslator LanguageTranslator;

		//----------------------------------------
		// PROPERTIES
		//----------------------------------------
		/// <summary>
		/// アプリケーションのアセンブリを取得する
		/// </summary>
		public Assembly AppAssembly { get; private set; }
		public Assembly SsAppLogicAssembly { get; private set; }

		public AppLocalSettings<AppLocalSetting> AppLocalSettings { get; protected set; }

		public LocalLogger LocalLog { get; protected set; }

		/// <summary>
		/// Static, so every AppLogic instance shares it; the constructor throws when it has not
		/// been set through SetProduct.
		/// </summary>
		public static ThisProduct ProductInformation { get; private set; }


		public static void SetProduct(ThisProduct product)
		{
			ProductInformation = product;
		}
		/// <summary>
		/// アプリケーションのバージョン情報を取得する
		/// </summary>
		public Version CurrentVersion
		{
			get
			{
				// Usually returns the version that setVersion cached during construction.
				return getCurrentVersion();
			}
		}

		/// <summary>
		/// 会社名を取得する
		/// </summary>
		public String Company { get; private set; }

		/// <summary>
		/// 製品名を取得する
		/// </summary>
		public String ProductName { get; protected set; }

		/// <summary>
		/// タイトル名を取得する
		/// </summary>
		public String Title
		{
			get
			{
				return (ProductName);
			}
		}

		/// <summary>
		/// 絶対パス名を取得する
		/// </summary>
		public string FullPathName { get; protected set; }

		/// <summary>
		/// 相対路を取得する
		/// </summary>
		public string PathName { get; protected set; }

		/// <summary>
		/// ファイル名を取得する
		/// </summary>
		public string FileName { get; protected set; }


		/// <summary>
		/// ファイルのノード部を取得する
		/// </summary>
		public string FileNode { get; protected set; }


        /// <summary>
        /// アプリケーションデータ保存先を取得する
        /// </summary>
        public string DataPath { get; protected set; }

        /// <summary>
        /// ログの保存パスを取得する
        /// </summary>
        public string LogPath { get; protected set; }

        /// <summary>
        /// 作業ファイル先を取得する
        /// </summary>
        public string WorkPath { get; protected set; }

		/// <summary>
		/// システムロガーを取得する
		/// </summary>
		public SscLogger Logger { get; protected set; }

		//----------------------------------------
		// CONSTRUCTORS
		//----------------------------------------
		public AppLogic(Assembly assembly
						,String company=null
						,String product=null)
		{
			if (ProductInformation==null)
			{
				throw new Exception("No product information!");
			}

			AppAssembly = assembly;
			SsAppLogicAssembly = Assembly.GetExecutingAssembly();

			// The product name falls back to the product nickname and then to "Unknown", so it is
			// never empty after this point.
			if (string.IsNullOrEmpty(product))
			{
				product = ProductInformation.ProductNickname;
			}

			if (string.IsNullOrEmpty(product))
			{
				product = "Unknown";
			}


			setVersion(assembly, company, product);

			/* ここからログ初期化 */
			String localLogFileName = Path.ChangeExtension(FullPathName, ".local_log");
			// The local log is named after the assembly path with its extension changed, so
			// Foo.exe becomes Foo.local_log.
			LocalLog = new LocalLogger(localLogFileName,Company,product);
			if (LocalLog!=null)
			{
				LocalLog.WriteLine(String.Format("{0} started", product));
			}
			/* ここまでログ初期化 */

			setAppPaths ();

			if (LocalLog!=null)
			{
				LocalLog.WriteLine(String.Format("AppDataPath : {0}", DataPath));
				LocalLog.WriteLine(String.Format("AppWorkPath : {0}", WorkPath));
			}
			// The position keeper, the local settings and the logger all combine paths with
			// DataPath, so setAppPaths must run before them.
			AppPositionKeeper = new SsSettings.FormPositionKeeper(Path.Combine(DataPath, "screen"));
			setAppLocalSetting();

			// setAppLocalSetting must come first because the logger takes its starting level from
			// the saved settings; the two numbers are passed to the adapter as its minimum and
			// maximum size.
			setLogger (0x07DC000, 0x1000000);
			if (LocalLog!=null)
			{
				LocalLog.WriteLine(String.Format("LogFile : {0}", LogFileName));
			}

			setTranslator ();

			// Both hooks are virtual calls made from this base constructor, so overrides run
			// before the body of a derived class's constructor.
			initializeLogic();

			afterInitializedLogic();
		}

		//----------------------------------------
		// METHODS
		//----------------------------------------
		private Version getCurrentVersion ()
		{
			/* まず最初はここで数字を取得 */
			if (_CurrentVersion==null)
			{
				// Caches the assembly version on first use; a failure while reading it is rethrown
				// as a general setup error.
				try
				{
					_CurrentVersion = AppAssembly.GetName().Version;
				}
				catch
				{
					throw new Exception ("AppLogic setup error!");
				}
			}
			return _CurrentVersion;
		}

		protected virtual void initializeLogic()
		{
		}

		protected virtual void afterInitializedLogic()
		{
		}

		//
		// メンバー変数に情報を保存していく
		//
		private void setVersion (Assembly assembly,String company,String product)
		{
			// CodeBase is a URI, so it is turned into a local path. For example, an assembly
			// Foo.exe in folder D gives FullPathName D\Foo.exe, PathName D, FileName Foo.exe and
			// FileNode Foo.
			String fileName = new System.Uri (assembly.CodeBase ).LocalPath;
			try
			{
				FullPathName = fileName;
				if (!String.IsNullOrEmpty (FullPathName))
				{
					PathName = Path.GetDirectoryName (FullPathName);
				}
			}
			catch
			{
				PathName = "";
			}

			AssemblyName myAssemblyName = null;
			try
			{
				myAssemblyName = assembly.GetName ();
				FileName = Path.GetFileName (fileName);
				FileNode = Path.GetFileNameWithoutExtension (FileName);
				_CurrentVersion = myAssemblyName.Version;
			}
			catch (Exception ex)
			{
				throw ex;
			}

			// The arguments are assigned first, so the properties keep them if reading the
			// attributes below throws.
			Company = company;

			ProductName = product;

			try
			{
				if (String.IsNullOrEmpty (company))
				{
					// An empty company is replaced by the AssemblyCompanyAttribute value. If that
					// attribute is absent, indexing the empty array throws, the empty catch
					// swallows the exception and Company stays as it was passed.
					object[] objCoAttr = assembly.GetCustomAttributes (typeof (AssemblyCompanyAttribute), false);
					company = ((AssemblyCompanyAttribute)objCoAttr [0]).Company;
				}
				Company = company;

				if (String.IsNullOrEmpty (product))
				{
					object[] objProdAttr = assembly.GetCustomAttributes (typeof (AssemblyProductAttribute), false);
					product = ((AssemblyProductAttribute)objProdAttr [0]).Product;
				}
				ProductName = product;
			}
			catch
			{
			}
		}

		//
		// アプリケーション用のパスを取得する
		//
		protected void setAppPaths ()
		{
			try
			{
				String dir = null;
				try
				{
					// Builds the data folder as roaming ApplicationData, then Company, then
					// FileNode, creating each level that is missing.
					dir = System.Environment.GetFolderPath (System.Environment.SpecialFolder.ApplicationData);

                    dir = dir + Path.DirectorySeparatorChar + Company;
                    if (!Directory.Exists (dir))
					{
						Directory.CreateDirectory (dir);
					}

					dir = dir + Path.DirectorySeparatorChar + FileNode;
					if (!Directory.Exists (dir))
					{
						Directory.CreateDirectory (dir);
					}
				}
				catch (Exception ex)
				{
					throw ex;
				}

				DataPath = dir;

				// WorkPath is a temp folder inside DataPath.
				String preFixPath = DataPath;
				try
				{
					preFixPath = preFixPath + Path.DirectorySeparatorChar + "temp";
					if (!Directory.Exists (preFixPath))
					{
						Directory.CreateDirectory (preFixPath);
					}
				}
				catch (Exception ex)
				{
					throw ex;
				}
				WorkPath = preFixPath;
			}
			catch (Exception ex)
			{
				// A failure is only written to the local log, so DataPath or WorkPath can be left
				// null.
				if (LocalLog!=null)
				{
				LocalLog.WriteLine(ex.Message);
				}
			}
		}

		private void setAppLocalSetting()
		{
			// Settings are read from the file app.local in DataPath. Read fills
			// AppLocalSettings.Data, which setLogger, getLcid and the Set methods then use.
			string localSettingFilename = Path.Combine(DataPath, "app.local");
			AppLocalSettings = new AppLocalSettings<AppLocalSetting>(localSettingFilename);
			AppLocalSettings.Read();
		}

		/// <summary>
		/// Build the log file path and names
		/// </summary>
    private void setLogger (int min_size, int max_size)
    {
    //Get the name of the application and folder
        LogPath = Path.Combine (DataPath, "logs");
     //Create the folder if not existing    
        try
        {
            // If the logs folder cannot be created, the method returns early and leaves
            // LogFileName and Logger unset, so the log helpers do nothing.
            if (!System.IO.Directory.Exists (LogPath))
            {
                System.IO.Directory.CreateDirectory (LogPath);
            }
        }
        catch (Exception ex)
        {
				if (LocalLog!=null)
				{
					LocalLog.WriteLine(ex.Message);
				}
            return;
        }
     //Create the log file name
        LogFileName = Path.Combine (LogPath, FileNode + ".log");
        try
        {
            // The log file is FileNode.log in the logs folder under DataPath; its starting level
            // comes from the saved options, which default to Warning.
            SscLimitLogFileAdapter adapter = new SscLimitLogFileAdapter (LogFileName, min_size, max_size);
            Logger = new SscLogger (adapter);
            Logger.LogLevel = AppLocalSettings.Data.Option.LogLevel;
        }
        catch (Exception ex)
        {
				if (LocalLog!=null)
				{
					LocalLog.WriteLine(ex.Message);
				}
            Logger= null;
        }
        return;
    }

		public void SetLogLevel(ELogLevel level)
		{
			// Applies the level to the live logger and also saves it so the next run starts with
			// it; Write also raises OnAfterWrite.
			if (Logger!=null)
			{
				Logger.LogLevel = level;
			}

			if (AppLocalSettings != null)
			{
				AppLocalSettings.Data.Option.LogLevel = level;
				AppLocalSettings.Write();
			}
		}

		public void SetLocale(ELocale locale)
		{
			// Only saves the locale; setTranslator reads the locale during construction, and the
			// translator is not rebuilt here.
			if (AppLocalSettings!=null)
			{
				AppLocalSettings.Data.Option.Locale = locale;
				AppLocalSettings.Write();
			}
		}

		public uint getLcid()
		{
			return Translator.GetLcid(AppLocalSettings.Data.Option.Locale);
		}
		private void setTranslator()
		{
			try
			{
				LanguageTranslator = null;
				// Loads the translation table embedded in this library, not in the application
				// assembly. A translator is built only when the saved locale's LCID is 1041; any
				// other locale leaves it null.
				using (Stream stream = this.SsAppLogicAssembly.GetManifestResourceStream("SsAppLogic.Files.Translations.xml"))
				{
					if (stream != null)
					{
						using (var sr_text = new StreamReader(stream))
						{
							try
							{
								uint lcid = this.getLcid();
								if (lcid==1041)
								{
									this.LanguageTranslator = new XmlTranslator(sr_text);
								}
							}
							catch (Exception ex)
							{
								this.ErrorLog("Ready to translation failed:" + ex.Message);
							}
						}
					}
				}
			}
			catch
			{
				this.LanguageTranslator = null;
			}
		}

		public String tr(String text)
		{
			if (LanguageTranslator!=null)
			{
				text = LanguageTranslator.tr(text);
			}
			return text;
		}

		/// <summary>
		/// いまは日本語だけ
		/// </summary>
		protected bool IncludeTranslationResource(uint lcid,Assembly assembly,String resource_name)
		{
			Boolean result = false;
			// Other LCIDs or a null assembly need no resource, so they count as success; a missing
			// resource stream gives false.
			if (lcid!=1041 || assembly==null)
			{
				return true;
			}

			try
			{
				using (Stream stream = assembly.GetManifestResourceStream(resource_name))
				{
					if (stream != null)
					{
						using (var sr_text = new StreamReader(stream))
						{
							try
							{
								// The first included resource creates the translator, and later
								// ones are merged into it through Include.
								if (this.LanguageTranslator == null)
								{
									this.LanguageTranslator = new XmlTranslator(sr_text);
									result = true;
								}
								else
								{
									result = this.LanguageTranslator.Include(sr_text);
								}
							}
							catch (Exception ex)
							{
								result = false;
								this.ErrorLog("Ready to translation failed:" + ex.Message);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				this.ErrorLog("Excepted to include translation file :" + ex.Message);
			}

			return result;
		}

		public void OnFormLoad(Form form, bool keep_position = false)
		{
			// The position is restored before the form is translated. OnFormClosed ends the group
			// begun here, so call the two in pairs with the same keep_position value, which also
			// decides whether the position is saved.
			if (keep_position) this.AppPositionKeeper?.Restore(form);

			this.LanguageTranslator?.beginGroup(form.Name);

			this.LanguageTranslator?.tr_controls(form);
		}

		public void OnFormClosed(Form form, bool keep_position = false)
		{
			this.LanguageTranslator?.endGroup();
			if (keep_position) AppPositionKeeper?.Regist(form);
		}

		/// <summary>
		/// The Caller attributes let the compiler fill in the calling member, file and line; each
		/// log helper does nothing when Logger is null.
		/// </summary>
		public void ErrorLog(String message, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
		{
			this.Logger?.put(message, ELogLevel.Error
				, callerMemberName, callerFilePath, callerLineNumber);
		}

		public void TraceLog(String message, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
		{
			this.Logger?.put(message, ELogLevel.Trace
				, callerMemberName, callerFilePath, callerLineNumber);
		}
		public void WarningLog(String message, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
		{
			this.Logger?.put(message, ELogLevel.Warning
				, callerMemberName, callerFilePath, callerLineNumber);
		}
		public void DebugLog(String message, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
		{
			this.Logger?.put(message, ELogLevel.Debug
				, callerMemberName, callerFilePath, callerLineNumber);
		}
		
	}
}
