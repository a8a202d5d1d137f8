namespace GarriVel.GraphicsAmplifier.UpgradeService.Views
{
    /// <summary>
    /// LaunchDialogEventHandler
    /// </summary>
    public delegate void LaunchDialogEventHandler();
}
