/*
 * Checks the upgrade service against the local update server. Each test gets a fresh versions
 * file, which offers GraphicsAmplifier 2.1.0 with a file: download location and two release notes,
 * and a server on port 8732 that reads it. The service uses the common factory's SOAP client with
 * its view hidden. Results are read back from the ApplicationUpdateInfo objects passed in, whose
 * status, latest version, location and notes the check fills. Further tests cover the auto-upgrade
 * and tutorial processes with the recording doubles, WebClientWrapperClass copying from a file
 * URI, and the stored check interval and last check date.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using CommonTools.Classes;
using CommonTools.Classes.GarriVel.Tools;
using GarriVel.GraphicsAmplifier.UpgradeService;
using GarriVel.GraphicsAmplifier.UpgradeService.Classes;
using NUnit.Framework;
using Stubs;
using CommonObjectFactory = CommonTools.Classes.Factories.ObjectFactory;

namespace GarriVel.GraphicsAmplifier.Tests
{
    [TestFixture]
    public class UpdateServiceTests
    {
        private string versionsFile;
        private UpdateServer server;

        [SetUp]
        public void StartServer()
        {
            // GetTempFileName creates an empty file with a unique name, which is then overwritten
            // with the single versions line.
            versionsFile = Path.GetTempFileName();
            // Format is name|version|location|notes, with notes separated by ';'. The server
            // splits them into the two release notes the first test expects.
            File.WriteAllLines(versionsFile, new[] { "GraphicsAmplifier|2.1.0|file:///tmp/GraphicsAmplifierSetup.exe|New docking report;Faster undock" });
            server = new UpdateServer(versionsFile, "http://localhost:8732/");
            server.Start();
        }

        [TearDown]
        public void StopServer()
        {
            // CheckFailsWhenTheServiceIsNotRunning has already stopped the server itself, so for
            // that test Stop runs a second time here.
            server.Stop();
            File.Delete(versionsFile);
        }

        private static ObservableCollection<ApplicationUpdateInfo> ask(string version)
        {
            // A one-element collection for GraphicsAmplifier at the given version; each test
            // compares that version with the file's 2.1.0.
            return new ObservableCollection<ApplicationUpdateInfo>
            {
                new ApplicationUpdateInfo { ApplicationName = "GraphicsAmplifier", CurrentVersion = version, Model = "All", Culture = "en-US" }
            };
        }

        private static UpdateVersionServiceClass newHiddenService()
        {
            // IsViewVisible is false so the tests run without the service's view.
            return new UpdateVersionServiceClass { ServiceClient = CommonObjectFactory.NewCommandCenterServiceSoap(), IsViewVisible = false };
        }

        [Test]
        public void OlderVersionFindsTheNewOneWithLocationAndReleaseNotes()
        {
            // 2.0.9 is lower than 2.1.0, so the server returns the result element, and the status
            // becomes NewVersionFound with the file's location and notes.
            var infos = ask("2.0.9");
            newHiddenService().HasNewVersion(infos);

            Assert.AreEqual(UpdateVersionServiceStatus.NewVersionFound, infos[0].UpdateVersionServiceStatus);
            Assert.AreEqual("2.1.0", infos[0].LatestVersion);
            Assert.AreEqual("file:///tmp/GraphicsAmplifierSetup.exe", infos[0].HttpVersionLocation);
            CollectionAssert.AreEqual(new[] { "New docking report", "Faster undock" }, infos[0].ReleaseNotes);
            Assert.IsTrue(infos[0].IsUpdateAvailable);
        }

        [Test]
        public void SameVersionOrUnknownApplicationIsLatest()
        {
            // 2.1.0 is not greater than the offered 2.1.0, so the server returns no result.
            // "Other" has no line in the file and also gets no result. Both must read as
            // LatestVersionPresent, not as a failure.
            var infos = ask("2.1.0");
            infos.Add(new ApplicationUpdateInfo { ApplicationName = "Other", CurrentVersion = "0.0.1" });
            newHiddenService().HasNewVersion(infos);

            Assert.AreEqual(UpdateVersionServiceStatus.LatestVersionPresent, infos[0].UpdateVersionServiceStatus);
            Assert.AreEqual(UpdateVersionServiceStatus.LatestVersionPresent, infos[1].UpdateVersionServiceStatus);
            Assert.IsFalse(infos[0].IsUpdateAvailable);
        }

        [Test]
        public void CheckFailsWhenTheServiceIsNotRunning()
        {
            // Stopping the listener before the call makes the request fail; the service records
            // this as VersionCheckFailed on the info instead of throwing.
            server.Stop();
            var infos = ask("1.0.0");
            newHiddenService().HasNewVersion(infos);

            Assert.AreEqual(UpdateVersionServiceStatus.VersionCheckFailed, infos[0].UpdateVersionServiceStatus);
        }

        [Test]
        public void AutomaticUpgradeDownloadsOnlyWhatTheUserAccepts()
        {
            // Runs the same setup with Yes and then No. The view is asked both times, but only Yes
            // starts a download of the offered location; No leaves StartedLocation null.
            foreach (var answer in new[] { MsgBoxResult.Yes, MsgBoxResult.No })
            {
                var view = new AnsweringUpdateView { Answer = answer };
                var downloadController = new RecordingDownloadController();
                var process = new AutoUpgradeProcess
                {
                    ApplicationUpdateInfos = ask("1.0.0"),
                    DestinationPath = Path.GetTempPath(),
                    DownloadController = downloadController,
                    UpdateVersionService = newHiddenService(),
                    UpdateVersionView = view
                };

                process.Execute();

                Assert.IsTrue(view.WasAsked);
                Assert.AreEqual(answer == MsgBoxResult.Yes ? "file:///tmp/GraphicsAmplifierSetup.exe" : null, downloadController.StartedLocation);
            }
        }

        [Test]
        public void AutomaticUpgradeNeitherAsksNorDownloadsWithoutNewVersion()
        {
            var view = new AnsweringUpdateView { Answer = MsgBoxResult.Yes };
            var downloadController = new RecordingDownloadController();
            // No DestinationPath is set here. Since 2.1.0 is not newer, the process must stop
            // before asking the view or starting a download.
            var process = new AutoUpgradeProcess
            {
                ApplicationUpdateInfos = ask("2.1.0"),
                DownloadController = downloadController,
                UpdateVersionService = newHiddenService(),
                UpdateVersionView = view
            };

            process.Execute();

            Assert.IsFalse(view.WasAsked);
            Assert.IsNull(downloadController.StartedLocation);
        }

        [Test]
        public void TutorialIsDownloadedOnlyWhenOffered()
        {
            var downloadController = new RecordingDownloadController();
            var process = new TutorialDownloadProcess
            {
                ApplicationUpdateInfos = ask("1.0.0"),
                DestinationPath = Path.GetTempPath(),
                DownloadController = downloadController,
                UpdateVersionService = newHiddenService()
            };

            // The tutorial process has no view: with 1.0.0 it starts the download of the offered
            // location directly.
            process.Execute();
            Assert.AreEqual("file:///tmp/GraphicsAmplifierSetup.exe", downloadController.StartedLocation);

            // ExistsNewVersion is read right after swapping in the 2.1.0 list, without calling
            // Execute again.
            process.ApplicationUpdateInfos = ask("2.1.0");
            Assert.IsFalse(process.ExistsNewVersion);
        }

        [Test]
        public void DownloadedSetupIsCopiedFromTheOfferedLocation()
        {
            var offered = Path.GetTempFileName();
            var downloaded = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".exe");
            File.WriteAllText(offered, "setup");

            Assert.IsTrue(new WebClientWrapperClass().DownloadFile(new Uri(offered).AbsoluteUri, downloaded));
            Assert.AreEqual("setup", File.ReadAllText(downloaded));
            // A source that does not exist gives false rather than an exception.
            Assert.IsFalse(new WebClientWrapperClass().DownloadFile(new Uri(offered + ".missing").AbsoluteUri, downloaded + ".2"));
        }

        [Test]
        public void CheckIsDueAfterTheStoredDaysAndNeverWhenZero()
        {
            // The setter stores the interval and the last check date that IsTimeToCheckNewVersion
            // reads back.
            IDaysToNotifyUpdatesSetter setter = new CommandCenterUpdateTimeFrame();
            var service = newHiddenService();

            setter.SetNotificationDays(7);
            // With a 7-day interval, a check 6 days ago is not yet due.
            setter.SetLastCheckDate(DateTime.Now.AddDays(-6));
            Assert.IsFalse(service.IsTimeToCheckNewVersion());

            // At exactly 7 days the check is due, so the boundary counts as reached.
            setter.SetLastCheckDate(DateTime.Now.AddDays(-7));
            Assert.IsTrue(service.IsTimeToCheckNewVersion());

            // An interval of 0 is never due, even with the oldest possible last check date.
            setter.SetNotificationDays(0);
            setter.SetLastCheckDate(DateTime.MinValue);
            Assert.IsFalse(service.IsTimeToCheckNewVersion());
        }

        [Test]
        public void CheckingStoresTheCheckDate()
        {
            IDaysToNotifyUpdatesSetter setter = new CommandCenterUpdateTimeFrame();
            // The last check date is set a year back, so a stored current date clearly differs
            // from it.
            setter.SetLastCheckDate(DateTime.Now.AddYears(-1));

            newHiddenService().HasNewVersion(ask("2.1.0"));

            // A fresh CommandCenterUpdateTimeFrame reads the date back, so it must have been
            // stored, not just held by the service; one minute of drift is allowed.
            Assert.That(new CommandCenterUpdateTimeFrame().GetLastCheckDate(), Is.EqualTo(DateTime.Now).Within(TimeSpan.FromMinutes(1)));
        }
    }
}
