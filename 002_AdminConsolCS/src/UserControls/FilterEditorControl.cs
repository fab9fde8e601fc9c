/*
 * Builds a panel that lists the logical reader names from the server configuration, sorted, with a
 * text box and a button below. Selecting a reader loads its current filter name into the box, and
 * the button writes the trimmed text as that reader's filter. Each action makes a new
 * AppFileConfiguration and does nothing while no file is set or no reader is selected.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace AdminConsolCS.UserControls
{
    /// <summary>
    /// Фильтры логических считывателей из файла конфигурации сервера (EventsFilters): выбранному
    /// считывателю назначается имя фильтра
    /// </summary>
    public class FilterEditorControl : DockPanel
    {
        private readonly ListBox readers = new ListBox();
        private readonly TextBox filter = new TextBox { Width = 200, Margin = new Thickness(2) };

        public FilterEditorControl()
        {
            var save = new Button { Content = "Назначить фильтр", Margin = new Thickness(2) };
            save.Click += (sender, e) =>
            {
                var config = Config;
                if (config == null || readers.SelectedItem == null) return;
                config.UpdateFilter((string)readers.SelectedItem, filter.Text.Trim());
            };
            readers.SelectionChanged += (sender, e) =>
            {
                var config = Config;
                if (config != null && readers.SelectedItem != null) filter.Text = config.GetFilter((string)readers.SelectedItem);
            };
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(filter);
            panel.Children.Add(save);
            // The bottom panel is added before the list, so the list, as the DockPanel's last
            // child, fills the remaining space.
            SetDock(panel, Dock.Bottom);
            Children.Add(panel);
            Children.Add(readers);
            Loaded += (sender, e) =>
            {
                var config = Config;
                if (config != null) readers.ItemsSource = config.GetLogicalReadersNames().OrderBy(name => name).ToList();
            };
        }

        private static AppFileConfiguration Config
        {
            get { return string.IsNullOrEmpty(Common.CommServiceHelper.ConfigFile) ? null : new AppFileConfiguration(Common.CommServiceHelper.ConfigFile, true); }
        }
    }
}
