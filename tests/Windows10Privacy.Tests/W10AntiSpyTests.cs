/*
 * Drives feature entries of W10AntiSpy against a registry the tests prepare by hand. Each test
 * sets the Windows build, creates, fills or deletes keys, makes a fresh W10AntiSpy through
 * TestMachine and picks one entry. It then checks the status that isSet, setOn and setOff report,
 * and the registry or package list left behind. The build has to be set before an entry is picked,
 * because Entry filters on what isSet reports for the current build.
 */
using System.IO;
using System.Linq;
using Microsoft.Win32;
using W10AntiSpyDll;
using Xunit;
using static W10AntiSpyDll.W10PState.Status;

namespace Windows10Privacy.Tests
{
    public class W10AntiSpyTests
    {
        /// <summary>
        /// Full hive names are used throughout: TestMachine sends a path to the current user hive
        /// only on the exact HKEY_CURRENT_USER prefix, and every other path to the local machine.
        /// </summary>
        private const string CurrentVersion = @"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion";
        private const string NameSpace = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace";

        /// <summary>
        /// The feature's entry that the running build lists.
        /// </summary>
        private static ActionObject Entry(W10AntiSpy antiSpy, W10AntiSpy.Feature feature)
        {
            // Single throws unless exactly one entry for the feature passes. An entry whose build
            // bounds exclude the build set by TestMachine.Build drops out, so a feature listed
            // once per build range yields only the entry that applies.
            return antiSpy.actionObjects.Single(ao => ao.feature == feature && ao.isSet().status != WINDOWS_VERSIONS_NOT_MATCHING);
        }

        [Fact]
        public void ValueIsWrittenAsDwordInItsCreatedFolderAndRestoredOnUndo()
        {
            TestMachine.Build(18362);
            TestMachine.EmptyKey(CurrentVersion);
            // With AdvertisingInfo absent under the emptied key, the entry reads OFF. setOn has to
            // create that folder and write Enabled as a DWORD 0, and setOff writes 1 back rather
            // than deleting the value.
            ActionObject commercialID = Entry(TestMachine.AntiSpy(), W10AntiSpy.Feature.commercialID);

            Assert.Equal(OFF, commercialID.isSet().status);
            Assert.Equal(OK, commercialID.setOn().status);
            Assert.Equal(0, Registry.GetValue(CurrentVersion + @"\AdvertisingInfo", "Enabled", null));
            Assert.Equal(RegistryValueKind.DWord, TestMachine.Kind(CurrentVersion + @"\AdvertisingInfo", "Enabled"));
            Assert.Equal(OFF, commercialID.setOff().status);
            Assert.Equal(1, Registry.GetValue(CurrentVersion + @"\AdvertisingInfo", "Enabled", null));
        }

        [Fact]
        public void StringValueUnderShortHiveNameIsDeniedAndAllowedAgain()
        {
            const string contacts = CurrentVersion + @"\CapabilityAccessManager\ConsentStore\contacts";
            TestMachine.Build(18362);
            TestMachine.EmptyKey(contacts);
            // Starting from Allow, setOn has to write Deny while keeping the value a string, and
            // setOff has to put Allow back.
            Registry.SetValue(contacts, "Value", "Allow");
            ActionObject contactsAppaccess = Entry(TestMachine.AntiSpy(), W10AntiSpy.Feature.contactsAppaccess);

            Assert.Equal(OFF, contactsAppaccess.isSet().status);
            Assert.Equal(OK, contactsAppaccess.setOn().status);
            Assert.Equal("Deny", Registry.GetValue(contacts, "Value", null));
            Assert.Equal(RegistryValueKind.String, TestMachine.Kind(contacts, "Value"));
            Assert.Equal(OFF, contactsAppaccess.setOff().status);
            Assert.Equal("Allow", Registry.GetValue(contacts, "Value", null));
        }

        [Fact]
        public void UndoDeletesTheValueNamedByKeysToDelete()
        {
            string[] paths =
            {
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows",
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\DataCollection",
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\DataCollection",
                @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Policies\Microsoft\Windows\DataCollection",
            };
            // Build 15063 selects the telemetry entry that writes AllowTelemetry=1 into all four
            // emptied keys; setOff has to remove the value from each, so GetValue returns null.
            TestMachine.Build(15063);
            foreach (string path in paths)
                TestMachine.EmptyKey(path);
            ActionObject telemetry = Entry(TestMachine.AntiSpy(), W10AntiSpy.Feature.telemetry);

            Assert.Equal(OK, telemetry.setOn().status);
            Assert.All(paths, path => Assert.Equal(1, Registry.GetValue(path, "AllowTelemetry", null)));
            Assert.Equal(OFF, telemetry.setOff().status);
            Assert.All(paths, path => Assert.Null(Registry.GetValue(path, "AllowTelemetry", null)));
        }

