/*
 * Holds the update manager's fixed settings as static readonly fields: registry key paths and
 * value names, version strings, folder paths, retry and timeout limits, a table that maps each
 * EmbeddedType to an IntegratedPackage, and a tree of EmbeddedFolder and EmbeddedFile objects that
 * lists the embedded files. C# runs static field initializers in the order they appear in the
 * text, so any field that reads another field has to sit below it; otherwise it would see null.
 * The install folder is read from the registry once through ProcessFolder and cached, and
 * ProcessPath, SetupHelperPath and the root folder's Path all reuse that one value. Each file
 * carries EmbeddedType tags, and those tags are keys in IntegratedPackages, which is how a file is
 * tied to a package entry. That entry holds an index, a GUID string, a display name and a base
 * flag.
 */
namespace UpdateManager
{
    using SetupLibrary;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// UpdateManager 使用的參數類別。
    /// </summary>
    internal class BaseParameters
    {
        // 原名稱
        internal static readonly string ProgramName = "TX Mascot";

        // Package Id
        internal static readonly string PackageId = "{3CBE43CB-C5F5-4F58-90A3-9504AED3EAA1}";

        // 機碼位置
        internal static readonly string ProgramRegSubKey = $@"SOFTWARE\BRIVERIA\{BaseParameters.ProgramName}";

        // RLS
        internal static readonly string RlsRegSubKey = @"SOFTWARE\BRIVERIA\RLSinfo\Clients";
        /// <summary>
        /// Resolves to SOFTWARE\BRIVERIA\RLSinfo\Clients\TX Mascot, the per-product subkey under
        /// the shared RLS Clients key.
        /// </summary>
        internal static readonly string RlsRegistrys = $@"{BaseParameters.RlsRegSubKey}\{BaseParameters.ProgramName}";

        // 重啟後回到使用者桌面啟動 TX Mascot
        internal static readonly string ProgramRegRelaunch = "Relaunch";
        //產品專屬UID
        internal static readonly string ProgramRegGuid = "Guid";

        //Package version
        internal static readonly string ProgramRegPV = "pv";

        // Product 目前版本號（方正格式）
        internal static readonly string ProgramRegVersion = "Version";

        // Version 欄位數量
        internal static readonly int VersionFieldCount = 3;

        // Product 目前版本號（實際格式）
        internal static readonly string ProgramCurrVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(BaseParameters.VersionFieldCount);

        // Product 基礎版號
        internal static readonly string ProgramBaseVersion = "0.0.0";

        // Product 最大版號
        internal static readonly string ProgramMaxVersion = "999.999.999";

  		//Legacy Edition version
		internal static readonly string LegacyEditionVersion = "0.0.0";

        // 核心程序名稱
        internal static readonly string ProcessName = BaseParameters.ProgramName;

        // 核心程序資料夾
        private static string process_folder = null;

