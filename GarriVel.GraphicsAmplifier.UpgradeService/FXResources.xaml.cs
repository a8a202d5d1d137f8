/*
 * Code-behind for a resource dictionary whose tooltip handler hides a TextBlock's tooltip when its
 * text already fits.
 */
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Media;

namespace GarriVel.GraphicsAmplifier.UpgradeService
{
    /// <summary>
    /// FXResources class
    /// </summary>
    public partial class FXResources : ResourceDictionary
    {
        #region Methods

        private void TextBlock_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var txtBlock = sender as TextBlock;

            if( txtBlock != null )
            {
                // Measures the full text with the block's own font, size, flow direction and
                // current culture.
                var ft = new FormattedText(
                    txtBlock.Text,
                    CultureInfo.CurrentCulture,
                    txtBlock.FlowDirection,
                    new Typeface(txtBlock.FontFamily, txtBlock.FontStyle, txtBlock.FontWeight, txtBlock.FontStretch),
                    txtBlock.FontSize,
                    txtBlock.Foreground);
                
                if (ft.Width <= (txtBlock.RenderSize.Width))
                {
                    // Handling the event cancels the tooltip, so it opens only when the measured
                    // width exceeds the rendered width.
                    e.Handled = true;
                }
            }
        }
        
        #endregion

    }
}