        [Fact]
        public void NameSpaceShortcutSubkeysAreDeletedAndCreatedAgain()
        {
            // Both subkeys exist before the AntiSpy is made, so the entry reads OFF; setOn has to
            // delete both, and setOff has to create both again.
            string[] shortcuts = { NameSpace + @"\{1CF1260C-4DD0-4ebb-811F-33C572699FDE}", NameSpace + @"\{3dfdf296-dbec-4fb4-81d1-6a3438bcf4de}" };
            TestMachine.Build(18362);
            foreach (string shortcut in shortcuts)
                TestMachine.EmptyKey(shortcut);
            ActionObject musicShortcut = Entry(TestMachine.AntiSpy(), W10AntiSpy.Feature.musicShortcut);

            Assert.Equal(OFF, musicShortcut.isSet().status);
            Assert.Equal(OK, musicShortcut.setOn().status);
            Assert.All(shortcuts, shortcut => Assert.False(TestMachine.KeyExists(shortcut)));
            Assert.Equal(OFF, musicShortcut.setOff().status);
            Assert.All(shortcuts, shortcut => Assert.True(TestMachine.KeyExists(shortcut)));
        }

        [Fact]
        public void FeatureWithOneOfSeveralValuesSetReadsCripplied()
        {
            const string input = @"HKEY_CURRENT_USER\Software\Microsoft\InputPersonalization";
            TestMachine.Build(18362);
            TestMachine.EmptyKey(input + @"\TrainedDataStore");
            // setOn turns the two Restrict values from 0 to 1, so 0 counts as not set for them;
            // with HarvestContacts at 0 alongside them, isSet has to report CRIPPLIED rather than
            // OFF.
            Registry.SetValue(input + @"\TrainedDataStore", "HarvestContacts", 0);
            Registry.SetValue(input, "RestrictImplicitInkCollection", 0);
            Registry.SetValue(input, "RestrictImplicitTextCollection", 0);
            ActionObject recognizeMe = Entry(TestMachine.AntiSpy(), W10AntiSpy.Feature.recognireMe);

            Assert.Equal(CRIPPLIED, recognizeMe.isSet().status);
            Assert.Equal(OK, recognizeMe.setOn().status);
            Assert.Equal(1, Registry.GetValue(input, "RestrictImplicitInkCollection", null));
            Assert.Equal(1, Registry.GetValue(input, "RestrictImplicitTextCollection", null));
        }

        [Fact]
        public void UpdateAndLockScreenCameraFeaturesWriteTheValuesWindowsReads()
        {
            const string policies = @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows";
            const string camera = CurrentVersion + @"\Authentication\LogonUI\AccessPage\Camera";
            TestMachine.Build(18362);
            TestMachine.EmptyKey(policies);
            TestMachine.EmptyKey(camera);
            // CameraEnabled=1 makes camlockscreen read OFF, and setOn has to write 0. On the same
            // AntiSpy, autoupdate has to create WindowsUpdate\AU under the emptied policies key
            // and write AUOptions=2 there.
            Registry.SetValue(camera, "CameraEnabled", 1);
            W10AntiSpy antiSpy = TestMachine.AntiSpy();
            ActionObject camlockscreen = Entry(antiSpy, W10AntiSpy.Feature.camlockscreen);

            Assert.Equal(OK, Entry(antiSpy, W10AntiSpy.Feature.autoupdate).setOn().status);
            Assert.Equal(2, Registry.GetValue(policies + @"\WindowsUpdate\AU", "AUOptions", null));
            Assert.Equal(OFF, camlockscreen.isSet().status);
            Assert.Equal(OK, camlockscreen.setOn().status);
            Assert.Equal(0, Registry.GetValue(camera, "CameraEnabled", null));
        }

