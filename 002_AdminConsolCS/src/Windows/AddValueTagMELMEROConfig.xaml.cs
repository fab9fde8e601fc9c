/*
 * A WPF dialog that builds one new IParameter, either a TagParameter or a ValueParameter as chosen
 * in the iparams list, fills it from the name, description, active and value inputs, and hands it
 * to subscribers of IParameterEvent without closing itself. Optional popup pickers fill the name
 * box from the Name of each supplied type and the value box from the keys of an ObjDBFieldLink
 * dictionary read through StaticMembersDynamicWrapper on the values type. Each picker popup is
 * built on demand, discarded when its OK button is pressed, and rebuilt on the next open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RFIDTools.XMLConfig;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using AdminConsolCS.Common;
using System.Windows.Documents;
using System.Linq;

namespace AdminConsolCS.Windows
{
    /// <summary>
    /// Логика взаимодействия для AddValueTagMELMEROConfig.xaml
    /// </summary>
    public partial class AddValueTagMELMEROConfig : Window
    {
        /// <summary>
        /// Subscribers receive the finished parameter object itself as the second argument, not an
        /// EventArgs subclass.
        /// </summary>
        public delegate void IParameterEventHandler(object sender, IParameter EventArgs);
        public event IParameterEventHandler IParameterEvent;

        /// <summary>
        /// Name picker popup; null whenever it has to be rebuilt on the next button click.
        /// </summary>
        private Popup popupCbx;
        /// <summary>
        /// Value picker popup; its null state also drives the open/close toggle in
        /// btnSelectValue_Click.
        /// </summary>
        private Popup popupVals;
        private ComboBox cbxNamesPopup;
        private ComboBox cbxValuesPopup;
        /// <summary>
        /// The parameter being edited; replaced with a fresh instance on every iparams selection
        /// change and filled in only by add_Click.
        /// </summary>
        private IParameter val;
        /// <summary>
        /// Types offered by the name picker; null disables that picker.
        /// </summary>
        private List<Type> names;
        /// <summary>
        /// Type whose ObjDBFieldLink keys feed the value picker; null disables that picker.
        /// </summary>
        private Type values;

        /// <summary>
        /// With this constructor names and values stay null and neither picker button is touched.
        /// </summary>
        public AddValueTagMELMEROConfig()
        {
            InitializeComponent();
            Init();
        }

        public AddValueTagMELMEROConfig(List<Type> names, Type values)
        {
            this.names = names;
            this.values = values;

            InitializeComponent();
            Init();

            // Each picker button is shown only when its data source was supplied.
            if (names != null)
            {
                btnSelectName.Visibility = Visibility.Visible;
            }

            if (values != null)
            {
                btnSelectValue.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The two list entries are matched in lower case by iparams_SelectionChanged to pick the
        /// parameter type.
        /// </summary>
        private void Init()
        {
            iparams.DataContext = new List<string> { "Узел", "Значение" };
            iparams.SelectedIndex = 0;
        }

        /// <summary>
        /// Requires val to have been created by iparams_SelectionChanged, since it is dereferenced
        /// before any check.
        /// </summary>
        private void add_Click(object sender, RoutedEventArgs e)
        {
            // Description is written before validation, so a rejected attempt still leaves it set
            // on val.
            val.Description = description.Text;
            if (String.IsNullOrWhiteSpace(name.Text.Trim()))
            {
                MessageBox.Show("Не указано название параметра!", "Внимание");
                return;
            }
            val.Name = name.Text;
            // An indeterminate checkbox (null) counts as active: null gives true, true gives true,
            // and false gives false.
            val.Active = active.IsChecked == null || (active.IsChecked != null && ((bool)active.IsChecked));
            val.ActiveSpecified = true;
            // A tag parameter always starts with an empty Items array; only a value parameter
            // needs the value box filled.
            if (val is TagParameter)
            {
                ((TagParameter)val).Items = new object[] { };
            }
            else if (val is ValueParameter)
            {
                if (String.IsNullOrWhiteSpace(value.Text.Trim()))
                {
                    MessageBox.Show("Не указано значение параметра!", "Внимание");
                    return;
                }
                ((ValueParameter)val).Value = value.Text;
            }

            // val is not replaced after raising, so a second Add without changing the type raises
            // and overwrites the same instance again.
            if (IParameterEvent != null)
            {
                IParameterEvent(this, val);
            }
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each change creates a new object, so data from a previous choice is not carried over.
        /// </summary>
        private void iparams_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (iparams.SelectedValue != null)
            {
                if (iparams.SelectedValue.ToString().ToLower().Equals("узел"))
                {
                    val = new TagParameter();
                }
                else if (iparams.SelectedValue.ToString().ToLower().Equals("значение"))
                {
                    val = new ValueParameter();
                }
            }
        }

        #region Code Popup

        #region [ Some Controls ]

        /// <summary>
        /// Builds the name picker: a 220x35 bordered panel holding a 150-wide combo box and an OK
        /// button, placed below the name box and styled with the application resources NormalBrush
        /// and LightBlack. Requires names to be non-null.
        /// </summary>
        private void InitComboNames()
        {
            popupCbx = new Popup();
            var bdr = new Border
            {
                Width = 220,
                Height = 35,
                Padding = new Thickness(1),
                Background = (Application.Current.FindResource("NormalBrush") as SolidColorBrush),
                BorderBrush = (Application.Current.FindResource("LightBlack") as SolidColorBrush),
                BorderThickness = new Thickness(1)
            };
            var pnl = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center
            };
            cbxNamesPopup = new ComboBox
            {
                Width = 150,
                Height = 23,
                Margin = new Thickness(2)
            };
            // The leading empty entry lets the user clear the name; for names [A, B] the items are
            // "", "A", "B".
            var listWithEmptyItem = new List<string> { String.Empty };
            listWithEmptyItem.AddRange(names.Select(x => x.Name));
            cbxNamesPopup.ItemsSource = listWithEmptyItem;
            var okbtn = new Button
            {
                Content = "OK",
                Width = 50,
                Height = 23,
            };
            okbtn.Click += new RoutedEventHandler(btn_Click);
            pnl.Children.Add(cbxNamesPopup);
            pnl.Children.Add(okbtn);
            bdr.Child = pnl;
            popupCbx.Child = bdr;
            popupCbx.PlacementTarget = name;
            popupCbx.Placement = PlacementMode.Bottom;
        }

        /// <summary>
        /// Dropping the popup forces Button_Click to build a fresh list next time.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            popupCbx.IsOpen = false;
            popupCbx = null;
            // The name is cleared first, so OK with nothing or the empty entry selected leaves it
            // empty and add_Click then rejects it.
            name.Text = String.Empty;
            if (cbxNamesPopup != null)
            {
                if (cbxNamesPopup.SelectedValue != null)
                {
                    name.Text = cbxNamesPopup.SelectedValue.ToString();
                }
            }
        }

        /// <summary>
        /// Builds the popup only when none exists; once OK has nulled it, the next click builds a
        /// new one.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (names != null)
            {
                if (popupCbx == null)
                {
                    InitComboNames();
                }
                popupCbx.IsOpen = true;
            }
        }

        /// <summary>
        /// Same layout as the value picker built from a Type, but first finds the type in names
        /// whose Name matches the trimmed item, ignoring case, and lists the keys of its
        /// ObjDBFieldLink dictionary. The popup and combo box are written back through the ref
        /// parameters.
        /// </summary>
        private void InitComboNames(ref Popup popupCbx, ref ComboBox cbxNamesPopup, string item)
        {
            popupCbx = new Popup();
            var bdr = new Border
            {
                Width = 220,
                Height = 35,
                Padding = new Thickness(1),
                Background = (Application.Current.FindResource("NormalBrush") as SolidColorBrush),
                BorderBrush = (Application.Current.FindResource("LightBlack") as SolidColorBrush),
                BorderThickness = new Thickness(1)
            };
            var pnl = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center
            };
            cbxNamesPopup = new ComboBox
            {
                Width = 150,
                Height = 23,
                Margin = new Thickness(2)
            };
            // The popup is already assigned to the caller here, so a blank item yields an empty
            // popup rather than null.
            if (String.IsNullOrWhiteSpace(item.Trim()))
            {
                return;
            }
            try
            {
                // Any() and FirstOrDefault() use the same match, so FirstOrDefault takes the first
                // of any duplicates by name.
                if (names.Any(x => x.Name.ToLower().Equals(item.Trim().ToLower())))
                {
                    dynamic tw = new StaticMembersDynamicWrapper(names.FirstOrDefault(x => x.Name.ToLower().Equals(item.Trim().ToLower())));
                    var dictionary = tw.ObjDBFieldLink as Dictionary<string, string>;
                    if (dictionary != null)
                    {
                        var collection = dictionary.Keys;
                        if (collection != null)
                        {
                            var list = collection.ToList();
                            var listWithEmptyItem = new List<string> { string.Empty };
                            listWithEmptyItem.AddRange(list);
                            cbxNamesPopup.ItemsSource = listWithEmptyItem;
                            var okbtn = new Button
                            {
                                Content = "OK",
                                Width = 50,
                                Height = 23,
                            };
                            okbtn.Click += new RoutedEventHandler(btn_Click_Vals);
                            pnl.Children.Add(cbxNamesPopup);
                            pnl.Children.Add(okbtn);
                            bdr.Child = pnl;
                            popupCbx.Child = bdr;
                            popupCbx.PlacementTarget = name;
                            popupCbx.Placement = PlacementMode.Bottom;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a value picker listing an empty entry followed by the keys of the static
        /// ObjDBFieldLink member read from item, and assigns the popup and combo box to the fields
        /// passed by ref.
        /// </summary>
        private void InitComboNames(ref Popup popupCbx, ref ComboBox cbxNamesPopup, Type item)
        {
            popupCbx = new Popup();
            var bdr = new Border
            {
                Width = 220,
                Height = 35,
                Padding = new Thickness(1),
                Background = (Application.Current.FindResource("NormalBrush") as SolidColorBrush),
                BorderBrush = (Application.Current.FindResource("LightBlack") as SolidColorBrush),
                BorderThickness = new Thickness(1)
            };
            var pnl = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center
            };
            cbxNamesPopup = new ComboBox
            {
                Width = 150,
                Height = 23,
                Margin = new Thickness(2)
            };
            // Because the popup was created above, the caller gets a non-null popup without
            // content when item is null.
            if (item == null)
            {
                return;
            }
            try
            {
                // Any exception raised while reading ObjDBFieldLink is swallowed by the empty
                // catch, and the popup is left without a child; a member that is not a
                // Dictionary<string, string> has the same result through the as cast.
                dynamic tw = new StaticMembersDynamicWrapper(item);
                var dictionary = tw.ObjDBFieldLink as Dictionary<string, string>;
                if (dictionary != null)
                {
                    var collection = dictionary.Keys;
                    if (collection != null)
                    {
                        var list = collection.ToList();
                        var listWithEmptyItem = new List<string> { string.Empty };
                        listWithEmptyItem.AddRange(list);
                        cbxNamesPopup.ItemsSource = listWithEmptyItem;
                        var okbtn = new Button
                        {
                            Content = "OK",
                            Width = 50,
                            Height = 23,
                        };
                        okbtn.Click += new RoutedEventHandler(btn_Click_Vals);
                        pnl.Children.Add(cbxNamesPopup);
                        pnl.Children.Add(okbtn);
                        bdr.Child = pnl;
                        popupCbx.Child = bdr;
                        popupCbx.PlacementTarget = name;
                        popupCbx.Placement = PlacementMode.Bottom;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Mirrors btn_Click for the value box: it closes and discards the popup, clears the value,
        /// then copies a non-null selection.
        /// </summary>
        private void btn_Click_Vals(object sender, RoutedEventArgs e)
        {
            popupVals.IsOpen = false;
            popupVals = null;
            value.Text = String.Empty;
            if (cbxValuesPopup != null)
            {
                if (cbxValuesPopup.SelectedValue != null)
                {
                    value.Text = cbxValuesPopup.SelectedValue.ToString();
                }
            }
        }

        /// <summary>
        /// Works as a toggle: with a popup present it closes and discards it and leaves it closed;
        /// otherwise it builds a new one from values and opens it.
        /// </summary>
        private void btnSelectValue_Click(object sender, RoutedEventArgs e)
        {
            if (popupVals != null)
            {
                popupVals.IsOpen = false;
                popupVals = null;
            }
            else if (popupVals == null)
            {
                InitComboNames(ref popupVals, ref cbxValuesPopup, values);
            }
            if (popupVals != null)
            {
                popupVals.IsOpen = true;
            }
        }

        #endregion

        #endregion
    }
}
