/*
 * Shows a multi-line text box with OK and Cancel buttons and reports the outcome through
 * TextEditEvent. OK copies the box into Text and raises the event with that string. Cancel raises
 * it with null, so a subscriber tells the two apart by the argument.
 */
using System.Windows;
using System.Windows.Controls;

namespace AdminConsolCS.UserControls
{
    /// <summary>
    /// Interaction logic for TextEditor.xaml
    /// </summary>
    public partial class TextEditor : UserControl
    {
        public TextEditor()
        {
            InitializeComponent();
        }

        public TextEditor(string text)
        {
            InitializeComponent();

            // Only the box is seeded; Text stays null until OK is pressed.
            textEdit.Text = text;
        }

        public string Text { get; set; }

        public delegate void TextEditEventHandler(object sender, string e);    // define delegate
        public event TextEditEventHandler TextEditEvent;    // define event of Delegate type

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            Text = textEdit.Text;
            // With no subscriber, the click still updates Text but nobody is told.
            if (TextEditEvent != null)
            {
                TextEditEvent(this, Text);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (TextEditEvent != null)
            {
                // Text is left unchanged here, keeping its last accepted value.
                TextEditEvent(this, null);
            }
        }
    }
}
