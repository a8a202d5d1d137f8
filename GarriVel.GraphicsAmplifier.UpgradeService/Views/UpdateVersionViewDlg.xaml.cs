/*
 * A modal window that lists the application updates bound through ApplicationUpdateInfos and asks
 * the user to confirm one. ShowDetailsAndConfirmUpdate clears the selection, shows the window and
 * returns Result. Result is Yes when an "Upgrade Now" button was pressed, with that button's
 * update info stored as the selection, and No when "No Thanks" was pressed. The Options button
 * opens the options dialog from ObjectFactory. The window can be dragged by clicking anywhere
 * except inside a list box.
 */
#region "Namespaces"

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GarriVel.GraphicsAmplifier.UpgradeService.Classes;
using CommonTools;
using CommonTools.Classes;
using CommonTools.Classes.GarriVel.Tools;
using Label = System.Windows.Controls.Label;
using Button = System.Windows.Controls.Button;
using ListBox = System.Windows.Controls.ListBox;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;

#endregion

namespace GarriVel.GraphicsAmplifier.UpgradeService.Views
{
    /// <summary>
    /// Interaction logic for UpdateVersionViewDlg.xaml
    /// </summary>
    public partial class UpdateVersionViewDlg : FXWindow, UpdateView
    {
        #region Constructor

        public UpdateVersionViewDlg()
        {
            initialize();
        }

        #endregion

        #region Properties
        #pragma warning disable 169, 414

        #region ApplicationUpdateInfos

        public static DependencyProperty ApplicationUpdateInfosProperty = DependencyProperty.Register(
            "ApplicationUpdateInfos",                                                               //Variable name
            typeof(ObservableCollection<ApplicationUpdateInfo>),                                    //Variable type
            typeof(UpdateVersionViewDlg));                                                          //Control type

        public ObservableCollection<ApplicationUpdateInfo> ApplicationUpdateInfos
        {
            get { return (ObservableCollection<ApplicationUpdateInfo>) GetValue(ApplicationUpdateInfosProperty); }
            set { SetValue(ApplicationUpdateInfosProperty, value); }
        }

        #endregion

        #region ApplicationUpdateInfoSelected

        /// <summary>
        /// Last Update Version Selected
        /// </summary>
        public static DependencyProperty ApplicationUpdateInfoSelectedProperty = DependencyProperty.Register(
            "ApplicationUpdateInfoSelected",                                                                //Variable name
            typeof(ApplicationUpdateInfo),                                                                  //Variable type
            typeof(UpdateVersionViewDlg));                                                                  //Control type

        /// <summary>
        /// Only buttonUpgradeNow_Click sets this. Because it is cleared before each show, null
        /// after the dialog returns means no upgrade was picked.
        /// </summary>
        public ApplicationUpdateInfo ApplicationUpdateInfoSelected
        {
            get { return (ApplicationUpdateInfo) GetValue(ApplicationUpdateInfoSelectedProperty); }
            set { SetValue(ApplicationUpdateInfoSelectedProperty, value); }
        }

        #endregion

        #region IsOptionsVisible

        /// <summary>
        /// Registered without metadata, so it starts out false.
        /// </summary>
        public static DependencyProperty IsOptionsVisibleProperty = DependencyProperty.Register(
            "IsOptionsVisible",                                                                 //Variable name
            typeof(bool),                                                                       //Variable type
            typeof(UpdateVersionViewDlg));                                                      //Control type

        /// <summary>
        /// Indicates if the Options button can be shown
        /// </summary>
        public bool IsOptionsVisible
        {
            get { return (bool)GetValue(IsOptionsVisibleProperty); }
            set {  SetValue(IsOptionsVisibleProperty, value); }
        }

        #endregion

#pragma warning restore 169, 414
        #endregion
 
        #region Methods

        private void initialize()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Result is not reset here. If the window is closed some other way, the method returns the
        /// previous Result, or its default on the first show.
        /// </summary>
        public MsgBoxResult ShowDetailsAndConfirmUpdate()
        {
            ApplicationUpdateInfoSelected = null;
            ShowDialog();

            return Result;
        }

        /// <summary>
        /// autoCheck is passed through, so when it is true the options dialog hides its "check for
        /// updates" button.
        /// </summary>
        public void ShowUpgradeOptions(bool autoCheck)
        {
            UpdateOptionsView updateOptionsView = ObjectFactory.NewUpdateOptionsViewDlg(string.Empty, autoCheck, false);
            updateOptionsView.ShowView();
        }

        #endregion

        #region Events

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
      {
        base.OnMouseLeftButtonDown(e);

        // Clicks that start in a list box are left for selection and scrolling. DragMove is only
        // safe here because the left button is down.
        if(!(e.Source is ListBox))
        {
          DragMove();
      }
    }

        #region Buttons

        public MsgBoxResult Result;

        /// <summary>
        /// autoCheck is fixed to true, so the options dialog opened from here never shows its
        /// "check for updates" button.
        /// </summary>
        private void buttonOptions_Click(object sender, RoutedEventArgs e)
        {
            UpdateOptionsView updateOptionsView = ObjectFactory.NewUpdateOptionsViewDlg(string.Empty, true, false);
            updateOptionsView.ShowView();
        }

        private void buttonUpgradeNow_Click(object sender, RoutedEventArgs e)
        {
            // Each "Upgrade Now" button carries its ApplicationUpdateInfo in Tag. A click from a
            // sender that is not a Button is ignored.
            Button button = sender as Button;
            if (button == null)
            {
                return;
            }

            ApplicationUpdateInfoSelected = button.Tag as ApplicationUpdateInfo;
            // With two entries, for example, the stored last check date becomes now minus one
            // year. With one entry, the date is left unchanged.
            if (this.ApplicationUpdateInfos.Count > 1)
            {
                IDaysToNotifyUpdatesSetter daysToNotifyUpdates = new CommandCenterUpdateTimeFrame();
                daysToNotifyUpdates.SetLastCheckDate(System.DateTime.Now.AddYears(-1));
            }
            Result = MsgBoxResult.Yes;
            Close();
        }

        private void buttonNoThanks_Click(object sender, RoutedEventArgs e)
        {
            Result = MsgBoxResult.No;
            Close();
        }
        #endregion
    }

    #endregion
}
