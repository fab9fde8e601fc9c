/*
 * Holds a text string and a brush for WPF data binding. Every setter stores the value and then
 * raises PropertyChanged with the property's name, so bound controls reread it.
 */
namespace AdapterConsole
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class NotifyFields : INotifyPropertyChanged
    {
        private string text = string.Empty;

        /// <summary>
        /// Starts as a light yellow brush, so bindings show that colour until Color is first
        /// assigned.
        /// </summary>
        private Brush color = new SolidColorBrush(Colors.LightYellow);

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string info)
        {
            // Skips raising when no handler is subscribed; invoking a null event would throw.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                this.text = value;
                this.OnPropertyChanged("Text");
            }
        }

        public Brush Color
        {
            get
            {
                return this.color;
            }

            set
            {
                this.color = value;
                this.OnPropertyChanged("Color");
            }
        }
    }
}
