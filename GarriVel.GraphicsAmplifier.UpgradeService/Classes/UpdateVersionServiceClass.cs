/*
 * Checks a remote service for newer versions of a set of applications and records the outcome on
 * each ApplicationUpdateInfo. HasNewVersion drives the check. With no visible view it runs
 * WebServiceCallWork synchronously on the caller's thread. Otherwise it runs WebServiceCallWork on
 * a BackgroundWorker, shows the wrapped view, and sends one summary status to that view when the
 * worker completes. WebServiceCallWork builds a VersionPlatformData per item through
 * GetVersionInfo and calls ServiceClient, so ServiceClient must be set before a check.
 * IsTimeToCheckNewVersion and WebServiceCallWork share the last-check date kept by
 * CommandCenterUpdateTimeFrame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonTools.AutomaticUpdateService;
using System.Collections.ObjectModel;
using CommonTools.Classes;
using System.ComponentModel;
using System.Threading;
using System.Windows;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Classes
{
    public class UpdateVersionServiceClass : UpdateVersionService, UpdateVersionCheckView
    {
        /// <summary>
        /// Used for every item in WebServiceCallWork; if it is null, each item throws, is caught,
        /// and is marked VersionCheckFailed.
        /// </summary>
        public CommandCenterServiceSoap ServiceClient { get; set; }
        public bool IsViewVisible { get; set; }

        /// <summary>
        /// Inner view that ShowView and UpdateView forward to; it is only touched while
        /// IsViewVisible is true.
        /// </summary>
        public UpdateVersionCheckView UpdateVersionCheckView { get; set; }

        #region UpdateVersionCheckView Members

        public void ShowView()
        {
            if (IsViewVisible)
                UpdateVersionCheckView.ShowView();
        }

        public void UpdateView(UpdateVersionServiceStatus status)
        {
            if (IsViewVisible)
                UpdateVersionCheckView.UpdateView(status);
        }

        #endregion

        #region UpdateVersionService Members

        public bool IsTimeToCheckNewVersion()
        {
            IDaysToNotifyUpdatesReader daysToNotifyUpdatesReader = new CommandCenterUpdateTimeFrame();
            int notificationDays = daysToNotifyUpdatesReader.GetNotificationDays();
            // A notification period of zero or less disables checks, so the method returns false
            // without reading the last check date.
            if (notificationDays > 0)
            {
                DateTime lastCheckDate = daysToNotifyUpdatesReader.GetLastCheckDate();
                // TimeSpan.Days drops partial days: with 7 notification days, a last check 6 days
                // 23 hours ago gives 6 and returns false, while exactly 7 days gives true.
                int spanDays = (DateTime.Now - lastCheckDate).Days;
                if (spanDays >= notificationDays)
                    return true;
            }
            return false;
        }

        void WebServiceCallWork(object sender, DoWorkEventArgs args)
        {
            IDaysToNotifyUpdatesSetter daysToNotifyUpdatesSetter = new CommandCenterUpdateTimeFrame();
            // The check date is saved before any request, so it is recorded even when every item
            // later fails.
            daysToNotifyUpdatesSetter.SetLastCheckDate(DateTime.Now);

            // The worker argument must be the collection passed from HasNewVersion; its items are
            // updated in place.
            var applicationUpdateInfos = (ObservableCollection<ApplicationUpdateInfo>)args.Argument;

            IsThereAnyUpdatebyPlatformRequest isThereAnyUpdatebyPlatformRequest;
            IsThereAnyUpdatebyPlatformResponse isThereAnyUpdatebyPlatformResponse;
            LatestVersionData latestVersionData;
            VersionPlatformData versionPlatformData;

            foreach (ApplicationUpdateInfo applicationUpdateInfo in applicationUpdateInfos)
            {
                try
                {
                    versionPlatformData = GetVersionInfo(applicationUpdateInfo);

                    isThereAnyUpdatebyPlatformRequest = new IsThereAnyUpdatebyPlatformRequest()
                    {
                        Body = new IsThereAnyUpdatebyPlatformRequestBody(versionPlatformData)
                    };

                    isThereAnyUpdatebyPlatformResponse = ServiceClient.IsThereAnyUpdatebyPlatform(isThereAnyUpdatebyPlatformRequest);
                    // args.Result is overwritten for each item, so after the loop it holds only
                    // the last item's response.
                    args.Result = isThereAnyUpdatebyPlatformResponse.Body.IsThereAnyUpdatebyPlatformResult;

                    if (args.Result != null)
                    {
                        // A non-null result that is not LatestVersionData leaves the item's
                        // version fields unchanged but still counts as NewVersionFound below.
                        latestVersionData = args.Result as LatestVersionData;
                        if (latestVersionData != null)
                        {
                            applicationUpdateInfo.LatestVersion = latestVersionData.VersionNumber;
                            applicationUpdateInfo.HttpVersionLocation = latestVersionData.HttpVersionLocation;

                            applicationUpdateInfo.ReleaseNotes.AddRange(latestVersionData.ReleaseNotes);
                            // Notes are appended to the item's existing list, while the flag
                            // reflects only the count in this response.
                            applicationUpdateInfo.IsReleaseNotesVisible = latestVersionData.ReleaseNotes.Count > 0;
                            applicationUpdateInfo.IsUpdateAvailable = true;
                        }
                    }

                    applicationUpdateInfo.UpdateVersionServiceStatus = args.Result != null ?
                        UpdateVersionServiceStatus.NewVersionFound :
                        UpdateVersionServiceStatus.LatestVersionPresent;

                    // The pause runs only after a successful item; a failing item goes straight to
                    // the catch.
                    Thread.Sleep(200);
                }
                catch 
                {
                    // Any exception for this item is absorbed here, and the loop continues with
                    // the next item.
                    applicationUpdateInfo.UpdateVersionServiceStatus = UpdateVersionServiceStatus.VersionCheckFailed;
                }
            }
        }

        public void HasNewVersion(ObservableCollection<ApplicationUpdateInfo> applicationUpdateInfos)
        {
            // Without a visible view the check blocks the caller, and no view is shown or updated.
            if (!IsViewVisible)
            {
                WebServiceCallWork(null, new DoWorkEventArgs(applicationUpdateInfos));
                return;
            }

            var work = new BackgroundWorker { WorkerSupportsCancellation = true };
            work.DoWork += WebServiceCallWork;

            // Runs after WebServiceCallWork finishes; the checks are ordered so that one found
            // update wins over failures of other items.
            work.RunWorkerCompleted +=
                delegate
                {
                    if (applicationUpdateInfos.Count(x => x.UpdateVersionServiceStatus == UpdateVersionServiceStatus.NewVersionFound) > 0)
                    {
                        UpdateView(UpdateVersionServiceStatus.NewVersionFound);
                        return;
                    }

                    // An empty collection passes this test (0 == 0) and reports
                    // LatestVersionPresent.
                    if (applicationUpdateInfos.Count(x => x.UpdateVersionServiceStatus == UpdateVersionServiceStatus.LatestVersionPresent) == applicationUpdateInfos.Count)
                    {
                        UpdateView(UpdateVersionServiceStatus.LatestVersionPresent);
                        return;
                    }

                    if (applicationUpdateInfos.Count(x => x.UpdateVersionServiceStatus == UpdateVersionServiceStatus.VersionCheckFailed) == applicationUpdateInfos.Count)
                    {
                        UpdateView(UpdateVersionServiceStatus.VersionCheckFailed);
                        return;
                    }
                };

            // The worker starts before ShowView, so the check may already be running while the
            // view opens.
            work.RunWorkerAsync(applicationUpdateInfos);
            ShowView();
        }

        #endregion

        /// <summary>
        /// Same mapping as the overload below, but from explicit values; Platform comes from
        /// SysInfoAPIClass rather than from the caller.
        /// </summary>
        public virtual VersionPlatformData GetVersionInfo(string applicationName, string version, string model, string culture)
        {
            var versionPlatformData = new VersionPlatformData();

            versionPlatformData.ApplicationName = applicationName;

            versionPlatformData.VersionNumber = version;
            versionPlatformData.SystemModel = model;

            versionPlatformData.Platform = SysInfoAPIClass.Platform.ToString();

            versionPlatformData.Culture = culture;

            return versionPlatformData;
        }

        /// <summary>
        /// Called once per item by WebServiceCallWork; both overloads are virtual, so a subclass
        /// can change the request data.
        /// </summary>
        public virtual VersionPlatformData GetVersionInfo(ApplicationUpdateInfo applicationUpdateInfo)
        {
            var versionPlatformData = new VersionPlatformData();

            versionPlatformData.ApplicationName = applicationUpdateInfo.ApplicationName;

            versionPlatformData.VersionNumber = applicationUpdateInfo.CurrentVersion;
            versionPlatformData.SystemModel = applicationUpdateInfo.Model;

            versionPlatformData.Platform = SysInfoAPIClass.Platform.ToString();

            versionPlatformData.Culture = applicationUpdateInfo.Culture;

            return versionPlatformData;
        }
    }
}
