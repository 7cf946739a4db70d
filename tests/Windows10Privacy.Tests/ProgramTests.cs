/*
 * Checks that settings saved to a file come back with the same activated features, watcher flag
 * and language, and that the thread pool blocks until its started threads have ended and then
 * starts no more.
 */
using System.IO;
using System.Threading;
using AbCommons.Models;
using W10AntiSpyDll;
using Xunit;
using Settings = Windows10Privacy.Models.Settings;

namespace Windows10Privacy.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void SavedSettingsAreLoadedWithActivatedFeaturesAndWatcher()
        {
            // A fresh random folder keeps runs apart; Save has to create it, and the test's last
            // line deletes it along with the file.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "settings.json");
            var settings = new Settings(path) { BackgroundWatcher = false, Language = "Deutsch" };
            settings.activatedFeatures.Add(W10AntiSpy.Feature.telemetry);
            settings.activatedFeatures.Add(W10AntiSpy.Feature.commercialID);
            settings.Save();

            Settings loaded = BaseSettings.Load<Settings>(path);

            Assert.Equal(settings.activatedFeatures, loaded.activatedFeatures);
            Assert.False(loaded.BackgroundWatcher);
            Assert.Equal("Deutsch", loaded.Language);
            Directory.Delete(Path.GetDirectoryName(path), true);
        }

        [Fact]
        public void ThreadPoolWaitsForItsThreadsThenRefusesNewOnes()
        {
            var pool = new CThreadPool();
            var running = new Thread(() => Thread.Sleep(300));
            Assert.True(pool.addThreadAndStart(running));

            pool.waitForAllThreadsDone();

            Assert.False(running.IsAlive);
            // Once waitForAllThreadsDone has returned, the pool answers false instead of starting
            // a new thread.
            Assert.False(pool.addThreadAndStart(new Thread(() => { })));
        }
    }
}
