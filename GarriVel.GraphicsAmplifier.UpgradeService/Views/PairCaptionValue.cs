/*
 * Holds a caption and an integer that cannot be changed after construction. The options dialog
 * fills its interval combo box with these, one per day count.
 */
namespace GarriVel.GraphicsAmplifier.UpgradeService.Views
{
  public class PairCaptionValue
  {
    public int Value
    {
      get;
      private set;
    }

    public string Caption
    {
      get;
      private set;
    }

    public PairCaptionValue(string caption, int value)
    {
      this.Caption = caption;
      this.Value = value;
    }
  }
}
