/*
 * Builds the upgrade service's objects and wires their parts together by setting properties as
 * each object is created. Each upgrade process gets a download controller, whose downloading
 * window holds a new web client wrapper, and an update version service, whose check view is also
 * built here. The auto process also gets the update view. Every method creates new objects with
 * new, and only the service client comes from another factory. FindAvailableApplicationUpdateInfos
 * collects name, version, model and culture for the running application, and for a second
 * installed assembly when one can be found.
 */
namespace GarriVel.GraphicsAmplifier.UpgradeService.Classes
{
  using System.Collections.ObjectModel;
  using System.Globalization;
  using System.IO;
  using System.Reflection;
  using CommonTools.Classes;
  using CommonTools.Classes.GarriVel.Tools;
  using Helpers;
  using Views;

  public class ObjectFactory
  {
    #region Public methods

    public static UpdateVersionService NewUpdateVersionService(bool isViewVisible)
    {
      return new UpdateVersionServiceClass
             {
               ServiceClient = CommonTools.Classes.Factories.ObjectFactory.NewCommandCenterServiceSoap(),
               UpdateVersionCheckView = NewUpdateVersionCheckViewDlg(),
               IsViewVisible = isViewVisible
             };
    }

    public static DownloadingUpgradeView NewDownloadingUpgradeWindow()
    {
      return new DownloadingUpgradeWindow
             {
               WebClientWrapper = new WebClientWrapperClass()
             };
    }

    public static UpdateVersionCheckView NewUpdateVersionCheckViewDlg()
    {
      return new UpdateVersionCheckViewDlg();
    }

    /// <summary>
    /// The version argument is not passed on. The controller always gets alwaysCheckUpdates and
    /// isViewVisible set to true, and only isOptionsVisible comes from the caller.
    /// </summary>
    public static UpdateOptionsView NewUpdateOptionsViewDlg(string version, bool autoCheck, bool isOptionsVisible)
    {
      return new UpdateOptionsViewDlg
      {
        AutoCheck = autoCheck,
        UpdateController = NewApplicationUpdateController(true, true, isOptionsVisible)
      };
    }

    /// <summary>
    /// Unlike the auto process, this one sets no AlwaysCheckUpdates and no update view, and it uses
    /// the tutorial download controller.
    /// </summary>
    public static UpgradeProcess NewTutorialDownloadProcess(ObservableCollection<ApplicationUpdateInfo> applicationUpdateInfos, string destinationPath, bool isViewVisible)
    {
      return new TutorialDownloadProcess
             {
               ApplicationUpdateInfos = applicationUpdateInfos,
               DestinationPath = destinationPath,
               DownloadController = NewTutorialDownloadController(),
               UpdateVersionService = NewUpdateVersionService(isViewVisible)
             };
    }

    public static UpgradeProcess NewAutoUpgradeProcess(ObservableCollection<ApplicationUpdateInfo> applicationUpdateInfos, string destinationPath, bool alwaysCheckUpdates, bool isViewVisible, bool isOptionsVisible)
    {
      return new AutoUpgradeProcess
             {
               ApplicationUpdateInfos = applicationUpdateInfos,
               DestinationPath = destinationPath,
               AlwaysCheckUpdates = alwaysCheckUpdates,
               DownloadController = NewCommandCenterDownloadController(),
               UpdateVersionService = NewUpdateVersionService(isViewVisible),
               UpdateVersionView = NewUpdateVersionView(isOptionsVisible)
             };
    }

    public static UpdateView NewUpdateVersionView(bool isOptionsVisible)
    {
      return new UpdateVersionViewDlg {IsOptionsVisible = isOptionsVisible}; 
    }
    #endregion

    #region Private methods

    private static DownloadController NewCommandCenterDownloadController()
    {
      return new CommandCenterDownloadController
             {
               DownloadingUpgradeView = NewDownloadingUpgradeWindow()
             };
    }

    private static DownloadController NewTutorialDownloadController()
    {
      return new TutorialDownloadController
      {
        DownloadingUpgradeView = NewDownloadingUpgradeWindow()
      };
    }

    #endregion

    public static UpdateController NewApplicationUpdateController(bool alwaysCheckUpdates, bool isViewVisible, bool isOptionsVisible)
    {
      return new ApplicationUpdateController
             {
               AlwaysCheckUpdates = alwaysCheckUpdates,
               IsViewVisible = isViewVisible,
               IsOptionsVisible = isOptionsVisible
             };
    }

    /// <summary>
    /// The result always holds the entry assembly's entry first. It holds a second entry only when
    /// the registry lookup below gives an existing file, so it has one or two items.
    /// </summary>
    public static ObservableCollection<ApplicationUpdateInfo> FindAvailableApplicationUpdateInfos()
    {
      AssemblyName uiAssemblyName = Assembly.GetEntryAssembly().GetName();

      var updateInfos = new ObservableCollection<ApplicationUpdateInfo>
      {
        new ApplicationUpdateInfo
        {
          // Model falls back to "All" when ReadPCModel returns null, and the version is formatted
          // without its revision part.
          ApplicationName = uiAssemblyName.Name,
          CurrentVersion = uiAssemblyName.Version.ToStringWithoutRevision(),
          Model = SysInfoAPIClass.ReadPCModel() ?? "All",
          Culture = CultureInfo.CurrentUICulture.Name
        }
      };
      
      // Reads the local machine hive, under Software and the application's own subkey.
      var registryServiceClass = new RegistryServiceClass(false, Microsoft.Win32.Registry.LocalMachine, "Software", @"Cyberel\GraphicsAmplifier");
      object regValue = registryServiceClass.GetRegistryValue("InstallPath");
      // The value is cast to string before both checks, so an InstallPath that is missing or empty
      // leaves only the first entry.
      if (!string.IsNullOrEmpty((string)regValue) && File.Exists((string)regValue))
      {
        // LoadFrom loads the file into this process only to read its assembly name and version.
        var assembly = Assembly.LoadFrom((string)regValue);
        if (assembly != null)
        {
          updateInfos.Add(
            new ApplicationUpdateInfo
              {
                ApplicationName = assembly.GetName().Name,
                CurrentVersion = assembly.GetName().Version.ToStringWithoutRevision(),
                Model = SysInfoAPIClass.ReadPCModel() ?? "All",
                Culture = CultureInfo.CurrentUICulture.Name
              }
          );
        }
      }

      return updateInfos;
    }
  }
}
