/*
 * Shows a text block's tooltip only when the block's text is wider than the width it was rendered
 * at.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Globalization;

namespace GarriVel.GraphicsAmplifier.ServiceController.ResourceDictionaries
{
	public partial class CyberelSandbox
	{
		private void textBlock_ToolTipOpening(object sender, ToolTipEventArgs e)
		{
			if (!(sender is TextBlock textBlock))
			{
				return;
			}

			FormattedText formattedText = new FormattedText(textBlock.Text,
				CultureInfo.CurrentCulture,
				textBlock.FlowDirection,
				new Typeface(textBlock.FontFamily, textBlock.FontStyle,
				textBlock.FontWeight, textBlock.FontStretch),
				textBlock.FontSize,
				textBlock.Foreground );

			// Marking the event handled cancels the tooltip. For example, text measuring 80 px in
			// a 100 px block shows no tooltip, while 120 px lets it open.
			if (formattedText.Width <= textBlock.RenderSize.Width)
			{
				e.Handled = true;
			}
        }
	}
}
