/*
 * Wraps the Windows Forms message box with the product's own icon, button and result enums. Show
 * translates the chosen buttons and icon, shows the box and maps the dialog result back.
 * RestartCancel is rendered as OK and Cancel, and only its OK turns into Restart.
 */
using System.Windows.Forms;

namespace CommonTools.Classes.GarriVel.Tools
{
    public enum MsgBoxIcon
    {
        NONE,
        Information,
        Exclamation,
        Warning,
        QUESTION
    }

    public enum MsgBoxButtons
    {
        OK,
        /// <summary>
        /// Alias of OK, so both spellings select the single OK button.
        /// </summary>
        Ok = OK,
        RestartCancel,
        YesNo
    }

    public enum MsgBoxDefaultButton
    {
        Button1,
        Button2
    }

    public enum MsgBoxResult
    {
        None,
        Yes,
        No,
        Restart
    }

    /// <summary>
    /// Message box of the product; RestartCancel shows OK and Cancel, where OK answers Restart
    /// </summary>
    public static class MsgBox
    {
        public static MsgBoxResult Show(string title, string message, MsgBoxIcon icon, MsgBoxButtons buttons = MsgBoxButtons.OK, MsgBoxDefaultButton defaultButton = MsgBoxDefaultButton.Button1)
        {
            // Only Button2 selects the second button; any other value, even an undefined one,
            // falls back to the first.
            var result = MessageBox.Show(message, title, toMessageBoxButtons(buttons), toMessageBoxIcon(icon),
                defaultButton == MsgBoxDefaultButton.Button2 ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1);

            switch (result)
            {
                case DialogResult.Yes:
                    return MsgBoxResult.Yes;
                case DialogResult.No:
                    return MsgBoxResult.No;
                case DialogResult.OK:
                    // OK means Restart only for RestartCancel. For the plain OK box it gives None,
                    // as do Cancel and closing the box, through the default case.
                    return buttons == MsgBoxButtons.RestartCancel ? MsgBoxResult.Restart : MsgBoxResult.None;
                default:
                    return MsgBoxResult.None;
            }
        }

        private static MessageBoxButtons toMessageBoxButtons(MsgBoxButtons buttons)
        {
            switch (buttons)
            {
                case MsgBoxButtons.RestartCancel:
                    // There is no Restart button, so the OK button carries that answer.
                    return MessageBoxButtons.OKCancel;
                case MsgBoxButtons.YesNo:
                    return MessageBoxButtons.YesNo;
                default:
                    return MessageBoxButtons.OK;
            }
        }

        private static MessageBoxIcon toMessageBoxIcon(MsgBoxIcon icon)
        {
            switch (icon)
            {
                case MsgBoxIcon.Information:
                    return MessageBoxIcon.Information;
                case MsgBoxIcon.Exclamation:
                    return MessageBoxIcon.Exclamation;
                case MsgBoxIcon.Warning:
                    return MessageBoxIcon.Warning;
                case MsgBoxIcon.QUESTION:
                    return MessageBoxIcon.Question;
                default:
                    // NONE and any value not listed above show no icon.
                    return MessageBoxIcon.None;
            }
        }
    }
}
