/*
 * Builds a table of Windows privacy, Explorer and system tweaks, where each entry pairs a Feature
 * with registry changes that carry a desired and an original value, plus optional build bounds.
 * The constructor first turns privileges on through Permissions and then calls initFeatures.
 * initFeatures fills actionObjects synchronously with the registry-backed entries, then starts a
 * worker thread that appends one Feature.APP entry per package reported by Pshell and raises
 * initdone. The preset lists defaultFeatures, paranoidFeatures and windowsDefault are plain
 * Feature lists. A Feature can own two entries in actionObjects, split at a build bound, so one
 * preset item can match more than one entry. The finalizer turns privileges off again and empties
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Threading;

namespace W10AntiSpyDll
{
  /// <summary>
  /// All state is per instance: each object runs initFeatures once from its constructor, so every
  /// instance gets its own actionObjects list and starts its own package-listing thread.
  /// </summary>
  public class W10AntiSpy
  {
    /// <summary>
    /// Field-like event backed by a multicast delegate, so several handlers can subscribe; when the
    /// worker thread raises it, they all run one after another on that thread, in the order they
    /// were added.
    /// </summary>
    public event EventHandler initdone;

    /// <summary>
    /// Features left out of the lite version; it starts empty and is filled outside this file.
    /// </summary>
    public List<Feature> forLiteVersionDisabled = new List<Feature>();

    /// <summary>
    /// Preset used by the default profile; every entry must also appear in actionObjects or the
    /// preset selects nothing.
    /// </summary>
    public List<Feature> defaultFeatures = new List<Feature>()
    {
      Feature.telemetry,
      Feature.OOBE,
      Feature.commercialID,
      Feature.feedbackTimes,
      Feature.diagtrackService,
      Feature.onlineSpeechPrivacy,
      Feature.recognireMe,
      Feature.denyuncoupled,
      Feature.appBackground,
      Feature.generalAppDiagnostic,
      Feature.inventorycollector
    };

    /// <summary>
    /// Paranoid preset is a superset of defaultFeatures plus per-app and global permission denials;
    /// onlineSpeechPrivacy is listed twice, so code using this list should expect duplicates.
    /// </summary>
    public List<Feature> paranoidFeatures = new List<Feature>
    {
      Feature.telemetry,
      Feature.OOBE,
      Feature.commercialID,
      Feature.feedbackTimes,
      Feature.diagtrackService,
      Feature.onlineSpeechPrivacy,
      Feature.recognireMe,
      Feature.denyuncoupled,
      Feature.appBackground,
      Feature.generalAppDiagnostic,
      Feature.inventorycollector,
      Feature.positionUser,
      Feature.position,
      Feature.appCam,
      Feature.generalCam,
      Feature.appMicro,
      Feature.generalMicro,
      Feature.contactsAccess,
      Feature.contactsAppaccess,
      Feature.appTracking,
      Feature.suggestedApps,
      Feature.onlineSpeechPrivacy,
      Feature.CalendarInGeneral,
      Feature.appCalendar,
      Feature.generalmmssms,
      Feature.appdeniesmsmms,
      Feature.generalNotifications,
      Feature.appNotifications,
      Feature.generalAccountInfo,
      Feature.appAccountInfo,
      Feature.generalCallList,
      Feature.appCallList,
      Feature.generalTelephone,
      Feature.appTelephone,
      Feature.generalTasks,
      Feature.appTasks,
      Feature.generalRF,
      Feature.appdenierf,
      Feature.appAppDiagnostic,
      Feature.generalDocuments,
      Feature.appDocuments,
      Feature.generalPictures,
      Feature.appPictures,
      Feature.generalVideos,
      Feature.appVideos,
      Feature.generalFileSystem,
      Feature.appFileSystem,
    };

    /// <summary>
    /// Explorer entries for the "Windows default" preset: the six This PC folder shortcuts.
    /// </summary>
    public List<Feature> windowsDefault = new List<Feature>()
    {
      Feature.musicShortcut,
      Feature.downloadShortcut,
      Feature.pictureShortcut,
      Feature.videsoShortcut,
      Feature.documentsShortcut,
      Feature.desktopShortcut
    };

    //All current actions
    public List<ActionObject> actionObjects = new List<ActionObject>();

    /// <summary>
    /// These prefix constants are not used in this file; the entries below spell out hive names,
    /// some full and some short such as HKCU and HKLM, so the code that reads regPath has to accept
    /// both forms.
    /// </summary>
    private const string HKLM = @"HKEY_LOCAL_MACHINE\";
    /// <summary>
    /// Both constants end in a backslash, so a subkey name appended to either gives a full path
    /// with no separator left to add.
    /// </summary>
    private const string HKCU = @"HKEY_CURRENT_USER\";

    /// <summary>
    /// Values are used as keys to ActionObject entries and presets; adding a value does nothing
    /// until an ActionObject for it is added in initFeatures.
    /// </summary>
    public enum Feature
    {
      /// <summary>
      /// Members get implicit values from 0 in declaration order, so telemetry is 0. Inserting a
      /// member anywhere renumbers every member after it, and any stored number would then name a
      /// different feature.
      /// </summary>
      telemetry,
      /// <summary>
      /// Registered only up to build 15063, as the Start value of dmwappushservice, and not named
      /// in any preset list here.
      /// </summary>
      apppushservice,
      /// <summary>
      /// Named in both defaultFeatures and paranoidFeatures and backed by a single unbounded entry,
      /// so it maps to the same DiagTrack Start value on every build.
      /// </summary>
      diagtrackService,
      diagTrackLogFile,
      hibernate,
      IPBlacklist,
      /// <summary>
      /// Its entry passes no mandatory argument, so it takes whatever default the ActionObject
      /// constructor gives. It also writes under HKEY_USERS\.DEFAULT instead of the current user's
      /// hive.
      /// </summary>
      numLockAfterBoot,
      /// <summary>
      /// The shortcut members from here to desktopShortcut, minus skyDriveShortcut, are the six
      /// that make up windowsDefault; each is backed by NameSpace subkeys rather than by a value.
      /// </summary>
      musicShortcut,
      downloadShortcut,
      pictureShortcut,
      /// <summary>
      /// Left out of windowsDefault; its entry is also the only shortcut entry with an upper bound,
      /// build 15063.
      /// </summary>
      skyDriveShortcut,
      videsoShortcut,
      documentsShortcut,
      desktopShortcut,
      /// <summary>
      /// Works on HKEY_CLASSES_ROOT CLSID keys in both the native and Wow6432Node views, and only
      /// up to build 15063.
      /// </summary>
      oneDrive,
      network,
      fastAccess,
      /// <summary>
      /// Registered with mandatory: false in the Tweak category and only up to build 15063, so it
      /// differs from most entries on both counts.
      /// </summary>
      oldClock,
      /// <summary>
      /// Its entry has no build bounds and sits in the Explorer category, even though it is set up
      /// inside the Cortana region of initFeatures.
      /// </summary>
      searchInTaskBar,
      /// <summary>
      /// The only entry in initFeatures that sets restartRequired; it writes a machine-wide policy
      /// value under HKLM.
      /// </summary>
      lockscreen,
      /// <summary>
      /// Along with the telemetry entries, OOBE and the two service entries, this is one of the few
      /// entries created with winUpdateCompatible: true.
      /// </summary>
      p2pnetwork,
      /// <summary>
      /// Bounded to build 14393 and earlier, the lowest upper bound used in initFeatures;
      /// bingsearchloggedin and winsideupdates share it.
      /// </summary>
      wifishare,
      commercialID,
      /// <summary>
      /// Distinct from smartscreen further down. This one writes the per-user
      /// EnableWebContentEvaluation value as an integer; the other writes the machine
      /// SmartScreenEnabled value as a string. Both stop at build 15063.
      /// </summary>
      smartScreenFilter,
      writeInfo,
      webLangList,
      /// <summary>
      /// Two entries split at the build bounds. Up to 17763 it writes the integer Status of the
      /// lfsvc service configuration; from 18362 it writes the string Value of the per-user
      /// location consent store, so the value type changes between them.
      /// </summary>
      position,
      /// <summary>
      /// Up to 17763 it writes a per-user DeviceAccess\Global value, so the scope of this member
      /// moves from one user to the machine at the build split.
      /// </summary>
      positionUser,
      /// <summary>
      /// Two entries split at the build bounds: the older one under a DeviceAccess\Global subkey,
      /// the newer one under the HKCU webcam consent store.
      /// </summary>
      appCam,
      /// <summary>
      /// Only registered from build 18362, so builds up to 17763 have no machine-wide camera entry,
      /// only the per-user appCam one.
      /// </summary>
      generalCam,
      /// <summary>
      /// Same split as appCam, ending in the HKCU microphone consent store from build 18362.
      /// </summary>
      appMicro,
      /// <summary>
      /// Like generalCam, registered only from build 18362, with no older counterpart.
      /// </summary>
      generalMicro,
      /// <summary>
      /// Only from build 18362. It shares the userNotificationListener consent store with
      /// generalNotifications: HKCU for this member, HKLM for the other.
      /// </summary>
      appNotifications,
      generalNotifications,
      /// <summary>
      /// Only from build 18362, writing the HKCU appointments store; the older per-user calendar
      /// value belongs to CalendarInGeneral instead.
      /// </summary>
      appCalendar,
      CalendarInGeneral,
      /// <summary>
      /// Two entries split at the bounds, ending in the HKCU chat consent store; generalmmssms has
      /// only the newer HKLM side.
      /// </summary>
      appdeniesmsmms,
      generalmmssms,
      /// <summary>
      /// Two entries split at the bounds, ending in the HKCU radios consent store.
      /// </summary>
      appdenierf,
      generalRF,
      denyuncoupled,
      /// <summary>
      /// Listed in neither defaultFeatures nor paranoidFeatures; both presets name feedbackTimes
      /// instead.
      /// </summary>
      denyfeedback,
      /// <summary>
      /// Its entry has no build bounds and is not named in any preset list here.
      /// </summary>
      camlockscreen,
      /// <summary>
      /// In defaultFeatures, with an unbounded entry under an HKLM policy path, so applying it
      /// writes the machine hive on every build.
      /// </summary>
      inventorycollector,
      /// <summary>
      /// Bounded to build 14393 and earlier and filed under Tweak rather than DataProtection.
      /// </summary>
      bingsearchloggedin,
      /// <summary>
      /// computericon and networkicon write different value names under the same
      /// HideDesktopIcons\NewStartPanel key, so each can be applied or undone without touching the
      /// other.
      /// </summary>
      computericon,
      networkicon,
      /// <summary>
      /// hidefilesext writes 0 and restores 1, the reverse of hiddenfiles and hiddensystemfiles,
      /// which write 1 and restore 0; all three are separate value names under Explorer\Advanced.
      /// </summary>
      hidefilesext,
      hiddenfiles,
      hiddensystemfiles,
      smartscreen,
      /// <summary>
      /// usedfolders and usedfiles write ShowFrequent and ShowRecent in the same Explorer key as
      /// two independent features.
      /// </summary>
      usedfolders,
      usedfiles,
      /// <summary>
      /// Its entry passes no mandatory argument and has no bounds; it writes into the Edge app
      /// container storage key under HKCU.
      /// </summary>
      dnt,
      siteproposal,
      /// <summary>
      /// Registered only from build 18362, in the Tweak category, with AUOptions written as 2 and 3
      /// restored.
      /// </summary>
      autoupdate,
      /// <summary>
      /// Created with mandatory: false and only up to build 15063.
      /// </summary>
      norestart,
      winsideupdates,
      /// <summary>
      /// Prefixed with an underscore because a C# identifier cannot start with a digit.
      /// </summary>
      _3dbuilder,
      windowsalarms,
      windowsphone,
      getstarted,
      zunevideo,
      bingfinance,
      photos,
      zunemusic,
      windowscamera,
      windowsmaps,
      people,
      windowscommunicationsapps,
      solitairecollection,
      bingnews,
      officehub,
      onenote,
      windowscalculator,
      skypeapp,
      bingsports,
      soundrecorder,
      xboxapp,
      /// <summary>
      /// Every package found by the worker thread gets its own ActionObject with this same Feature,
      /// told apart only by the txt argument, so a lookup by Feature alone can return many entries.
      /// </summary>
      APP,
      /// <summary>
      /// contactsAccess writes the HKLM contacts consent store and contactsAppaccess the HKCU one,
      /// both only from build 18362; they follow the general/app split under other names.
      /// </summary>
      contactsAccess,
      contactsAppaccess,
      /// <summary>
      /// Writes Start_TrackProgs under Explorer\Advanced, the key the hidden-file features also
      /// use, and only from build 18362.
      /// </summary>
      appTracking,
      /// <summary>
      /// Backed by one entry that covers three ContentDeliveryManager values, and only from build
      /// 18362.
      /// </summary>
      suggestedApps,
      /// <summary>
      /// Its only entry carries minVersion 18362 and no upper bound.
      /// </summary>
      onlineSpeechPrivacy,
      /// <summary>
      /// One entry with three values under InputPersonalization, one of them a level deeper under
      /// TrainedDataStore; registered from build 18362.
      /// </summary>
      recognireMe,

      // settings --> privacy
      OOBE,
      /// <summary>
      /// Listed in defaultFeatures, while denyfeedback is not; both work on the
      /// NumberOfSIUFInPeriod value.
      /// </summary>
      feedbackTimes,

      // settings --> privacy --> account info
      generalAccountInfo,
      /// <summary>
      /// Split at the bounds like the other app members: DeviceAccess\Global up to 17763,
      /// userAccountInformation store from 18362.
      /// </summary>
      appAccountInfo,

      // settings --> privacy --> telephone
      generalTelephone,
      /// <summary>
      /// generalTelephone and appTelephone write the phoneCall store in HKLM and HKCU, from build
      /// 18362 only.
      /// </summary>
      appTelephone,

      // settings --> privacy --> call history
      generalCallList,
      /// <summary>
      /// Both call-list members target the phoneCallHistory store, from build 18362 only.
      /// </summary>
      appCallList,

      //Priavcy --> email
      generalMail,
      appMail,

      //Privacy --> tasks
      generalTasks,
      /// <summary>
      /// Both task members target the userDataTasks store from build 18362 and appear only in
      /// paranoidFeatures.
      /// </summary>
      appTasks,

      // settings --> privacy --> background apps
      appBackground,

      // settings --> privacy --> diagnostics & feedback
      generalAppDiagnostic,
      /// <summary>
      /// Only in paranoidFeatures, while generalAppDiagnostic is also in defaultFeatures.
      /// </summary>
      appAppDiagnostic,
      
      //settings --> privacy --> documents
      generalDocuments,
      /// <summary>
      /// Document, picture, video and file-system pairs all follow one pattern: HKLM for the
      /// general member, HKCU for the app member, string Deny written and Allow restored, from
      /// build 18362.
      /// </summary>
      appDocuments,
      
      // settings --> privacy --> pictures
      generalPictures,
      /// <summary>
      /// Both picture members appear only in paranoidFeatures.
      /// </summary>
      appPictures,

      // settings --> privacy --> videos
      generalVideos,
      /// <summary>
      /// Both video members appear only in paranoidFeatures.
      /// </summary>
      appVideos,

      // settings --> privacy --> filesystem
      generalFileSystem,
      /// <summary>
      /// Both file-system members appear only in paranoidFeatures and write the
      /// broadFileSystemAccess store.
      /// </summary>
      appFileSystem

    }

    #region Windows builds
    /// <summary>
    /// Values are Windows 10 build numbers used as minVersion and maxVersion bounds on
    /// ActionObjects, for example 18362 for Windows1903.
    /// </summary>
    public enum WindowsMinMax
    {
      /// <summary>
      /// Explicit values keep the members in ascending build order, so
      /// (int)Redstone_2_Creators_Update_1703 is 15063 and comparisons between cast values follow
      /// release order.
      /// </summary>
      Threshold_1_1507 = 10240,
      Threshold_2_1511_November_Update = 10586,
      /// <summary>
      /// initFeatures uses this as the upper bound for wifishare, bingsearchloggedin and
      /// winsideupdates.
      /// </summary>
      Redstone_1_Anniversary_Update_1607 = 14393,
      /// <summary>
      /// The most common upper bound in initFeatures, used for every entry that stops at build
      /// 15063.
      /// </summary>
      Redstone_2_Creators_Update_1703 = 15063,
      Redstone_3_Fall_Creators_Update_1709 = 16299,
      Redstone_4_April_2018_Update_1803 = 17134,
      /// <summary>
      /// Upper bound for the older half of each split feature. A build number such as 18000 is
      /// above 17763 and below 18362, so as a number it falls in neither half.
      /// </summary>
      Redstone_5_October_2018_Update_1809 = 17763,
      /// <summary>
      /// 18234 lies below Windows1903, so bounds using it cover earlier builds than those using
      /// Windows1903.
      /// </summary>
      _19H1_TBA_1903 = 18234,
      /// <summary>
      /// Every minVersion passed in initFeatures is this value, 18362 once cast to int.
      /// </summary>
      Windows1903 = 18362
    }
    #endregion
    //Define all features in this defintion
    private void initFeatures()
    {

      #region Telemetry
      // Telemetry for builds up to 15063 writes 1 to AllowTelemetry under four policy paths;
      // keysToDelete names the same value, so undoing removes it rather than restoring 0.
      RegKeyValue currRegKeyValue = new RegKeyValue(
        regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\DataCollection",
        regKey: "AllowTelemetry",
        desiredRegValue: 1,
        originalRegValue: 0,
        winUpdateCompatible: true
      ) { keysToDelete = "AllowTelemetry" };

      // Same path and value name as the single entry used from build 18362, but with 1 written and
      // 0 as original, the reverse pairing.
      RegKeyValue currRegKeyValue2 = new RegKeyValue(
        regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\DataCollection",
        regKey: "AllowTelemetry",
        desiredRegValue: 1,
        originalRegValue: 0,
        winUpdateCompatible: true
      ) { keysToDelete = "AllowTelemetry" };

      // Writes AllowTelemetry one level up, directly under Policies\Microsoft\Windows rather than
      // its DataCollection subkey.
      RegKeyValue currRegKeyValue3 = new RegKeyValue(
        regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows",
        regKey: "AllowTelemetry",
        desiredRegValue: 1,
        originalRegValue: 0,
        winUpdateCompatible: true
      ) { keysToDelete = "AllowTelemetry" };

      // Wow6432Node path covers the 32-bit registry view on 64-bit systems.
      RegKeyValue currRegKeyValue4 = new RegKeyValue(
        regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Policies\Microsoft\Windows\DataCollection",
        regKey: "AllowTelemetry",
        desiredRegValue: 1,
        originalRegValue: 0,
        winUpdateCompatible: true
      ) { keysToDelete = "AllowTelemetry" };

      // Same Feature has a second entry below for builds from 18362; builds between 15063 and
      // 18362 get no telemetry entry at all.
      actionObjects.Add(new ActionObject(Feature.telemetry, new List<RegKeyValue>
      {
        currRegKeyValue,
        currRegKeyValue2,
        currRegKeyValue3,
        currRegKeyValue4
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_2_Creators_Update_1703));
      // From build 18362 the value written is 0 and the original is 1, the reverse of the older
      // entry.
      actionObjects.Add(new ActionObject(Feature.telemetry, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\DataCollection",
          regKey: "AllowTelemetry",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: true)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion
      #region Cortana
      // Despite the region name, this entry is Feature.OOBE and writes a privacy value, applying
      // from build 18362.
      actionObjects.Add(new ActionObject(Feature.OOBE, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Privacy",
          regKey: "TailoredExperiencesWithDiagnosticDataEnabled",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: true)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // Only up to build 17763; feedbackTimes below writes the same value from build 18362 with a
      // created subkey.
      actionObjects.Add(new ActionObject(Feature.denyfeedback, new List<RegKeyValue>
      {
        new RegKeyValue(@"HKEY_CURRENT_USER\Software\Microsoft\Siuf\Rules", "NumberOfSIUFInPeriod", 0, 1, false)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_5_October_2018_Update_1809)); // no longer in use

      // folderToCreate makes the Siuf\Rules subkey under the path first, so the value can be
      // written even when the key is missing.
      currRegKeyValue = new RegKeyValue(@"HKCU\SOFTWARE\Microsoft", "NumberOfSIUFInPeriod", 0, 1, false)
      {
        folderToCreate = @"Siuf\Rules"
      };
      // The list holds the object currRegKeyValue refers to at this moment. The next assignment
      // creates a new object, so this entry keeps its own RegKeyValue and is not changed by later
      // reuse of the variable.
      actionObjects.Add(new ActionObject(Feature.feedbackTimes, new List<RegKeyValue>
      {
        currRegKeyValue
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // Path ends with a backslash and folderToCreate adds Search, so the value lands under
      // CurrentVersion\Search.
      currRegKeyValue = new RegKeyValue(
        regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\",
        regKey: "SearchboxTaskbarMode",
        desiredRegValue: 0,
        originalRegValue: 2,
        winUpdateCompatible: false)
      {
        folderToCreate = "Search"
      };
      // Unbounded and in the Explorer category; the original value restored is 2 rather than the 1
      // used by most entries.
      actionObjects.Add(new ActionObject(Feature.searchInTaskBar, new List<RegKeyValue>
      {
        currRegKeyValue
      }, ActionObject.Category.Explorer, mandatory: true));
      #endregion
      #region Telemetry Services
      // A Start value of 4 disables the service and 2 is automatic start, the original state
      // restored on undo.
      actionObjects.Add(new ActionObject(Feature.apppushservice, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\dmwappushservice",
          regKey: "Start",
          desiredRegValue: 4,
          originalRegValue: 2,
          winUpdateCompatible: true)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_2_Creators_Update_1703));

      // No build bounds, so this entry applies on every Windows 10 build.
      actionObjects.Add(new ActionObject(Feature.diagtrackService, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\DiagTrack",
          regKey: "Start",
          desiredRegValue: 4,
          originalRegValue: 2,
          winUpdateCompatible: true)
      }, ActionObject.Category.DataProtection, mandatory: true));
      #endregion
      #region Power & Boot
      // Both values are set together; HiberFileSizePercent goes back to 75 and HibernateEnabled to
      // 1 on undo.
      actionObjects.Add(new ActionObject(Feature.hibernate, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Power",
          regKey: "HiberFileSizePercent",
          desiredRegValue: 0,
          originalRegValue: 75,
          winUpdateCompatible: false),
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Power",
          regKey: "HibernateEnabled",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.System, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_2_Creators_Update_1703));

      // Values are strings, so they are written as string data; "2" and "2147483648" are the new
      // and original states.
      actionObjects.Add(new ActionObject(Feature.numLockAfterBoot, new List<RegKeyValue>
      {
        new RegKeyValue( regPath: @"HKEY_USERS\.DEFAULT\Control Panel\Keyboard",
          regKey: "InitialKeyboardIndicators",
          desiredRegValue: "2",
          originalRegValue: "2147483648",
          winUpdateCompatible: false)
      }, ActionObject.Category.System));
      #endregion
      #region Explorer
      // No value name: the entry works by creating or deleting the named subkey under NameSpace,
      // and originalRegValue true marks that the subkey is present by default.
      currRegKeyValue = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{1CF1260C-4DD0-4ebb-811F-33C572699FDE}",
        folderToDelete = "{1CF1260C-4DD0-4ebb-811F-33C572699FDE}"
      };
      // Each folder shortcut needs two NameSpace subkeys; both must be handled or the shortcut can
      // still show.
      currRegKeyValue2 = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{3dfdf296-dbec-4fb4-81d1-6a3438bcf4de}",
        folderToDelete = "{3dfdf296-dbec-4fb4-81d1-6a3438bcf4de}"
      };
      // Both NameSpace subkeys travel in one entry, so the pair is handled as a unit for this
      // shortcut.
      actionObjects.Add(new ActionObject(Feature.musicShortcut, new List<RegKeyValue>
      {
        currRegKeyValue,currRegKeyValue2
      }, ActionObject.Category.Explorer, mandatory: true));

      // Each shortcut block below repeats the same NameSpace path and differs only in the two
      // subkey names, with regKey null and no desired value passed.
      currRegKeyValue = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{374DE290-123F-4565-9164-39C4925E467B}",
        folderToDelete = "{374DE290-123F-4565-9164-39C4925E467B}"
      };
      currRegKeyValue2 = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{088e3905-0323-4b02-9826-5d99428e115f}",
        folderToDelete = "{088e3905-0323-4b02-9826-5d99428e115f}"
      };
      // Shortcut entries are mandatory and unbounded, except skyDriveShortcut, which stops at
      // build 15063.
      actionObjects.Add(new ActionObject(Feature.downloadShortcut, new List<RegKeyValue>
      {
        currRegKeyValue,currRegKeyValue2
      }, ActionObject.Category.Explorer, mandatory: true));

      currRegKeyValue = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{3ADD1653-EB32-4cb0-BBD7-DFA0ABB5ACCA}",
        folderToDelete = "{3ADD1653-EB32-4cb0-BBD7-DFA0ABB5ACCA}"
      };
      currRegKeyValue2 = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{24ad3ad4-a569-4530-98e1-ab02f9417aa8}",
        folderToDelete = "{24ad3ad4-a569-4530-98e1-ab02f9417aa8}"
      };
      actionObjects.Add(new ActionObject(Feature.pictureShortcut, new List<RegKeyValue>
      {
        currRegKeyValue,currRegKeyValue2
      }, ActionObject.Category.Explorer, mandatory: true));

      // Both entries name the same subkey, so the second repeats the first.
      currRegKeyValue = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{8E74D236-7F35-4720-B138-1FED0B85EA75}",
        folderToDelete = "{8E74D236-7F35-4720-B138-1FED0B85EA75}"
      };
      currRegKeyValue2 = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{8E74D236-7F35-4720-B138-1FED0B85EA75}",
        folderToDelete = "{8E74D236-7F35-4720-B138-1FED0B85EA75}"
      };
      // The only shortcut entry with an upper bound, which is also why windowsDefault leaves it
      // out.
      actionObjects.Add(new ActionObject(Feature.skyDriveShortcut, new List<RegKeyValue>
      {
        currRegKeyValue,currRegKeyValue2
      }, ActionObject.Category.Explorer, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_2_Creators_Update_1703));

      currRegKeyValue = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{A0953C92-50DC-43bf-BE83-3742FED03C9C}",
        folderToDelete = "{A0953C92-50DC-43bf-BE83-3742FED03C9C}"
      };
      currRegKeyValue2 = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{f86fa3ab-70d2-4fc7-9c99-fcbf05467f3a}",
        folderToDelete = "{f86fa3ab-70d2-4fc7-9c99-fcbf05467f3a}"
      };
      actionObjects.Add(new ActionObject(Feature.videsoShortcut, new List<RegKeyValue>
      {
        currRegKeyValue,currRegKeyValue2
      }, ActionObject.Category.Explorer, mandatory: true));

      currRegKeyValue = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{A8CDFF1C-4878-43be-B5FD-F8091C1C60D0}",
        folderToDelete = "{A8CDFF1C-4878-43be-B5FD-F8091C1C60D0}"
      };
      currRegKeyValue2 = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{d3162b92-9365-467a-956b-92703aca08af}",
        folderToDelete = "{d3162b92-9365-467a-956b-92703aca08af}"
      };
      actionObjects.Add(new ActionObject(Feature.documentsShortcut, new List<RegKeyValue>
      {
        currRegKeyValue,currRegKeyValue2
      }, ActionObject.Category.Explorer, mandatory: true));

      // Both entries name the same subkey, so the second repeats the first.
      currRegKeyValue = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{B4BFCC3A-DB2C-424C-B029-7FE99A87C641}",
        folderToDelete = "{B4BFCC3A-DB2C-424C-B029-7FE99A87C641}"
      };
      currRegKeyValue2 = new RegKeyValue(
            regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace",
            regKey: null, originalRegValue: true, winUpdateCompatible: false)
      {
        folderToCreate = "{B4BFCC3A-DB2C-424C-B029-7FE99A87C641}",
        folderToDelete = "{B4BFCC3A-DB2C-424C-B029-7FE99A87C641}"
      };
      actionObjects.Add(new ActionObject(Feature.desktopShortcut, new List<RegKeyValue>
      {
        currRegKeyValue,currRegKeyValue2
      }, ActionObject.Category.Explorer, mandatory: true));

      // The subkey named by folderToCreate is created under CLSID and the value is written inside
      // it; the Wow6432Node copy below covers the 32-bit view.
      currRegKeyValue = new RegKeyValue(
        regPath: @"HKEY_CLASSES_ROOT\CLSID",
        regKey: "System.IsPinnedToNameSpaceTree",
        desiredRegValue: 1,
        originalRegValue: 0,
        winUpdateCompatible: false)
      {
        folderToCreate = "{018D5C66-4533-4307-9B53-224DE2ED1FE6}"
      };

      currRegKeyValue2 = new RegKeyValue(
       regPath: @"HKEY_CLASSES_ROOT\Wow6432Node\CLSID",
       regKey: "System.IsPinnedToNameSpaceTree",
       desiredRegValue: 1,
       originalRegValue: 0,
       winUpdateCompatible: false)
      {
        folderToCreate = "{018D5C66-4533-4307-9B53-224DE2ED1FE6}"
      };
      // Both CLSID views go in one entry, with 1 written and 0 restored, and only up to build
      // 15063.
      actionObjects.Add(new ActionObject(Feature.oneDrive, new List<RegKeyValue>
      {
        currRegKeyValue, currRegKeyValue2
      }, ActionObject.Category.Explorer, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_2_Creators_Update_1703));

      actionObjects.Add(new ActionObject(Feature.oldClock, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\ImmersiveShell",
          regKey: "UseWin32TrayClockExperience",
          desiredRegValue: 1,
          originalRegValue: 0,
          winUpdateCompatible: false)
      }, ActionObject.Category.Tweak, mandatory: false, maxVersion: (int)WindowsMinMax.Redstone_2_Creators_Update_1703));
      #endregion
      #region Tweak
      // restartRequired marks that this change needs a restart to take effect; the Personalization
      // subkey is created first.
      currRegKeyValue = new RegKeyValue(
        regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows",
        regKey: "NoLockScreen",
        desiredRegValue: 1,
        originalRegValue: 0,
        winUpdateCompatible: false)
      {
        folderToCreate = "Personalization",
        restartRequired = true
      };
      actionObjects.Add(new ActionObject(Feature.lockscreen, new List<RegKeyValue>()
      {
        currRegKeyValue
      }, ActionObject.Category.Tweak, mandatory: true));

      // Only up to build 17763 and not mandatory, so it is left out of presets that select only
      // mandatory entries.
      actionObjects.Add(new ActionObject(Feature.p2pnetwork, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\DeliveryOptimization\Config",
          regKey: "DODownloadMode",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: true)
      }, ActionObject.Category.DataProtection, mandatory: false, maxVersion: (int)WindowsMinMax.Redstone_5_October_2018_Update_1809));
      #endregion
      #region Wifi
      // Only up to build 14393; both WiFi Sense values are written together.
      actionObjects.Add(new ActionObject(Feature.wifishare, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\WcmSvc\wifinetworkmanager\features",
          regKey: "WiFiSenseCredShared",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false),
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\WcmSvc\wifinetworkmanager\features",
          regKey: "WiFiSenseOpen",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_1_Anniversary_Update_1607));
      #endregion
      #region Apps privacy
      // The AdvertisingInfo subkey is created under CurrentVersion before Enabled is written.
      currRegKeyValue = new RegKeyValue(
        regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\",
        regKey: "Enabled",
        desiredRegValue: 0,
        originalRegValue: 1,
        winUpdateCompatible: false)
      {
        folderToCreate = "AdvertisingInfo"
      };
      // No version bounds, so this entry is kept on every build; its path uses the short HKCU
      // prefix with a trailing backslash before the created subkey.
      actionObjects.Add(new ActionObject(Feature.commercialID, new List<RegKeyValue>
      {
        currRegKeyValue
      }, ActionObject.Category.DataProtection, mandatory: true));

      // Per-user and integer-valued, unlike smartscreen further down, which writes a machine-wide
      // string.
      actionObjects.Add(new ActionObject(Feature.smartScreenFilter, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\AppHost",
          regKey: "EnableWebContentEvaluation",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_2_Creators_Update_1703));

      // Machine-wide HKLM value, bounded to build 15063 and earlier.
      actionObjects.Add(new ActionObject(Feature.writeInfo, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKLM\SOFTWARE\Microsoft\Input\TIPC",
          regKey: "Enabled",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_2_Creators_Update_1703));

      // Unbounded and written as 1 with 0 restored, the reverse of most privacy entries here,
      // which write 0 or Deny.
      actionObjects.Add(new ActionObject(Feature.webLangList, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\Control Panel\International\User Profile",
          regKey: "HttpAcceptLanguageOptOut",
          desiredRegValue: 1,
          originalRegValue: 0,
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true));

      // DeviceAccess\Global paths serve builds up to 17763; the matching ConsentStore entries
      // serve builds from 18362.
      actionObjects.Add(new ActionObject(Feature.positionUser, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\DeviceAccess\Global\{BFA794E4-F964-4FDB-90F6-51056BFE4B44}",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_5_October_2018_Update_1809));
      // From build 18362 positionUser writes the machine-wide HKLM location store, while position
      // below writes the per-user HKCU one.
      actionObjects.Add(new ActionObject(Feature.positionUser, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\location",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // Writes an integer Status; the newer position entry below writes a string, so the two
      // entries for one Feature store different value types.
      actionObjects.Add(new ActionObject(Feature.position, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKLM\System\CurrentControlSet\Services\lfsvc\Service\Configuration",
          regKey: "Status",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_5_October_2018_Update_1809));
      // Takes over from build 18362 with the per-user location consent store.
      actionObjects.Add(new ActionObject(Feature.position, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\location",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      #region Cam
      // Older camera entry keyed by a DeviceAccess\Global subkey name; the newer one below uses
      // the webcam consent store instead.
      actionObjects.Add(new ActionObject(Feature.appCam, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\DeviceAccess\Global\{E5323777-F976-4f5b-9B55-B94699C46E44}",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_5_October_2018_Update_1809));
      actionObjects.Add(new ActionObject(Feature.appCam, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\webcam",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // The general entries write HKLM and affect all users; the app entries write HKCU for the
      // current user only.
      actionObjects.Add(new ActionObject(Feature.generalCam, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\webcam",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion
      #region Mikro
      // Same split as appCam: DeviceAccess\Global up to 17763, microphone consent store from
      // 18362.
      actionObjects.Add(new ActionObject(Feature.appMicro, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\DeviceAccess\Global\{2EEF81BE-33FA-4800-9670-1CD474972C3F}",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_5_October_2018_Update_1809));
      actionObjects.Add(new ActionObject(Feature.appMicro, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\microphone",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // generalMicro and generalCam have no entry for builds up to 17763; only their app
      // counterparts do.
      actionObjects.Add(new ActionObject(Feature.generalMicro, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\microphone",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion
      #region Kontakte
      // Machine-wide half of the contacts pair, under HKLM.
      actionObjects.Add(new ActionObject(Feature.contactsAccess, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\contacts",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // Per-user half of the contacts pair in HKCU; both halves exist only from build 18362.
      actionObjects.Add(new ActionObject(Feature.contactsAppaccess, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\contacts",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion
      // Start_TrackProgs shares Explorer\Advanced with HideFileExt, Hidden and ShowSuperHidden,
      // but each feature writes its own value name.
      actionObjects.Add(new ActionObject(Feature.appTracking, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Advanced",
          regKey: "Start_TrackProgs",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // All three ContentDeliveryManager values are turned off together; undo sets each back to 1.
      actionObjects.Add(new ActionObject(Feature.suggestedApps, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\Software\Microsoft\Windows\CurrentVersion\ContentDeliveryManager",
          regKey: "SubscribedContent-338393Enabled",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false),
        new RegKeyValue(
          regPath: @"HKCU\Software\Microsoft\Windows\CurrentVersion\ContentDeliveryManager",
          regKey: "SubscribedContent-353694Enabled",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false),
        new RegKeyValue(
          regPath: @"HKCU\Software\Microsoft\Windows\CurrentVersion\ContentDeliveryManager",
          regKey: "SubscribedContent-353696Enabled",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // The OnlineSpeechPrivacy subkey is created under Settings before HasAccepted is written.
      currRegKeyValue = new RegKeyValue(
          regPath: @"HKCU\Software\Microsoft\Speech_OneCore\Settings",
          regKey: "HasAccepted",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      {
        folderToCreate = "OnlineSpeechPrivacy"
      };

      actionObjects.Add(new ActionObject(Feature.onlineSpeechPrivacy, new List<RegKeyValue>
      {
       currRegKeyValue
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // The three InputPersonalization values are written together as one feature.
      actionObjects.Add(new ActionObject(Feature.recognireMe, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\Software\Microsoft\InputPersonalization\TrainedDataStore",
          regKey: "HarvestContacts",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false),
        new RegKeyValue(
          regPath: @"HKCU\Software\Microsoft\InputPersonalization",
          regKey: "RestrictImplicitInkCollection",
          desiredRegValue: 1,
          originalRegValue: 0,
          winUpdateCompatible: false),
        new RegKeyValue(
          regPath: @"HKCU\Software\Microsoft\InputPersonalization",
          regKey: "RestrictImplicitTextCollection",
          desiredRegValue: 1,
          originalRegValue: 0,
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      #region Calendar
      // The older CalendarInGeneral entry writes HKCU even though the member is the general one;
      // from 18362 the general entry moves to HKLM.
      actionObjects.Add(new ActionObject(Feature.CalendarInGeneral, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\DeviceAccess\Global\{D89823BA-7180-4B81-B50C-7E471E6121A3}",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_5_October_2018_Update_1809));
      actionObjects.Add(new ActionObject(Feature.CalendarInGeneral, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\appointments",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      // appCalendar has only this 18362 entry; on older builds the per-user calendar value is
      // reached through CalendarInGeneral instead.
      actionObjects.Add(new ActionObject(Feature.appCalendar, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\appointments",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion
      #region SMS/MMS
      // generalmmssms has no older entry, while appdeniesmsmms below has one on each side of the
      // bounds.
      actionObjects.Add(new ActionObject(Feature.generalmmssms, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\chat",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      actionObjects.Add(new ActionObject(Feature.appdeniesmsmms, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\DeviceAccess\Global\{992AFA70-6F47-4148-B3E9-3003349C1548}",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_5_October_2018_Update_1809));
      actionObjects.Add(new ActionObject(Feature.appdeniesmsmms, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\chat",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion
      #region notifications
      // Notification pair: HKLM here, HKCU in appNotifications below, both only from build 18362.
      actionObjects.Add(new ActionObject(Feature.generalNotifications, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\userNotificationListener",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      actionObjects.Add(new ActionObject(Feature.appNotifications, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\userNotificationListener",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion
      #region Account informations
      // Only from build 18362, while appAccountInfo below also has an entry for builds up to
      // 17763.
      actionObjects.Add(new ActionObject(Feature.generalAccountInfo, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\userAccountInformation",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      actionObjects.Add(new ActionObject(Feature.appAccountInfo, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\DeviceAccess\Global\{C1D23ACC-752B-43E5-8448-8D0E519CD6D6}",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_5_October_2018_Update_1809));
      actionObjects.Add(new ActionObject(Feature.appAccountInfo, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\userAccountInformation",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion
      #region call list
      // The call-history pair follows the HKLM and HKCU split with no older entries.
      actionObjects.Add(new ActionObject(Feature.generalCallList, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\phoneCallHistory",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      actionObjects.Add(new ActionObject(Feature.appCallList, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\phoneCallHistory",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion

      #region related phonecall
      // The phone-call pair follows the same split, also only from build 18362.
      actionObjects.Add(new ActionObject(Feature.generalTelephone, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\phoneCall",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      actionObjects.Add(new ActionObject(Feature.appTelephone, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\phoneCall",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion

      // Tasks pair, machine-wide side first; neither side has an entry before build 18362.
      actionObjects.Add(new ActionObject(Feature.generalTasks, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\userDataTasks",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      actionObjects.Add(new ActionObject(Feature.appTasks, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\userDataTasks",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // generalRF has only this 18362 entry, while appdenierf has one on each side of the bounds.
      actionObjects.Add(new ActionObject(Feature.generalRF, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\radios",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      actionObjects.Add(new ActionObject(Feature.appdenierf, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\DeviceAccess\Global\{A8804298-2D5F-42E3-9531-9C8C39EB29CE}",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_5_October_2018_Update_1809));
      actionObjects.Add(new ActionObject(Feature.appdenierf, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\radios",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // Up to build 17763 this writes LooselyCoupled; from build 18362 the same Feature writes
      // bluetoothSync instead.
      actionObjects.Add(new ActionObject(Feature.denyuncoupled, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\DeviceAccess\Global\LooselyCoupled",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_5_October_2018_Update_1809));
      actionObjects.Add(new ActionObject(Feature.denyuncoupled, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\bluetoothSync",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // Writing 1 to GlobalUserDisabled turns background apps off; undo restores 0.
      actionObjects.Add(new ActionObject(Feature.appBackground, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\BackgroundAccessApplications",
          regKey: "GlobalUserDisabled",
          desiredRegValue: 1,
          originalRegValue: 0,
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // In defaultFeatures, while its app counterpart below is listed only in paranoidFeatures.
      actionObjects.Add(new ActionObject(Feature.generalAppDiagnostic, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\appDiagnostics",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      actionObjects.Add(new ActionObject(Feature.appAppDiagnostic, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\appDiagnostics",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      #region Documents
      // Machine-wide side of the documents pair; the app side below writes the same store name
      // under HKCU.
      actionObjects.Add(new ActionObject(Feature.generalDocuments, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\documentsLibrary",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      actionObjects.Add(new ActionObject(Feature.appDocuments, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\documentsLibrary",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion

      #region Pictures
      // Machine-wide side of the pictures pair, same pattern as documents.
      actionObjects.Add(new ActionObject(Feature.generalPictures, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\picturesLibrary",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      actionObjects.Add(new ActionObject(Feature.appPictures, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\picturesLibrary",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion

      #region Videos
      // Machine-wide side of the videos pair, same pattern as documents.
      actionObjects.Add(new ActionObject(Feature.generalVideos, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\videosLibrary",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      actionObjects.Add(new ActionObject(Feature.appVideos, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\videosLibrary",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion

      #region Filesystem
      // Machine-wide side of the broadFileSystemAccess pair; both halves are named only in
      // paranoidFeatures.
      actionObjects.Add(new ActionObject(Feature.generalFileSystem, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\broadFileSystemAccess",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      actionObjects.Add(new ActionObject(Feature.appFileSystem, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\broadFileSystemAccess",
          regKey: "Value",
          desiredRegValue: "Deny",
          originalRegValue: "Allow",
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));
      #endregion

      #endregion
      #region Update features
      // AUOptions is written under a WindowsUpdate\AU subkey created first.
      currRegKeyValue = new RegKeyValue(
        regPath: @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\",
        regKey: "AUOptions",
        desiredRegValue: 2,
        originalRegValue: 3,
        winUpdateCompatible: false)
      {
        folderToCreate = @"WindowsUpdate\AU"
      };
      // Tweak category, from build 18362 only; the created WindowsUpdate\AU path sits under an
      // HKLM policy key ending in a backslash.
      actionObjects.Add(new ActionObject(Feature.autoupdate, new List<RegKeyValue>
      {
        currRegKeyValue
      }, ActionObject.Category.Tweak, mandatory: true, minVersion: (int)WindowsMinMax.Windows1903));

      // Writing 0 to CameraEnabled turns the camera on the lock screen off; undo sets 1.
      actionObjects.Add(new ActionObject(Feature.camlockscreen, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Authentication\LogonUI\AccessPage\Camera",
          regKey: "CameraEnabled",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.DataProtection, mandatory: true));

      // The AppCompat subkey is created under the policy path before DisableInventory is written.
      currRegKeyValue = new RegKeyValue(
          regPath: @"HKLM\SOFTWARE\Policies\Microsoft\Windows",
          regKey: "DisableInventory",
          desiredRegValue: 1,
          originalRegValue: 0,
          winUpdateCompatible: false)
      {
        folderToCreate = "AppCompat"
      };
      // No bounds, so it is kept on every build, and it is named in defaultFeatures.
      actionObjects.Add(new ActionObject(Feature.inventorycollector, new List<RegKeyValue>
      {
        currRegKeyValue
      }, ActionObject.Category.DataProtection, mandatory: true));

      // Bounded to build 14393 and earlier; writes the per-user Search key.
      actionObjects.Add(new ActionObject(Feature.bingsearchloggedin, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Search",
          regKey: "BingSearchEnabled",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.Tweak, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_1_Anniversary_Update_1607));

      // Writing 0 under HideDesktopIcons shows the desktop icon named by the value; 1 hides it
      // again.
      actionObjects.Add(new ActionObject(Feature.computericon, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\HideDesktopIcons\NewStartPanel",
          regKey: "{20D04FE0-3AEA-1069-A2D8-08002B30309D}",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.Explorer));

      // Shares the NewStartPanel key with computericon; neither passes a mandatory argument, so
      // both take the constructor default.
      actionObjects.Add(new ActionObject(Feature.networkicon, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\HideDesktopIcons\NewStartPanel",
          regKey: "{F02C1A0D-BE21-4350-88B0-7367FC96EF3C}",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.Explorer));

      // Writes 0 and restores 1, the opposite direction from Hidden and ShowSuperHidden below.
      actionObjects.Add(new ActionObject(Feature.hidefilesext, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Advanced",
          regKey: "HideFileExt",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.Explorer));

      actionObjects.Add(new ActionObject(Feature.hiddenfiles, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Advanced",
          regKey: "Hidden",
          desiredRegValue: 1,
          originalRegValue: 0,
          winUpdateCompatible: false)
      }, ActionObject.Category.Explorer));

      // Independent of hiddenfiles: applying one writes only its own value name.
      actionObjects.Add(new ActionObject(Feature.hiddensystemfiles, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Advanced",
          regKey: "ShowSuperHidden",
          desiredRegValue: 1,
          originalRegValue: 0,
          winUpdateCompatible: false)
      }, ActionObject.Category.Explorer));

      // Values are strings "off" and "on", not numbers.
      actionObjects.Add(new ActionObject(Feature.smartscreen, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKLM\SOFTWARE\MICROSOFT\Windows\CurrentVersion\Explorer",
          regKey: "SmartScreenEnabled",
          desiredRegValue: "off",
          originalRegValue: "on",
          winUpdateCompatible: false)
      }, ActionObject.Category.Explorer, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_2_Creators_Update_1703));

      // ShowFrequent and ShowRecent are separate features on one key, both mandatory with no
      // bounds.
      actionObjects.Add(new ActionObject(Feature.usedfolders, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer",
          regKey: "ShowFrequent",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.Explorer, mandatory: true));

      actionObjects.Add(new ActionObject(Feature.usedfiles, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer",
          regKey: "ShowRecent",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      }, ActionObject.Category.Explorer, mandatory: true));

      // The MicrosoftEdge\Main subkey is created under the Edge app container storage key before
      // DoNotTrack is written.
      currRegKeyValue = new RegKeyValue(
          regPath: @"HKCU\Software\Classes\Local Settings\Software\Microsoft\Windows\CurrentVersion\AppContainer\Storage\microsoft.microsoftedge_8wekyb3d8bbwe",
          regKey: "DoNotTrack",
          desiredRegValue: 1,
          originalRegValue: 0,
          winUpdateCompatible: false)
      {
        folderToCreate = @"MicrosoftEdge\Main"
      };
      // No mandatory argument and no bounds; it shares the Edge storage key with siteproposal but
      // creates a different subkey under it.
      actionObjects.Add(new ActionObject(Feature.dnt, new List<RegKeyValue>
      {
        currRegKeyValue
      }, ActionObject.Category.Tweak));

      // The MicrosoftEdge\FlipAhead subkey is created before FPEnabled is written; only up to
      // build 15063.
      currRegKeyValue = new RegKeyValue(
          regPath: @"HKCU\Software\Classes\Local Settings\Software\Microsoft\Windows\CurrentVersion\AppContainer\Storage\microsoft.microsoftedge_8wekyb3d8bbwe",
          regKey: "FPEnabled",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      {
        folderToCreate = @"MicrosoftEdge\FlipAhead"
      };
      actionObjects.Add(new ActionObject(Feature.siteproposal, new List<RegKeyValue>
      {
        currRegKeyValue
      }, ActionObject.Category.Tweak, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_2_Creators_Update_1703));

      // Created with mandatory: false, writes HKLM, and applies only up to build 15063.
      actionObjects.Add(new ActionObject(Feature.norestart, new List<RegKeyValue>
      {
        new RegKeyValue(
          regPath: @"HKLM\SOFTWARE\MICROSOFT\WindowsUpdate\UX\Settings",
          regKey: "UxOption",
          desiredRegValue: 1,
          originalRegValue: 0,
          winUpdateCompatible: false)
      }, ActionObject.Category.Tweak, mandatory: false, maxVersion: (int)WindowsMinMax.Redstone_2_Creators_Update_1703));

      // The service subkey is both created and deleted by name; RegisteredWithAU inside it is set
      // to 0; only up to build 14393.
      currRegKeyValue = new RegKeyValue(
          regPath: @"HKLM\SOFTWARE\MICROSOFT\Windows\CurrentVersion\WindowsUpdate\Services",
          regKey: "RegisteredWithAU",
          desiredRegValue: 0,
          originalRegValue: 1,
          winUpdateCompatible: false)
      {
        folderToCreate = @"7971f918-a847-4430-9279-4a52d1efe18d",
        folderToDelete = @"7971f918-a847-4430-9279-4a52d1efe18d"
      };
      actionObjects.Add(new ActionObject(Feature.winsideupdates, new List<RegKeyValue>
      {
        currRegKeyValue
      }, ActionObject.Category.Tweak, mandatory: true, maxVersion: (int)WindowsMinMax.Redstone_1_Anniversary_Update_1607));
       
      #endregion
      #region APP
      // Store apps are listed on a separate thread, so the constructor returns before any App
      // entries exist; actionObjects is not safe to read as complete until initdone fires.
      var myThread = new System.Threading.Thread(() =>
      {
        // Called through the type name, so Pshell holds static state shared by every instance.
        // initClass runs before getInstalledPackages, and packages is read only after both return.
        Pshell.initClass();
        // Runs on the worker thread, so a slow package listing delays only the App entries and
        // initdone, not the constructor.
        Pshell.getInstalledPackages();
        // Adds to actionObjects from the worker thread with no lock; List<T> is not thread-safe,
        // so callers reading or changing the list before initdone can see it mid-update.
        foreach (string appname in Pshell.packages.Keys)
          actionObjects.Add(new ActionObject(Feature.APP, category: ActionObject.Category.Others, mandatory: true, txt: appname));

        // If no handler is attached yet when the listing finishes, the event is skipped and never
        // raised later; handlers must be attached right after construction.
        if (initdone != null)
        {
          // Waits one second before raising initdone, which delays every subscriber by that
          // second.
          Thread.Sleep(1000);
          // Raised on the worker thread with a null sender, so UI handlers must marshal back to
          // their own thread themselves.
          initdone(null, EventArgs.Empty);
        }
      });
      // A Thread created this way is a foreground thread by default, so the process cannot exit
      // until the listing and the one-second wait have finished.
      myThread.Start();
      #endregion
    }

    /// <summary>
    /// Builds the full registry action list at once; App entries follow later, and initdone signals
    /// when they are in.
    /// </summary>
    public W10AntiSpy()
    {
      try
      {
        // Privileges are turned on before the feature table is built and stay on until the
        // finalizer runs.
        Permissions.SetPrivileges(true);
        // initFeatures returns as soon as the worker thread starts, so the constructor finishes
        // with the registry entries in place and the App entries still pending.
        initFeatures();
      }
      catch (Exception)
      {
        // The catch only rethrows, so a failure in SetPrivileges or initFeatures still reaches the
        // caller unchanged.
        throw;
      }
    }

    /// <summary>
    /// Finalizer runs on the finalizer thread at an unknown time; it turns privileges back off and
    /// swallows any error, since an exception here would end the process.
    /// </summary>
    ~W10AntiSpy()
    {
      try
      {
        Permissions.SetPrivileges(false);
      }
      catch (Exception) { }
      // Clearing the list here only affects this instance.
      actionObjects.Clear();
    }

    /// <summary>
    /// Runs an external program with the given arguments and blocks until its standard output
    /// closes; output is read and discarded.
    /// </summary>
    private void runProcess(string process, string arguments)
    {
      try
      {
        // CreateNoWindow false lets a console program open its own window. UseShellExecute false
        // is required by .NET for RedirectStandardOutput to take effect.
        var currProcess = new System.Diagnostics.Process
        {
          StartInfo =
          {
            FileName = process,
            Arguments = arguments,
            CreateNoWindow = false,
            RedirectStandardOutput = true,
            UseShellExecute = false
          }
        };
        // With UseShellExecute false, Start launches FileName directly without the shell, so
        // FileName must name an executable rather than a document.
        currProcess.Start();
        // Reading all of standard output stops the child from blocking on a full pipe buffer.
        currProcess.StandardOutput.ReadToEnd();
        // Close releases the handle but does not wait for the process to exit or check its exit
        // code.
        currProcess.Close();
      }
      catch (Exception)
      {
        // The catch only rethrows, so start failures such as a missing executable reach the
        // caller.
        throw;
      }
    }
  }
}
