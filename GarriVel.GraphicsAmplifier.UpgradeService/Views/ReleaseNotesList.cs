/*
 * An observable list of strings that starts out holding three fixed release note entries.
 */
namespace GarriVel.GraphicsAmplifier.UpgradeService.Views
{
  using System.Collections.ObjectModel;

  public class ReleaseNotesList : ObservableCollection<string>
  {
    public ReleaseNotesList()
    {
        this.Add("Release Note 1");
        this.Add("Release Note 2");
        this.Add("Release Note 3");
    }
  }
}
