/*
 * Shows messages and questions in the app's own MessageWindow and falls back to the standard WPF
 * MessageBox if anything in that path throws. The overloads without a button set open the window
 * non-modally and return at once. The overloads with a button set choose which buttons are
 * visible, block on ShowDialog, read the window's MessageBoxRetVal, then call Off. The overloads
 * without a title use a fixed default title.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
namespace AdminConsolCS.Windows
{
    public class AlertWindow
    {
        /// <summary>
        /// Returns before the user responds and reports no choice. Only the OK button is made
        /// visible.
        /// </summary>
        public static void Show(string message, string title)
        {
            try
            {
                MessageWindow messageWindow = new MessageWindow() { Title = title, txbMessage = { Text = message}, btnOK = { Visibility = Visibility.Visible }, btnNo = { Visibility = Visibility.Collapsed }, btnYes = { Visibility = Visibility.Collapsed }, Visibility = Visibility.Visible };
                messageWindow.Show();
            }
            catch (Exception)
            {
                // The fallback box is modal, so unlike the window path this call blocks until the
                // user dismisses it.
                MessageBox.Show(message, title);
            }
        }

        /// <summary>
        /// Passes the same default title that the untitled button overload uses.
        /// </summary>
        public static void Show(string message)
        {
            Show(message, "Внимание");
        }

        public static MessageBoxResult Show(string message, MessageBoxButton button)
        {
            try
            {
                MessageWindow messageWindow = new MessageWindow();
                MessageBoxResult result = MessageBoxResult.None;


                messageWindow.Title = "Внимание";
                messageWindow.txbMessage.Text = message;

                // Only YesNo, OK and YesNoCancel change visibility. Any other set, such as
                // OKCancel, keeps whatever button state the window already has.
                switch (button)
                {
                    case MessageBoxButton.YesNo:
                        messageWindow.btnOK.Visibility = Visibility.Collapsed;
                        messageWindow.btnNo.Visibility = Visibility.Visible;
                        messageWindow.btnYes.Visibility = Visibility.Visible;
                        break;
                    case MessageBoxButton.OK:
                        messageWindow.btnOK.Visibility = Visibility.Visible;
                        messageWindow.btnNo.Visibility = Visibility.Collapsed;
                        messageWindow.btnYes.Visibility = Visibility.Collapsed;
                        break;
                    case MessageBoxButton.YesNoCancel:
                        messageWindow.btnOK.Visibility = Visibility.Collapsed;
                        messageWindow.btnNo.Visibility = Visibility.Visible;
                        messageWindow.btnYes.Visibility = Visibility.Visible;
                        // This is the only branch in the class that makes Cancel visible. YesNo
                        // leaves Cancel untouched.
                        messageWindow.btnCancel.Visibility = Visibility.Visible;
                        break;
                }
                messageWindow.Visibility = Visibility.Visible;
                messageWindow.ShowDialog();
                // The result is read only after ShowDialog returns, so it holds whatever value the
                // window set while it was open.
                result = messageWindow.MessageBoxRetVal;
                // Off is called only after the result has been copied out.
                messageWindow.Off();
                return result;
            }
            catch (Exception )
            {
                // This also catches failures after the dialog has already been answered, such as
                // from Off. In that case the user is asked a second time through MessageBox.
                return MessageBox.Show(message, "Внимание", button);
            }
        }

        /// <summary>
        /// Unlike the untitled overload, this has no YesNoCancel branch, so that set keeps the
        /// window's existing Cancel visibility.
        /// </summary>
        public static MessageBoxResult Show(string message, string title, MessageBoxButton button)
        {
            try
            {
                MessageWindow messageWindow = new MessageWindow();

                MessageBoxResult result = MessageBoxResult.None;

                messageWindow.Title = title;
                messageWindow.txbMessage.Text = message;

                switch (button)
                {
                    case MessageBoxButton.YesNo:
                        messageWindow.btnOK.Visibility = Visibility.Collapsed;
                        messageWindow.btnNo.Visibility = Visibility.Visible;
                        messageWindow.btnYes.Visibility = Visibility.Visible;
                        break;
                    case MessageBoxButton.OK:
                        messageWindow.btnOK.Visibility = Visibility.Visible;
                        messageWindow.btnNo.Visibility = Visibility.Collapsed;
                        messageWindow.btnYes.Visibility = Visibility.Collapsed;
                        break;
                }
                messageWindow.Visibility = Visibility.Visible;
                messageWindow.ShowDialog();
                result = messageWindow.MessageBoxRetVal;
                messageWindow.Off();
                return result;
            }
            catch
            {
                // The caller's title and button set carry over to the standard box.
                return MessageBox.Show(message, title, button);
            }
        }
    }

    

}
