/*
 * Lets the user turn update checks off or pick how many days pass between checks. When it is
 * built, it fills the interval combo box and reads the saved day count through
 * CommandCenterUpdateTimeFrame, then sets the radio buttons and combo box from that count. It also
 * loads the application update infos from ObjectFactory. OK writes -1 for "off", or the chosen day
 * count, back through the same class. The check button needs UpdateController to be set first: it
 * runs an auto update process and, once a download exists, launches it and shuts the application
 * down.
 */
using System.Windows;
using GarriVel.GraphicsAmplifier.UpgradeService.Classes;
using GarriVel.GraphicsAmplifier.UpgradeService.Properties;
using CommonTools;
using RadioButton = System.Windows.Controls.RadioButton;
using CommonTools.Classes;
using ListBox = System.Windows.Controls.ListBox;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Views
{
  using System.Collections.ObjectModel;

  public partial class UpdateOptionsViewDlg : FXWindow, UpdateOptionsView
  {
    #region Constants

    /// <summary>
    /// 31 is also the "one month" item, and it is the base for the two and six month items (62 and
    /// 186).
    /// </summary>
    private const int defaultDaysToNotify = 31;
    /// <summary>
    /// Index 3 is the fourth item added in initialize, the 31-day "one month" entry.
    /// </summary>
    private const int defaultSelectedIndex = 3;

    #endregion

    #region Members

    /// <summary>
    /// -1 means update checks are turned off. The private setter and the OK handler both use that
    /// rule.
    /// </summary>
    private int daysToNotify = -1;
    private bool? isUsageTrackingEnabled = null;

    #endregion

    #region Constructor

    public UpdateOptionsViewDlg()
    {
      initialize();
    }

    #endregion

    #region Fields
#pragma warning disable 169, 414

    #region ApplicationUpdateInfos

    public static DependencyProperty ApplicationUpdateInfosProperty = DependencyProperty.Register(
      "ApplicationUpdateInfos",                                                                  //Variable name
      typeof(ObservableCollection<ApplicationUpdateInfo>),                                       //Variable type
      typeof(UpdateOptionsViewDlg));                                                             //Control type

    public ObservableCollection<ApplicationUpdateInfo> ApplicationUpdateInfos
    {
      get { return (ObservableCollection<ApplicationUpdateInfo>) GetValue(ApplicationUpdateInfosProperty); }
      set { SetValue(ApplicationUpdateInfosProperty, value); }
    }

    #endregion

#pragma warning restore 169, 414
    #endregion

    #region Properties

    public bool AutoCheck { get;  set; }
    public UpdateController UpdateController { get; set; }

    /// <summary>
    /// When updates are off, the getter reports 31, not -1. It also reports 31 when nothing is
    /// selected in the combo box.
    /// </summary>
    public int NotifyAgainIn
    {
      get
      {
        if(radioButtonTurnUpdatesOff.IsChecked == true)
        {
          return defaultDaysToNotify;
        }
        else
        {
          if(comboBoxTimeBetweenUpgrades.SelectedValue == null)
          {
            return defaultDaysToNotify;
          }
          else
          {
            return (int)comboBoxTimeBetweenUpgrades.SelectedValue;
          }
        }
      }
      // A negative count checks "off" and preselects one month. Any other count checks "look for
      // updates" and tries to select the item with that value. If nothing ends up selected, it
      // falls back to the one-month item.
      private set
      {
        this.daysToNotify = value;
        if(this.daysToNotify < 0)
        {
          radioButtonTurnUpdatesOff.IsChecked = true;
          comboBoxTimeBetweenUpgrades.SelectedIndex = defaultSelectedIndex;
        }
        else
        {
          radioButtonLookForUpdates.IsChecked = true;
          comboBoxTimeBetweenUpgrades.SelectedValue = this.daysToNotify;
          if(comboBoxTimeBetweenUpgrades.SelectedValue == null)
          {
            comboBoxTimeBetweenUpgrades.SelectedIndex = defaultSelectedIndex;
          }
        }
      }
    }
    public bool IsUsageTrackingEnabled
    {
      // Returns false whatever value was set.
      get { return false; }
      set { this.isUsageTrackingEnabled = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// InitializeComponent must run first, because it creates the controls. The items must be added
    /// before NotifyAgainIn is set, so that the saved day count can match an item.
    /// </summary>
    private void initialize()
    {
      InitializeComponent();
      comboBoxTimeBetweenUpgrades.Items.Add(new PairCaptionValue(Properties.Resources.OneDay, 1));
      comboBoxTimeBetweenUpgrades.Items.Add(new PairCaptionValue(Properties.Resources.OneWeek, 7));
      comboBoxTimeBetweenUpgrades.Items.Add(new PairCaptionValue(Properties.Resources.TwoWeeks, 14));
      comboBoxTimeBetweenUpgrades.Items.Add(new PairCaptionValue(Properties.Resources.OneMonth, defaultDaysToNotify));
      comboBoxTimeBetweenUpgrades.Items.Add(new PairCaptionValue(Properties.Resources.TwoMonths, 2 * defaultDaysToNotify));
      comboBoxTimeBetweenUpgrades.Items.Add(new PairCaptionValue(Properties.Resources.SixMonths, 6 * defaultDaysToNotify));
      comboBoxTimeBetweenUpgrades.Items.Add(new PairCaptionValue(Properties.Resources.OneYear, 365));

      IDaysToNotifyUpdatesReader daysToNotifyUpdates = new CommandCenterUpdateTimeFrame();
      NotifyAgainIn = daysToNotifyUpdates.GetNotificationDays();
      ApplicationUpdateInfos = ObjectFactory.FindAvailableApplicationUpdateInfos();
     }

    /// <summary>
    /// When AutoCheck is true, the "check for updates" button is hidden. The return value is the
    /// dialog result that OK (true) or Cancel (false) sets.
    /// </summary>
    public bool? ShowView()
    {
      if (this.AutoCheck)
      {
        buttonCheckForUpdates.Visibility = Visibility.Hidden;
      }

      return ShowDialog();
    }
    #endregion

    #region Events

    /// <summary>
    /// Works out the value to store without using the NotifyAgainIn getter. That way "off" is saved
    /// as -1 and not 31. It saves before setting DialogResult, which closes the dialog.
    /// </summary>
    private void buttonOk_Click(object sender, RoutedEventArgs e)
		{
			if(radioButtonTurnUpdatesOff.IsChecked == true)
			{
				this.daysToNotify = -1;
			}
			else
			{
				this.daysToNotify = comboBoxTimeBetweenUpgrades.SelectedValue != null
									? (int)comboBoxTimeBetweenUpgrades.SelectedValue : defaultDaysToNotify;
			}

			IDaysToNotifyUpdatesSetter daysToNotifyUpdates = new CommandCenterUpdateTimeFrame();
			daysToNotifyUpdates.SetNotificationDays(daysToNotify);

			DialogResult = true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

    /// <summary>
    /// Checks for null because this handler may run while the XAML is loading, before the combo box
    /// field is assigned.
    /// </summary>
    private void radioButtonLookForUpdates_Checked(object sender, RoutedEventArgs e)
    {
      if(comboBoxTimeBetweenUpgrades != null)
      {
        comboBoxTimeBetweenUpgrades.Focus();
      }
    }

    /// <summary>
    /// The process runs to completion before the download is checked. If no update was downloaded,
    /// the dialog stays open. Any exception from launching or shutting down is swallowed, so the
    /// dialog then stays open as well.
    /// </summary>
    private void buttonCheckForUpdates_Click(object sender, RoutedEventArgs e)
    {
      UpgradeProcess upgradeProcess = this.UpdateController.NewAutoUpdateProcess();
      upgradeProcess.Execute();

      string downloadedFile = upgradeProcess.DownloadedFile;
      if(!UpdateController.UpdateWasDownloaded(downloadedFile))
      {
        return;
      }

      try
      {
        UpdateController.LaunchUpdate(downloadedFile);
        Application.Current.Shutdown();
      }
      catch
      {
      }
    }

    private void checkBoxEnableTracking_Click(object sender, RoutedEventArgs e)
    {
    }

    #endregion
  }
}