        [Fact]
        public void MissingRegPathReadsNotFoundAndIsNotCreated()
        {
            const string webcam = CurrentVersion + @"\CapabilityAccessManager\ConsentStore\webcam";
            TestMachine.Build(18362);
            TestMachine.DeleteKey(webcam);
            // With webcam deleted, isSet and setOn both report NOT_FOUND, and the key must still
            // be absent afterwards.
            ActionObject appCam = TestMachine.AntiSpy().actionObjects.Single(ao => ao.feature == W10AntiSpy.Feature.appCam && ao.minwindowsVersion != 0);

            Assert.Equal(NOT_FOUND, appCam.isSet().status);
            Assert.Equal(NOT_FOUND, appCam.setOn().status);
            Assert.False(TestMachine.KeyExists(webcam));
        }

        [Fact]
        public void BuildOutsideTheInclusiveBoundsTouchesNothing()
        {
            const string dataCollection = @"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\DataCollection";
            const string microsoft = @"HKEY_CURRENT_USER\SOFTWARE\Microsoft";
            TestMachine.Build(18362);
            TestMachine.EmptyKey(dataCollection);
            TestMachine.EmptyKey(microsoft);
            W10AntiSpy antiSpy = TestMachine.AntiSpy();
            // This entry is picked by its upper bound because at build 18362 it reports
            // WINDOWS_VERSIONS_NOT_MATCHING, which Entry would filter out.
            ActionObject telemetryUpTo15063 = antiSpy.actionObjects.Single(ao => ao.feature == W10AntiSpy.Feature.telemetry && ao.maxwindowsVersion == 15063);
            ActionObject feedbackTimesFrom18362 = Entry(antiSpy, W10AntiSpy.Feature.feedbackTimes);

            Assert.Equal(OFF, feedbackTimesFrom18362.isSet().status);
            // The entry reads the current build on every call. At 18361, one below its lower
            // bound, the same object turns to WINDOWS_VERSIONS_NOT_MATCHING, and setOn leaves Siuf
            // uncreated.
            TestMachine.Build(18361);
            Assert.Equal(WINDOWS_VERSIONS_NOT_MATCHING, feedbackTimesFrom18362.isSet().status);
            Assert.Equal(WINDOWS_VERSIONS_NOT_MATCHING, feedbackTimesFrom18362.setOn().status);
            Assert.False(TestMachine.KeyExists(microsoft + @"\Siuf"));

            // 15063 equals the upper bound and still counts; 15064 is past it, so setOn refuses
            // and AllowTelemetry stays absent.
            TestMachine.Build(15063);
            Assert.Equal(OFF, telemetryUpTo15063.isSet().status);
            TestMachine.Build(15064);
            Assert.Equal(WINDOWS_VERSIONS_NOT_MATCHING, telemetryUpTo15063.setOn().status);
            Assert.Null(Registry.GetValue(dataCollection, "AllowTelemetry", null));
        }

        [Fact]
        public void StoreAppsAreListedUnderOthersAndRemovedThroughPowerShell()
        {
            string[] packages =
            {
                "Microsoft.WindowsCalculator_10.1906.55.0_x64__8wekyb3d8bbwe",
                "Microsoft.BingNews_4.2.27.0_x64__8wekyb3d8bbwe",
                "Microsoft.ZuneMusic_10.19071.19011.0_x64__8wekyb3d8bbwe",
            };
            TestMachine.Build(18362);
            // The list is written before the AntiSpy is made, because its entries come from the
            // store apps it lists before initdone. Each entry takes the part of the package name
            // before the first underscore, in file order.
            File.WriteAllLines(TestMachine.PackageList, packages);
            ActionObject[] apps = TestMachine.AntiSpy().actionObjects.Where(ao => ao.feature == W10AntiSpy.Feature.APP).ToArray();

            Assert.Equal(new[] { "Microsoft.WindowsCalculator", "Microsoft.BingNews", "Microsoft.ZuneMusic" }, apps.Select(app => app.name));
            Assert.All(apps, app => Assert.Equal(ActionObject.Category.Others, app.category));
            Assert.All(apps, app => Assert.Equal(OFF, app.isSet().status));
            // Removing BingNews has to drop exactly its line and keep the other two in order;
            // setOff then reports OFF, and Calculator still reads OFF.
            Assert.Equal(OK, apps[1].setOn().status);
            Assert.Equal(new[] { packages[0], packages[2] }, File.ReadAllLines(TestMachine.PackageList));
            Assert.Equal(OK, apps[1].setOff().status);
            Assert.Equal(OFF, apps[0].isSet().status);
        }
    }
}