        // 核心程序資料夾
        internal static string ProcessFolder
        {
            // Lazily resolves the product's install folder and caches it in process_folder.
            // ProcessPath's initializer calls this getter, so the first registry read happens
            // while the type is still initializing. If that read throws, the exception comes out
            // of type initialization, wrapped by the runtime as a TypeInitializationException.
            // After the first call, every later call returns the cached string without touching
            // the registry again. A change to InstalledDir made after that first read is therefore
            // not seen by this property for the rest of the process.
            get
            {
                // Fallback path under the folder that %ProgramW6432% expands to, then a vendor
                // segment, then ProgramName with a trailing backslash, so it ends in a separator.
                // ExpandEnvironmentVariables leaves an unknown variable's text as it is, so where
                // that variable is not set the path starts with the literal token. This string is
                // built on every call but only matters on the first one, before the cache is
                // filled. A registry value may or may not end in a separator. Path.Combine in
                // ProcessPath and SetupHelperPath handles both forms.
                var default_path = Path.Combine(Environment.ExpandEnvironmentVariables("%ProgramW6432%"), "BRIVERIA", $@"{BaseParameters.ProgramName}\");
                // The null check is the whole caching rule, so a stored empty string also counts
                // as cached and is not looked up again. The ?? covers a missing registry value,
                // and the second argument to Converter.ToString gives one more fallback. For
                // example, with no InstalledDir value the result is default_path itself. With
                // InstalledDir set to a custom folder, that folder's text is stored and returned
                // from then on.
                if (BaseParameters.process_folder == null)
                {
                    // InstalledDir under the product key takes priority; default_path stands in
                    // when it is absent, as Converter.ToString turns null into an empty string.
                    BaseParameters.process_folder = Converter.ToString(Registry.Get(BaseParameters.ProgramRegSubKey, "InstalledDir") ?? default_path, default_path);
                }

                // Returns the single cached value. ProcessPath, SetupHelperPath and
                // EmbeddedFolder_Root.Path are all built from it during type initialization, so
                // they agree with each other and with later callers. For example, if the registry
                // names D:\Apps\X, then ProcessPath becomes D:\Apps\X combined with ProcessName
                // plus ".exe". SetupHelperPath becomes the same folder combined with Setup.exe,
                // and the root folder's Path is D:\Apps\X itself.
                return BaseParameters.process_folder;
            }
        }

        // 核心程序路徑
        internal static readonly string ProcessPath = Path.Combine(BaseParameters.ProcessFolder, $@"{BaseParameters.ProcessName}.exe");

        // 視窗名稱長度
        internal static readonly int WindowNameCount = 1024;

        // 遊戲模式視窗名稱
        internal static readonly string WindowName = "BRIVERIAMascot";

        // 回退使用資料夾
        internal static readonly string RollbackFolder = Path.Combine(Path.GetTempPath(), $@"{BaseParameters.ProcessName} Update\");

        // 共用 AC 資料夾
        internal static readonly string ACLibFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"BRIVERIA\GamingCenterLib\");

        // 延伸檔案資料夾
        internal static readonly string ExtFolder = Path.Combine(Path.GetTempPath(), $@"{BaseParameters.ProcessName} Extension\");

        // 手動更新的啟動參數
        internal static readonly string ManualUpdateArg = "-m";

        // 手動更新的啟動器檔名
        internal static readonly string ManualUpdateLauncherName = "MLauncher.exe";

        // 手動更新的啟動器啟動參數
        internal static readonly string ManualUpdateLauncherArg = "/ManualUpdate";

        // DeElevate 機碼
        internal static readonly string ProgramRegDeElevate = "DeElevate";

        // FindWindow 間隔（毫秒）
        internal static readonly int findWindowInter = 500;

        // FindWindow 重試次數
        internal static readonly int findWindowRetry = 10;

        // 關閉視窗等待時間（毫秒）
        internal static readonly int timeOutCloseWindow = 1000 * 10;

        // 退出程序等待時間（毫秒）
        internal static readonly int timeOutExitProcess = 1000 * 20;

        // StartProcess 間隔（毫秒）
        internal static readonly int startProcInter = 500;

        // StartProcess 重試次數
        internal static readonly int startProcRetry = 10;

        // 使用紀錄 - 最後活動（Tick）
        internal static readonly string ProgramRegLastActive = "LastActive";

        // 使用紀錄 - 最後收集（Tick）
        internal static readonly string ProgramRegLastColl = "LastColl";

        // 使用紀錄 - 沉睡狀態是否收集（bool）
        internal static readonly string ProgramRegStupColl = "StupColl";

        // 不活躍狀態門檻（秒）(90 days = 7776000 seconds)
        internal static readonly int InactiveThreshold = 7776000;

        // 設定輔助程式路徑
        internal static readonly string SetupHelperPath = Path.Combine(BaseParameters.ProcessFolder, "Setup.exe");

        // 整合套件二進位
        internal static readonly IntegratedPackages IntegratedPackages = new IntegratedPackages(new Dictionary<EmbeddedType, IntegratedPackage>
        {
            { EmbeddedType.Installer1, new IntegratedPackage(1, PackageId, $@"{BaseParameters.ProgramName} Package", null, isBase: true) },
            { EmbeddedType.Installer2, new IntegratedPackage(1, PackageId, $@"{BaseParameters.ProgramName} Package", null, isBase: true) },
            { EmbeddedType.Transition, new IntegratedPackage(1, PackageId, $@"{BaseParameters.ProgramName} Package", null, isBase: true) },
            { EmbeddedType.Package, new IntegratedPackage(1, PackageId, $@"{BaseParameters.ProgramName} Package", null, isBase: false) },
            { EmbeddedType.Config, new IntegratedPackage(2, "{9804D713-6005-4A55-82D3-8398597F782F}", $@"{BaseParameters.ProgramName} Config", null, isBase: false) },
            { EmbeddedType.ImageBasic, new IntegratedPackage(3, "{BCF03E00-0F58-473D-8691-E140EAEC7178}", $@"{BaseParameters.ProgramName} Image Basic", null, isBase: false) },
            { EmbeddedType.ImageEvent, new IntegratedPackage(4, "{2936B094-C01C-46CF-B8B9-2C95CBFC3575}", $@"{BaseParameters.ProgramName} Image Event", null, isBase: false) },
            { EmbeddedType.ImageISit, new IntegratedPackage(5, "{54D22871-A046-432C-BFA6-D75067EF53CB}", $@"{BaseParameters.ProgramName} Image ISit", null, isBase: false) },
            { EmbeddedType.ImageIStand, new IntegratedPackage(6, "{A20A1D04-77DB-4BEE-9AF9-BADC8B185B1B}", $@"{BaseParameters.ProgramName} Image IStand", null, isBase: false) },
            { EmbeddedType.ImageRSit, new IntegratedPackage(7, "{94D373D2-5478-4F89-AFA0-4C932DB81DEA}", $@"{BaseParameters.ProgramName} Image RSit", null, isBase: false) },
            { EmbeddedType.ImageRStand, new IntegratedPackage(8, "{145C1BBB-8574-4757-8076-19631DA8F425}", $@"{BaseParameters.ProgramName} Image RStand", null, isBase: false) },
            { EmbeddedType.ImageFNewYear, new IntegratedPackage(9, "{41208167-A20D-4D87-8B68-AAC6B08B3D72}", $@"{BaseParameters.ProgramName} Image FNewYear", null, isBase: false) },
            { EmbeddedType.ImageStatic, new IntegratedPackage(10, "{6B556C3A-D711-4977-915F-E788A66687B7}", $@"{BaseParameters.ProgramName} Image Static", null, isBase: false) },
            { EmbeddedType.SoundAlarm, new IntegratedPackage(11, "{DD439D54-EB34-4E71-90C2-7917A58E5746}", $@"{BaseParameters.ProgramName} Sound Alarm", null, isBase: false) },
            { EmbeddedType.ImageFLantern, new IntegratedPackage(12, "{FB67FA22-69A6-4984-BB7E-F703C0DC10AA}", $@"{BaseParameters.ProgramName} Image FLantern", null, isBase: false) },
            { EmbeddedType.ImageSimple, new IntegratedPackage(13, "{1CE34203-59DE-499F-99D4-201B5357167B}", $@"{BaseParameters.ProgramName} Image Simple", null, isBase: false) },
            { EmbeddedType.ImageWalkAround, new IntegratedPackage(14, "{D68C55A8-B6DE-48DB-99EB-FEE241094EBF}", $@"{BaseParameters.ProgramName} Image WalkAround", null, isBase: false) },
            { EmbeddedType.ImageFLabor, new IntegratedPackage(15, "{B471F6DE-1426-454B-957E-80CE17724F17}", $@"{BaseParameters.ProgramName} Image FLabor", null, isBase: false) },
            { EmbeddedType.ImageFChildren, new IntegratedPackage(16, "{EC2F31DE-C377-45E6-8B85-3F42168B8319}", $@"{BaseParameters.ProgramName} Image FChildren", null, isBase: false) },
            { EmbeddedType.ImageFDragonBoat, new IntegratedPackage(17, "{661816E7-DC56-4603-80AE-F63636D887E5}", $@"{BaseParameters.ProgramName} Image FDragonBoat", null, isBase: false) },
            { EmbeddedType.ImageFChineseValentines, new IntegratedPackage(18, "{243F07FF-136F-4967-B28E-6335228F6273}", $@"{BaseParameters.ProgramName} Image FChineseValentines", null, isBase: false) },
            { EmbeddedType.ImageFMoon, new IntegratedPackage(19, "{A72330B8-8C2B-4C76-B2F4-FE2B2BF58A12}", $@"{BaseParameters.ProgramName} Image FMoon", null, isBase: false) },
            { EmbeddedType.MemeGenerator, new IntegratedPackage(20, "{8C5B90C7-25A2-42A4-8CE2-7AD82BA7F50F}", $@"{BaseParameters.ProgramName} Meme Generator", null, isBase: false) },
            { EmbeddedType.ImageFeed, new IntegratedPackage(21, "{7CD8ACE6-8B4F-4362-A9EB-68EC84A1F15F}", $@"{BaseParameters.ProgramName} Image Feed", null, isBase: false) },
			{ EmbeddedType.SpotDifference, new IntegratedPackage(22, "{75FD168C-AAC3-4CDB-ADA7-41EB2069FD12}", $@"{BaseParameters.ProgramName} Spot Difference", null, isBase: false) },
			{ EmbeddedType.ImageGame, new IntegratedPackage(23, "{D7434BAB-E11E-4C6A-89E3-D9B342EB9B95}", $@"{BaseParameters.ProgramName} Image Game", null, isBase: false) },
            { EmbeddedType.SpotDifference2, new IntegratedPackage(24, "{52AC80FC-F9CF-450F-B46E-6737FDC809E0}", $@"{BaseParameters.ProgramName} Spot Difference 2", null, isBase: false) },
			{ EmbeddedType.ImageWhackAMole, new IntegratedPackage(25, "{E6DD4D4E-7CEE-4FD2-8C64-54A2A29AA8A2}", $@"{BaseParameters.ProgramName} Image WhackAMole", null, isBase: false) },
            { EmbeddedType.Character, new IntegratedPackage(26, "{B392B960-BE3A-4F4B-82C5-F2992938BDB8}", $@"{BaseParameters.ProgramName} Character", null, isBase: false) },
            { EmbeddedType.RogMessageService, new IntegratedPackage(27, "{D4CF5399-EAF6-4C8D-8031-61EA4AB8CA5D}", "ROG Message Service", null, isBase: false) },
            { EmbeddedType.ImageISomething, new IntegratedPackage(28, "{62F82D83-09F5-4BBC-9D40-1A51425D93FA}", $@"{BaseParameters.ProgramName} Image ISomething", null, isBase: false) },
        }, BaseParameters.ProgramName);

        // 已淘汰整合套件二進位
        internal static readonly IntegratedPackages DeprecatedPackages = new IntegratedPackages(new Dictionary<EmbeddedType, IntegratedPackage>
        {
        }, BaseParameters.ProcessName);

        // Ultimate 套件二進位
        internal static readonly List<EmbeddedType> UltimateEditionPackages = new List<EmbeddedType>
        {

        };

        // 內嵌資源專用
        internal static readonly string EmbeddedSourcePrefix = "UpdateManager.Source";
        /// <summary>
        /// A second fixed prefix next to EmbeddedSourcePrefix. Both begin with the namespace name
        /// UpdateManager followed by one more dotted segment. Nothing in this class builds them
        /// from the namespace or from the folder tree below. Renaming the namespace, or renaming
        /// the Source folder object, therefore leaves these two strings unchanged, and they must be
        /// edited separately.
        /// </summary>
        internal static readonly string EmbeddedServicePrefix = "UpdateManager.Service";
        /// <summary>
        /// English dialog content. It holds three XAML files, each tagged with Config plus
        /// Transition and Installer1. In IntegratedPackages, Config maps to index 2 with its own
        /// GUID. Transition and Installer1 both map to index 1 with PackageId and isBase true, so
        /// each file belongs to the config package and to both base entries. The same three file
        /// names repeat in the zh-CN and zh-TW folders. The enclosing folder name is the only thing
        /// that tells the copies apart, so the three language folder names must stay distinct.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_Data_DialogContent_en
                        = new EmbeddedFolder("en")
                        {
                            Files = new List<EmbeddedFile>
                            {
                                new EmbeddedFile("DialogContent_EnableUpdate_1.xaml", new[] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("DialogContent_EnableUpdate_2.xaml", new[] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("DialogContent_EnableUpdate_3.xaml", new[] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                            }
                        };
        /// <summary>
        /// Simplified Chinese copy of the dialog content folder. Its file names and tags match the
        /// English folder one for one, and only the folder name passed to the constructor differs.
        /// This field has to stay above EmbeddedFolder_Data_DialogContent. That composite reads
        /// this field in its own initializer, and a field declared below it would still be null at
        /// that moment, leaving a null entry in the tree.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_Data_DialogContent_zh_CN
                        = new EmbeddedFolder("zh-CN")
                        {
                            Files = new List<EmbeddedFile>
                            {
                                new EmbeddedFile("DialogContent_EnableUpdate_1.xaml", new[] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("DialogContent_EnableUpdate_2.xaml", new[] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("DialogContent_EnableUpdate_3.xaml", new[] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                            }
                        };
        /// <summary>
        /// Traditional Chinese copy of the dialog content folder, with the same three XAML names
        /// and the same three tags as the other two languages. When a fourth dialog file is added,
        /// it has to be added to all three language folders, since each folder lists its files
        /// separately. A file left out of one language simply has no EmbeddedFile entry there.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_Data_DialogContent_zh_TW
                        = new EmbeddedFolder("zh-TW")
                        {
                            Files = new List<EmbeddedFile>
                            {
                                new EmbeddedFile("DialogContent_EnableUpdate_1.xaml", new[] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("DialogContent_EnableUpdate_2.xaml", new[] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("DialogContent_EnableUpdate_3.xaml", new[] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                            }
                        };
        /// <summary>
        /// Action assemblies, listed as EmbeddedFile entries and grouped by their first tag. That
        /// tag picks the IntegratedPackage, and it does not always match the file name.
        /// IntroWindow_1 is tagged ImageBasic along with Basic_1 to Basic_14, which makes 15 files.
        /// FChristmas_1 is tagged ImageFNewYear, and both MiniGamePreview and STD files are tagged
        /// ImageGame. The WhackAMole files are numbered 5 to 10, and EatSomething and HideSomething
        /// share ImageISomething. Every entry here also carries Transition and Installer1. When
        /// adding a file, choose the tag for the package it should ship in, not by its name.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_Image_Dll
                        = new EmbeddedFolder("Image_Dll")
                        {
                            Files = new List<EmbeddedFile>
                            {
                                new EmbeddedFile("Basic_1.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Basic_2.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Basic_3.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Basic_4.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Basic_5.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Basic_6.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Basic_7.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Basic_8.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Basic_9.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Basic_10.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Basic_11.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Basic_12.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Basic_13.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Basic_14.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("IntroWindow_1.dll", new[] { EmbeddedType.ImageBasic, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("Event_1.dll", new[] { EmbeddedType.ImageEvent, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Event_2.dll", new[] { EmbeddedType.ImageEvent, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Event_3.dll", new[] { EmbeddedType.ImageEvent, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Event_4.dll", new[] { EmbeddedType.ImageEvent, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Event_5.dll", new[] { EmbeddedType.ImageEvent, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Event_6.dll", new[] { EmbeddedType.ImageEvent, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Event_7.dll", new[] { EmbeddedType.ImageEvent, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("InteractiveSit_1.dll", new[] { EmbeddedType.ImageISit, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("InteractiveStand_1.dll", new[] { EmbeddedType.ImageIStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("InteractiveStand_2.dll", new[] { EmbeddedType.ImageIStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("InteractiveStand_3.dll", new[] { EmbeddedType.ImageIStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("InteractiveStand_4.dll", new[] { EmbeddedType.ImageIStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("InteractiveStand_5.dll", new[] { EmbeddedType.ImageIStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("InteractiveStand_6.dll", new[] { EmbeddedType.ImageIStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("InteractiveStand_7.dll", new[] { EmbeddedType.ImageIStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("InteractiveStand_8.dll", new[] { EmbeddedType.ImageIStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("InteractiveStand_9.dll", new[] { EmbeddedType.ImageIStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("InteractiveStand_10.dll", new[] { EmbeddedType.ImageIStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("InteractiveStand_11.dll", new[] { EmbeddedType.ImageIStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("RandomSit_1.dll", new[] { EmbeddedType.ImageRSit, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("RandomSit_2.dll", new[] { EmbeddedType.ImageRSit, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("RandomSit_3.dll", new[] { EmbeddedType.ImageRSit, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("RandomSit_4.dll", new[] { EmbeddedType.ImageRSit, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("RandomStand_1.dll", new[] { EmbeddedType.ImageRStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("RandomStand_2.dll", new[] { EmbeddedType.ImageRStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("RandomStand_3.dll", new[] { EmbeddedType.ImageRStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("RandomStand_4.dll", new[] { EmbeddedType.ImageRStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("RandomStand_5.dll", new[] { EmbeddedType.ImageRStand, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("FNewYear_1.dll", new[] { EmbeddedType.ImageFNewYear, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("FNewYear_2.dll", new[] { EmbeddedType.ImageFNewYear, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("FNewYear_3.dll", new[] { EmbeddedType.ImageFNewYear, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("FNewYear_4.dll", new[] { EmbeddedType.ImageFNewYear, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("FChristmas_1.dll", new[] { EmbeddedType.ImageFNewYear, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("FLantern_1.dll", new[] { EmbeddedType.ImageFLantern, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("FLantern_2.dll", new[] { EmbeddedType.ImageFLantern, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("Simple_1.dll", new[] { EmbeddedType.ImageSimple, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Simple_2.dll", new[] { EmbeddedType.ImageSimple, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Simple_3.dll", new[] { EmbeddedType.ImageSimple, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Simple_4.dll", new[] { EmbeddedType.ImageSimple, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Simple_5.dll", new[] { EmbeddedType.ImageSimple, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Simple_6.dll", new[] { EmbeddedType.ImageSimple, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Simple_7.dll", new[] { EmbeddedType.ImageSimple, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Simple_8.dll", new[] { EmbeddedType.ImageSimple, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Simple_9.dll", new[] { EmbeddedType.ImageSimple, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("WalkAround_1.dll", new[] { EmbeddedType.ImageWalkAround, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("WalkAround_2.dll", new[] { EmbeddedType.ImageWalkAround, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("WalkAround_3.dll", new[] { EmbeddedType.ImageWalkAround, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("WalkAround_4.dll", new[] { EmbeddedType.ImageWalkAround, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("WalkAround_5.dll", new[] { EmbeddedType.ImageWalkAround, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("WalkAround_6.dll", new[] { EmbeddedType.ImageWalkAround, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("FLabor_1.dll", new[] { EmbeddedType.ImageFLabor, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("FLabor_2.dll", new[] { EmbeddedType.ImageFLabor, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("FChildren_1.dll", new[] { EmbeddedType.ImageFChildren, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("FChildren_2.dll", new[] { EmbeddedType.ImageFChildren, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("FDragonBoat_1.dll", new[] { EmbeddedType.ImageFDragonBoat, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("FDragonBoat_2.dll", new[] { EmbeddedType.ImageFDragonBoat, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("FChineseValentines_1.dll", new[] { EmbeddedType.ImageFChineseValentines, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("FChineseValentines_2.dll", new[] { EmbeddedType.ImageFChineseValentines, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("FMoon_1.dll", new[] { EmbeddedType.ImageFMoon, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("FMoon_2.dll", new[] { EmbeddedType.ImageFMoon, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("Feed_1.dll", new[] { EmbeddedType.ImageFeed, EmbeddedType.Transition, EmbeddedType.Installer1 }),

								new EmbeddedFile("MiniGamePreview_1.dll", new[] { EmbeddedType.ImageGame, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("MiniGamePreview_2.dll", new[] { EmbeddedType.ImageGame, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("STD_1.dll", new[] { EmbeddedType.ImageGame, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("STD_2.dll", new[] { EmbeddedType.ImageGame, EmbeddedType.Transition, EmbeddedType.Installer1 }),

								new EmbeddedFile("WAM_5.dll", new[] { EmbeddedType.ImageWhackAMole, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("WAM_6.dll", new[] { EmbeddedType.ImageWhackAMole, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("WAM_7.dll", new[] { EmbeddedType.ImageWhackAMole, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("WAM_8.dll", new[] { EmbeddedType.ImageWhackAMole, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("WAM_9.dll", new[] { EmbeddedType.ImageWhackAMole, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("WAM_10.dll", new[] { EmbeddedType.ImageWhackAMole, EmbeddedType.Transition, EmbeddedType.Installer1 }),

                                new EmbeddedFile("EatSomething_1.dll", new[] { EmbeddedType.ImageISomething, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("EatSomething_2.dll", new[] { EmbeddedType.ImageISomething, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("EatSomething_3.dll", new[] { EmbeddedType.ImageISomething, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("HideSomething_1.dll", new[] { EmbeddedType.ImageISomething, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("HideSomething_2.dll", new[] { EmbeddedType.ImageISomething, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("HideSomething_3.dll", new[] { EmbeddedType.ImageISomething, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                            }
                        };
        /// <summary>
        /// Alarm sounds: two WAV files tagged SoundAlarm, which maps to index 11 in
        /// IntegratedPackages, plus the two base tags. It sits under EmbeddedFolder_Sound, which
        /// lists it before Voice. Like the other leaf folders, it has no Path of its own, so its
        /// location comes from its place under Sound in the tree rooted at EmbeddedFolder_Root.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_Alarm
                        = new EmbeddedFolder("Alarm")
                        {
                            Files = new List<EmbeddedFile>
                            {
                                new EmbeddedFile("Alarm1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Alarm2.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                            }
                        };
        /// <summary>
        /// Voice clips: 19 WAV files. All of them are tagged SoundAlarm, like the two files in the
        /// Alarm folder, so one package entry covers both Sound subfolders. The tags group files by
        /// package rather than by folder. A new voice file meant for a different package would need
        /// a different first tag. Putting it in a different folder would not change which package
        /// it belongs to.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_Voice
                        = new EmbeddedFolder("Voice")
                        {
                            Files = new List<EmbeddedFile>
                            {
                                new EmbeddedFile("Bow1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Bow2.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Charging1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Cute1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("FullPower1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("HitTheWall1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("LowPower1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("OClock1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Play1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Play2.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Ramen1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Ramen2.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Read1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Sit_Interactive1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Sit_Interactive2.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Stand1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Tea1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("WalkAround_Left1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("WalkAround_Right1.wav", new[] { EmbeddedType.SoundAlarm, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                            }
                        };
        /// <summary>
        /// Meme generator source, a single zip tagged MemeGenerator, which is index 20 in
        /// IntegratedPackages, plus the two base tags. It is nested under EmbeddedFolder_Source, so
        /// it is one level below Root rather than directly under it. That composite is declared
        /// further down and reads this field, which is why this field must stay above it.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_MemeGenerator
                        = new EmbeddedFolder("MemeGenerator")
                        {
                            Files = new List<EmbeddedFile>
                            {
                                new EmbeddedFile("Basic.zip", new[] { EmbeddedType.MemeGenerator, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                            }
                        };
        /// <summary>
        /// The folder name passed in is "SpotTheDifference", which differs from the field name. The
        /// files come in triples, a preview PNG, an episode DLL and an episode JSON, for episodes 1
        /// to 10. Episodes 1 to 9 are tagged SpotDifference, index 22. Episode 10 is tagged
        /// SpotDifference2, index 24. One folder therefore feeds two separate package entries. An
        /// eleventh episode would need all three of its files added, each with the same chosen tag.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_SpotDifference
                        = new EmbeddedFolder("SpotTheDifference")
                        {
                            Files = new List<EmbeddedFile>
                            {
                                new EmbeddedFile("mini1.png", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Episode1.dll", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("EpisodeDefine1.json", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("mini2.png", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Episode2.dll", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("EpisodeDefine2.json", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("mini3.png", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Episode3.dll", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("EpisodeDefine3.json", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("mini4.png", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Episode4.dll", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("EpisodeDefine4.json", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("mini5.png", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Episode5.dll", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("EpisodeDefine5.json", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("mini6.png", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Episode6.dll", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("EpisodeDefine6.json", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("mini7.png", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Episode7.dll", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("EpisodeDefine7.json", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("mini8.png", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Episode8.dll", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("EpisodeDefine8.json", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("mini9.png", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Episode9.dll", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("EpisodeDefine9.json", new[] { EmbeddedType.SpotDifference, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("mini10.png", new[] { EmbeddedType.SpotDifference2, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Episode10.dll", new[] { EmbeddedType.SpotDifference2, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("EpisodeDefine10.json", new[] { EmbeddedType.SpotDifference2, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                            }
                        };
        /// <summary>
        /// Character data, a single zip tagged Character, which is index 26, plus the two base
        /// tags. It is the third child of EmbeddedFolder_Source. Like the other leaf folders here,
        /// it has to be declared above that composite so the reference is not null when Source's
        /// initializer runs.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_Character
                        = new EmbeddedFolder("Character")
                        {
                            Files = new List<EmbeddedFile>
                            {
                                new EmbeddedFile("Character_1.zip", new[] { EmbeddedType.Character, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                            }
                        };
        /// <summary>
        /// A grouping folder with subfolders only and no Files list. It nests the three language
        /// folders, which must keep their declaration order above this line. This folder is in turn
        /// listed inside EmbeddedFolder_Data, so the chain is Root, then Data, then DialogContent,
        /// then a language folder. Any change in where a dialog file sits in the tree has to be
        /// made by moving these object references.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_Data_DialogContent
                        = new EmbeddedFolder("DialogContent")
                        {
                            Folders = new List<EmbeddedFolder>
                            {
                                EmbeddedFolder_Data_DialogContent_en,
                                EmbeddedFolder_Data_DialogContent_zh_CN,
                                EmbeddedFolder_Data_DialogContent_zh_TW,
                            }
                        };
        /// <summary>
        /// A grouping folder named "Action" whose only child is the assembly folder "Image_Dll". It
        /// adds no files, only a level in the tree. It is the first entry in EmbeddedFolder_Root's
        /// Folders list, and it relies on EmbeddedFolder_Image_Dll being fully built before this
        /// initializer reads it.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_Action
                        = new EmbeddedFolder("Action")
                        {
                            Folders = new List<EmbeddedFolder>
                            {
                                EmbeddedFolder_Image_Dll,
                            }
                        };
        /// <summary>
        /// A grouping folder "Sound" that holds the Alarm and Voice folders in that order. Every
        /// file under it is tagged SoundAlarm, so this whole branch maps to package index 11 and
        /// the two base entries. Both child fields are declared above this line, which they must be
        /// for the references to be non-null.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_Sound
                        = new EmbeddedFolder("Sound")
                        {
                            Folders = new List<EmbeddedFolder>
                            {
                                EmbeddedFolder_Alarm,
                                EmbeddedFolder_Voice,
                            }
                        };
        /// <summary>
        /// Static images: 17 PNG files under the folder name "StaticImage", all tagged ImageStatic,
        /// which is index 10. Unlike the other content folders, it is a direct child of Root with
        /// no grouping folder in between. Its files are numbered Static1 to Static17 with no gaps,
        /// and a new image needs its own entry added here.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_Static
                        = new EmbeddedFolder("StaticImage")
                        {
                            Files = new List<EmbeddedFile>
                            {
                                new EmbeddedFile("Static1.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static2.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static3.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static4.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static5.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static6.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static7.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static8.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static9.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static10.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static11.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static12.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static13.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static14.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static15.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static16.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Static17.png", new[] { EmbeddedType.ImageStatic, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                            }
                        };
        /// <summary>
        /// The Data folder holds both a subfolder and files. The subfolder is DialogContent, and
        /// the files are four JSON configs, all tagged Config. The Config package is spread across
        /// the tree: these JSON files, the XAML files in each language folder, and
        /// CustomizeConfig.json listed directly under Root all carry the Config tag. Anything
        /// grouped by Config therefore gathers files from three different depths.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_Data
                        = new EmbeddedFolder("Data")
                        {
                            Folders = new List<EmbeddedFolder>
                            {
                                EmbeddedFolder_Data_DialogContent,
                            },
                            Files = new List<EmbeddedFile>
                            {
                                new EmbeddedFile("DialogContentConfig_en.json", new[] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("DialogContentConfig_zh-tw.json", new[] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("DialogContentConfig_zh-cn.json", new[] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("DCConfig.json", new[] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                            }
                        };
        /// <summary>
        /// A grouping folder "Source" with three children: MemeGenerator, SpotTheDifference and
        /// Character. It has no files of its own. Its name matches the last segment of
        /// EmbeddedSourcePrefix, but this class does not link the two. Changing one leaves the
        /// other as it is.
        /// </summary>
        private static readonly EmbeddedFolder EmbeddedFolder_Source
                        = new EmbeddedFolder("Source")
                        {
                            Folders = new List<EmbeddedFolder>
                            {
                                EmbeddedFolder_MemeGenerator,
                                EmbeddedFolder_SpotDifference,
                                EmbeddedFolder_Character
                            }
                        };
        /// <summary>
        /// The top of the install tree and one of three folders here with an explicit Path. That
        /// Path is the cached ProcessFolder, and the nested folders carry no Path. Three files are
        /// tagged only Package and Transition, without Installer1: the icon, Launcher.exe and
        /// Setup.exe. The executable entry's name equals ProcessName plus ".exe", and Setup.exe
        /// matches SetupHelperPath, so ProcessPath and SetupHelperPath point at files listed here
        /// only while these names stay in step. CustomizeConfig.json is the one Root file tagged
        /// Config rather than Package.
        /// </summary>
        internal static readonly EmbeddedFolder EmbeddedFolder_Root
                        = new EmbeddedFolder("Root")
                        {
                            Path = BaseParameters.ProcessFolder,
                            Folders = new List<EmbeddedFolder>
                            {
                                EmbeddedFolder_Action,
                                EmbeddedFolder_Sound,
                                EmbeddedFolder_Static,
                                EmbeddedFolder_Data,
                                EmbeddedFolder_Source
                            },
                            Files = new List<EmbeddedFile>()
                            {
                                new EmbeddedFile("TX Mascot.ico", new [] { EmbeddedType.Package, EmbeddedType.Transition}),
                                new EmbeddedFile("Launcher.exe", new [] { EmbeddedType.Package, EmbeddedType.Transition}),
                                new EmbeddedFile("Setup.exe", new [] { EmbeddedType.Package, EmbeddedType.Transition }),
                                new EmbeddedFile("TXControl.dll", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("TX Mascot.exe", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Open Source Licenses.txt", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("CustomizeConfig.json", new [] { EmbeddedType.Config, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("AlarmClock_Chime.dll", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("ATK.dll", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("AutoMapper.dll", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("CIPModule.dll", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("FanSpeed.dll", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("ForegroundProcess.dll", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Microsoft.Toolkit.Uwp.Notifications.dll", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Newtonsoft.Json.dll", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("PowerNotifyLibrary.dll", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("System.ValueTuple.dll", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("XamlAnimatedGif.dll", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                                new EmbeddedFile("Microsoft.Xaml.Behaviors.dll", new [] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                            }
                        };
        /// <summary>
        /// Shared library folder with Path set to ACLibFolder, which sits under the common
        /// application data folder. It lists TXControl.dll with the same tags as the TXControl.dll
        /// entry in Root. The same file name therefore appears in two trees with different target
        /// paths, and an edit to one entry's tags has to be repeated in the other to keep them
        /// matched.
        /// </summary>
        internal static readonly EmbeddedFolder EmbeddedFolder_ACLib
                        = new EmbeddedFolder("ACLib")
                        {
                            Path = ACLibFolder,
                            Files = new List<EmbeddedFile>
                            {
                                new EmbeddedFile("TXControl.dll", new[] { EmbeddedType.Package, EmbeddedType.Transition, EmbeddedType.Installer1 }),
                            }
                        };
        /// <summary>
        /// Extension files, with Path set to ExtFolder under the temp folder. The first entry is
        /// the only file in this class tagged Installer2, and it has no Transition tag. The second
        /// entry is the only one here that uses the three-argument constructor, with an extra
        /// "job=install" string between its name and its tags. It is tagged with the package at
        /// index 27 along with Installer1 and Transition.
        /// </summary>
        internal static readonly EmbeddedFolder EmbeddedFolder_Extension
                        = new EmbeddedFolder("Extension")
                        {
                            Path = ExtFolder,
                            Files = new List<EmbeddedFile>
                            {
                                new EmbeddedFile("UserLauncher.exe", new[] {EmbeddedType.Installer1, EmbeddedType.Installer2 }),
                                new EmbeddedFile("ROGMessageService Installer.exe", "job=install", new[] {EmbeddedType.Installer1, EmbeddedType.RogMessageService, EmbeddedType.Transition}),
                            }
                        };
    }
}
