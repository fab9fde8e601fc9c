using System;
using System.Windows;
using System.Windows.Controls;

namespace AdminConsolCS.Windows
{
    /// <summary>
    /// Окно сообщения консоли с кнопками OK, Да, Нет, Отмена; нажатая кнопка - в MessageBoxRetVal
    /// </summary>
    public partial class MessageWindow : Window
    {
        public MessageWindow()
        {
            InitializeComponent();
        }

        public MessageBoxResult MessageBoxRetVal { get; private set; }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxRetVal = (MessageBoxResult)Enum.Parse(typeof(MessageBoxResult), (string)((Button)sender).Tag);
            Close();
        }

        /// <summary>
        /// Закрывает окно, если оно еще открыто
        /// </summary>
        public void Off()
        {
            if (IsLoaded) Close();
        }
    }
}
