/*
 * Edits an MELMEROConfig tree of TagParameter nodes and ValueParameter leaves in place, shown
 * through a TreeListView bound to a RootConfig wrapper. The row that commands act on is kept as a
 * TreeViewItem in listView.Tag, set either by tree selection or by each context-menu handler
 * before it calls Add, Delete, paste or rename. Child lists are plain object arrays, so every
 * structural edit builds a new list and assigns a fresh array back to Items or Config.Parameter.
 * Parent nodes are found by searching from Config.Parameter downward, and most edits set
 * IsChanged, which raises PropertyChanged. Drag and drop, driven by the mouse-move, drag-over and
 * drop handlers, reorders ValueParameter siblings within one node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using AdminConsolCS.Common;
using RFIDTools.XMLConfig;
using AdminConsolCS.Windows;
using MenuItem = System.Windows.Controls.MenuItem;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace AdminConsolCS.UserControls
{
    public partial class CExpander : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only by te_TextEditEvent, after the popup editor returns non-blank text;
        /// IsChanged is not touched on that path.
        /// </summary>
        public delegate void ValChangeHandler();
        public event ValChangeHandler ValChange;

        #region Public

        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        public TagParameter TagParam
        {
            get { return tagParameter; }
            set { tagParameter = value; }
        }

        /// <summary>
        /// Configuration.
        /// </summary>
        public MELMEROConfig Config { get; set; }

        /// <summary>
        /// ÒÈÏ êîíòåêñòà, ê êîòîðîìó ïðèíàäëåæèò èñòî÷íèê êîìàíäû
        /// </summary>
        public Type ContextType { get; set; }

        public String Path { get; set; }

        internal DockPanel LastPanel { get; set; }

        /// <summary>
        /// Ïðèçíàê èçìåíåíèÿ ýëåìåíòà.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return isChanged;
            }
            // Each assignment raises PropertyChanged, even when the value does not change, so
            // listeners are notified again on every edit.
            set
            {
                isChanged = value;
                OnPropertyChanged("IsChanged");
            }
        }

        #endregion
        #region Private

        /// <summary>
        /// Row found under the mouse at the last selection; it becomes draggedItem and is handed to
        /// DoDragDrop when a drag starts.
        /// </summary>
        private TreeViewItem listViewSelected = null;
        /// <summary>
        /// Rename popup built by editMenuItem_Click; only one is kept, and any earlier one is
        /// closed before a new one is created.
        /// </summary>
        private Popup popupEditTag = null;
        /// <summary>
        /// Node being renamed; btnOk_Click copies tbxEditTag's text into its Name.
        /// </summary>
        private IParameter contextEditTag = null;
        private TextBox tbxEditTag = null;
        /// <summary>
        /// Row that the latest selection or context-menu command came from.
        /// </summary>
        private TreeViewItem tvitEditTag = null;
        private bool isChanged = false;
        /// <summary>
        /// Deep copy taken at copy time, so later edits to the original do not change what gets
        /// pasted; paste clones it again through ReCopiedParam.
        /// </summary>
        private IParameter copiedParam = null;
        /// <summary>
        /// Item of the selected row and its containing node; parentTag stays null for top-level
        /// nodes, which paste treats as an insert into Config.Parameter.
        /// </summary>
        private IParameter currentTag = null;
        private TagParameter parentTag = null;
        private TagParameter tagParameter;
        private string _Title;
        /// <summary>
        /// Set by listView_Selected so the mouse-up that ends the selecting click is ignored rather
        /// than read as a second click that deselects.
        /// </summary>
        private bool isJustSelected = false;
        /// <summary>
        /// Reference point for the drag threshold: a move of more than 10 units on either axis away
        /// from it counts as a drag.
        /// </summary>
        Point _lastMouseDown;
        private TreeViewItem draggedItem;
        /// <summary>
        /// Row under the drop point, set by listView_Drop while DoDragDrop runs and read after it
        /// returns.
        /// </summary>
        private TreeViewItem _target;
        /// <summary>
        /// Popup holding the long-value editor; te is the TextEditor inside it and lastTextBox the
        /// value box that was double-clicked, which receives the edited text.
        /// </summary>
        private Popup popup;
        TextEditor te;
        TextBox lastTextBox;
        #endregion

        public CExpander()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Add new controloption / option or tree node.
        /// </summary>
        public void Add()
        {
            AddValueTagMELMEROConfig win = null;

            TagParameter tag = null;

            // With no selected row, tag stays null, and the plain dialog below is used for a
            // top-level node.
            if (listView.Tag != null)
            {
                TreeViewItem tvi = listView.Tag as TreeViewItem;
                // A leaf cannot hold children, so the leaf's containing node, stored as parentTag
                // at selection time, is used to pick the dialog's type list.
                if (tvi.Header is ValueParameter)
                {
                    AlertWindow.Show("Выделенный элемент не является узлом!\nПараметр добавится к ближайшему узлу.", "Внимание");
                    tag = parentTag;
                }
                else
                {
                    tag = tvi.Header as TagParameter;
                }
            }

            if (tag != null)
            {
                List<Type> typeList = null;
                // Loads the RFIDTools assembly by its simple name and lists its types to find the
                // Info classes that describe what a node may contain.
                var assemblyRfidTools = Assembly.Load("RFIDTools");
                if (assemblyRfidTools != null)
                {
                    // StartsWith is case-sensitive, but the exclusion compares in lowercase, so
                    // InfoRFID is dropped whatever its casing.
                    typeList = assemblyRfidTools.GetTypes().Where(x => x.Name.StartsWith("Info") && !x.Name.ToLower().Equals("inforfid")).ToList();
                }
                // A node named profile in any casing gets the whole list of Info types; any other
                // node gets the one type whose name matches its own, ignoring case.
                if (tag.Name.ToLower().Equals("profile"))
                {
                    win = new AddValueTagMELMEROConfig(typeList, null);
                }
                else
                {
                    var type = typeList.FirstOrDefault(x => x.Name.ToLower().Equals(tag.Name.ToLower()));
                    if (type != null)
                    {
                        win = new AddValueTagMELMEROConfig(null, type);
                    }
                }
            }

            // Falls back to the parameterless dialog when nothing is selected or no Info type
            // matches the node's name.
            if (win == null)
            {
                win = new AddValueTagMELMEROConfig();
            }
            if (win != null)
            {
                // The new item comes back through IParameterEvent; ShowDialog blocks until
                // win_ValueParameterEvent closes the dialog or the user dismisses it.
                win.IParameterEvent += new AddValueTagMELMEROConfig.IParameterEventHandler(win_ValueParameterEvent);
                win.ShowDialog();
            }
        }

        /// <summary>
        /// Delect controloption / option or tree node.
        /// </summary>
        public void Delete()
        {
            if (listView.Tag != null)
            {
                // listView.Tag holds the row to delete, set either by selection or by
                // removeMenuItem_Click just before this call.
                TreeViewItem tvi = listView.Tag as TreeViewItem;
                IParameter parameter = tvi.Header as IParameter;
                if (parameter != null)
                {
                    object parent = null;
                    // Finds the owner of the item: Config itself when the item is a top-level
                    // node, otherwise the first node in any top-level subtree whose Items contain
                    // it; the loop stops at the first non-null result.
                    foreach (TagParameter tag in Config.Parameter)
                    {
                        if (parent == null)
                        {
                            if (tag.Equals(parameter))
                            {
                                parent = Config;
                                break;
                            }
                            else
                            {
                                parent = GetParentTag(tag, parameter);
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    // Rebuilds the sibling list without the item; every sibling that Equals it is
                    // skipped, so all equal entries go at once.
                    var tags = new List<IParameter>();
                    if (parent is MELMEROConfig)
                    {
                        MELMEROConfig rootTag = (MELMEROConfig)parent;
                        foreach (TagParameter tag in Config.Parameter)
                        {
                            if (tag.Equals(parameter))
                            {
                                continue;
                            }
                            tags.Add(tag);

                        }
                        // A new array is assigned rather than editing the old one, because arrays
                        // cannot shrink.
                        Config.Parameter = tags.OfType<TagParameter>().ToArray();
                    }
                    else
                    {
                        TagParameter t = (TagParameter)parent;
                        // Only IParameter entries survive the rebuild, so any other object kept in
                        // Items is dropped along with the deleted item.
                        foreach (IParameter tag in ((object[])t.Items).OfType<IParameter>())
                        {
                            if (tag.Equals(parameter))
                            {
                                continue;
                            }
                            tags.Add(tag);
                        }
                        t.Items = tags.ToArray();
                    }
                    IsChanged = true;
                }
            }
        }

        #region Classe AddWindow Event Method.

        /// <summary>
        /// Receives the item built in the dialog: with a selected node it is appended to that
        /// node's children, otherwise it must be a TagParameter and is appended to the top level.
        /// </summary>
        void win_ValueParameterEvent(object sender, IParameter EventArgs)
        {
            AddValueTagMELMEROConfig win = sender as AddValueTagMELMEROConfig;
            if (listView.Tag != null)
            {
                win.Close();
                // When the selected row is a leaf, the new item goes to the leaf's containing node.
                TagParameter tag = ((TreeViewItem)listView.Tag).Header as TagParameter ?? GetParentTagParameter(((TreeViewItem)listView.Tag).Header as IParameter);
                if (tag != null)
                {
                    if (tag.Items == null)
                    {
                        // A node with null Items gets a one-element array holding the new item.
                        tag.Items = new object[] { (object)EventArgs };
                    }
                    else
                    {
                        // Grows by one and puts the new item last; for example, 3 children become
                        // a 4-slot array with the new one at index 3.
                        object[] o = new Object[((object[])tag.Items).Length + 1];
                        ((object[])tag.Items).CopyTo(o, 0);
                        o[((object[])tag.Items).Length] = (object)EventArgs;
                        tag.Items = o;
                    }
                    IsChanged = true;
                }
            }
            else
            {
                // The top level holds only nodes; returning before Close keeps the dialog open so
                // the user can choose again.
                if (EventArgs is ValueParameter)
                {
                    MessageBox.Show("Парметр должен быть узлом!");
                    return;
                }
                else
                {
                    win.Close();
                    // Same append-by-copy as above, applied to Config.Parameter; for example, 2
                    // top-level nodes become 3 with the new one last.
                    TagParameter[] tag = new TagParameter[Config.Parameter.Length + 1];
                    Config.Parameter.CopyTo(tag, 0);
                    tag[Config.Parameter.Length] = EventArgs as TagParameter;
                    Config.Parameter = tag;
                    IsChanged = true;

                }
            }
        }

        #endregion
        #region Treelistview Event.

        /// <summary>
        /// Change MouseMove 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_MouseMove(object sender, MouseEventArgs e)
        {
            // Presses inside the value TextBox are left to the box for text selection and never
            // start a drag.
            TextBox currentTextbox = e.MouseDevice.DirectlyOver as TextBox;
            if (currentTextbox != null) return;
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Point currentPosition = e.GetPosition(listView);

                    // For example, a press at (100,50) and a pointer now at (105,62) differ by 12
                    // on Y, which exceeds 10, so a drag starts.
                    if ((Math.Abs(currentPosition.X - _lastMouseDown.X) > 10.0) || (Math.Abs(currentPosition.Y - _lastMouseDown.Y) > 10.0))
                    {
                        if (draggedItem == null)
                        {
                            draggedItem = listViewSelected;
                        }
                        if (draggedItem != null)
                        {
                            // DoDragDrop blocks until the drop finishes; during it listView_Drop
                            // sets _target and reports Move, which allows the reorder below.
                            DragDropEffects finalDropEffect = DragDrop.DoDragDrop(listView, listViewSelected, DragDropEffects.Move);
                            //Checking target is not null and item is dragging(moving)
                            if ((finalDropEffect == DragDropEffects.Move) && (_target != null))
                            {
                                // A Move drop was accepted
                                if (!draggedItem.Equals(_target))
                                {
                                    // Reorders through CopyItem and then clears both references so
                                    // the next drag starts fresh.
                                    CopyItem(draggedItem, _target);
                                    _target = null;
                                    draggedItem = null;

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during the drag is logged at Information level and the drag is
                // abandoned.
                Helpers.WriteLog(ex, EventLogEntryType.Information);
            }
        }

        /// <summary>
        /// Change Drop 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // Starts from None so a drop that does not land on a row reports no move and the
                // drag source leaves the tree as it is.
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                // The original source is usually an element inside a row's template, so its visual
                // parents are walked up to the enclosing TreeViewItem.
                TreeViewItem _currentItem = GetNearestContainer(e.OriginalSource as UIElement);

                if ((_currentItem != null) && (draggedItem != null))
                {
                    _target = _currentItem;
                    e.Effects = DragDropEffects.Move;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Change DragOver 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                // Uses the same 10-unit threshold as MouseMove, so small movements near the press
                // point leave Effects at whatever the event carried.
                Point currentPosition = e.GetPosition(listView);

                if ((Math.Abs(currentPosition.X - _lastMouseDown.X) > 10.0) ||
                     (Math.Abs(currentPosition.Y - _lastMouseDown.Y) > 10.0))
                {
                    TreeViewItem _currentItem = GetContainerOverCursor();
                    // Shows the move cursor only over a row whose header text differs from the
                    // dragged one.
                    e.Effects = CheckDropTarget(draggedItem, _currentItem) ? DragDropEffects.Move : DragDropEffects.None;
                }
                // Marks the event handled so the effect set here is the one WPF shows.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Helpers.WriteLog(ex, EventLogEntryType.Information);
            }
        }

        private void listView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Any mouse-up ends a pending drag, even one that never passed the threshold.
            draggedItem = null;

            // Swallows the mouse-up of the click that just selected the row.
            if (isJustSelected)
            {
                isJustSelected = false;
                return;
            }

            // A later click on the text of the already selected row deselects it and clears
            // listView.Tag, parentTag and currentTag, so Add then acts as if nothing were
            // selected.
            TextBlock tb = e.MouseDevice.DirectlyOver as TextBlock;
            if (tb != null)
            {
                TreeViewItem item = tb.TryFindParent<TreeViewItem>();

                if (item != null)
                {
                    if (listView.Tag != null && (listView.Tag as TreeViewItem).Equals(item))
                    {
                        Helpers.SetSelectedItem(listView, (item.DataContext as IParameter), false);
                        listView.Tag = null;
                        parentTag = null;
                        currentTag = null;
                    }
                }
            }

            // Same deselect-on-second-click rule, applied when the click lands on a Border inside
            // the row instead of its text.
            Border border = e.MouseDevice.DirectlyOver as Border;
            if (border != null)
            {
                TreeViewItem item = border.TryFindParent<TreeViewItem>();

                if (item != null)
                {
                    if (listView.Tag != null && (listView.Tag as TreeViewItem).Equals(item))
                    {
                        Helpers.SetSelectedItem(listView, (item.DataContext as IParameter), false);
                        listView.Tag = null;
                        parentTag = null;
                        currentTag = null;
                    }
                }
            }
        }

        /// <summary>
        /// Drag checking
        /// </summary>
        /// <param name="_sourceItem"></param>
        /// <param name="_targetItem"></param>
        /// <returns></returns>
        private bool CheckDropTarget(TreeViewItem _sourceItem, TreeViewItem _targetItem)
        {
            //Check whether the target item is meeting your condition
            bool _isEqual = !_sourceItem.Header.ToString().Equals(_targetItem.Header.ToString());
            // Compares the headers' ToString texts, so two distinct items that produce the same
            // text are treated as the same target and refused.
            return _isEqual;
        }

        /// <summary>
        /// "Drag and drop".
        /// </summary>
        /// <param name="_sourceItem"></param>
        /// <param name="_targetItem"></param>
        private void CopyItem(TreeViewItem _sourceItem, TreeViewItem _targetItem)
        {
            //Adding Dragged Header control to Target object property
            ValueParameter pSource = _sourceItem.Header as ValueParameter;
            // Only leaf-to-leaf moves are handled; a node as source or target makes this a no-op.
            ValueParameter pTarget = _targetItem.Header as ValueParameter;
            if (pSource != null && pTarget != null)
            {
                TagParameter parentOfSource = GetParentTagParameter(pSource);
                TagParameter parentOfTarget = GetParentTagParameter(pTarget);
                // The object casts force a reference comparison, so both leaves must sit in the
                // very same parent node instance.
                if ((object)parentOfSource == (object)parentOfTarget)
                {
                    if (System.Windows.MessageBox.Show("Перенести элемент " + pSource.Name + " на место элемента " + pTarget.Name + "?", "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        try
                        {
                            // Puts the source at the target's old index; for example, in [A,B,C,D]
                            // moving B onto D removes index 1 then inserts at 3, giving [A,C,D,B].
                            List<object> sourceList = ((object[])parentOfSource.Items).ToList<object>();
                            int indexOfTarget = sourceList.IndexOf(pTarget);
                            int indexOfSource = sourceList.IndexOf(pSource);
                            if (indexOfTarget > indexOfSource)
                            {
                                sourceList.RemoveAt(indexOfSource);
                                sourceList.Insert(indexOfTarget, pSource);
                            }
                            else
                            {
                                // Moving upward inserts first and then removes the old entry, now
                                // shifted one place right; for example, D onto B gives [A,D,B,C,D]
                                // and then [A,D,B,C].
                                sourceList.Insert(indexOfTarget, pSource);
                                sourceList.RemoveAt(indexOfSource + 1);
                            }
                            object[] o = sourceList.ToArray();
                            // A new array is assigned so the Items setter sees the change.
                            parentOfSource.Items = o;
                            IsChanged = true;
                        }
                        catch (Exception ex)
                        {
                            Helpers.WriteLog(ex, EventLogEntryType.Information);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Переносить элементы можно только внутри одного узла", "Внимание");
                }

            }
        }

        #endregion

        /// <summary>
        /// Selects a TreeViewItem by calling its non-public Select(bool) through reflection with
        /// true; any other item, or null, does nothing.
        /// </summary>
        public static void SetSelectedItem(ref TreeListView control, Object item)
        {
            try
            {
                DependencyObject obj = item as TreeViewItem;
                if (obj != null)
                {
                    MethodInfo theMethod = typeof(TreeViewItem).GetMethod("Select", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Reflection failures, such as the method not being found, end in the catch
                    // and are only logged.
                    theMethod.Invoke(obj, new object[] { true });
                }
            }
            catch (Exception ex)
            {
                Helpers.WriteLog(ex, EventLogEntryType.Information);
            }
        }

        #region events


        private void TextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The double-clicked value box is remembered so te_TextEditEvent knows where to write
            // the result.
            lastTextBox = sender as TextBox;
            if (lastTextBox != null)
            {
                lastTextBox.Focus();
                // Opens the popup only when the estimated text width is larger than the box; the
                // estimate is character count times font size, converted by Helpers.ToPpt, so 40
                // characters at size 12 start from 480 before conversion.
                if (Helpers.ToPpt(lastTextBox.Text.Length * lastTextBox.FontSize) > lastTextBox.ActualWidth)
                {
                    // Closes any earlier popup first, so only one editor is open at a time.
                    if (popup != null)
                    {
                        popup.IsOpen = false;
                        popup = null;
                    }
                    popup = new Popup();
                    popup.PlacementTarget = lastTextBox;
                    popup.Placement = PlacementMode.Bottom;
                    te = new TextEditor(lastTextBox.Text);
                    // Edited text comes back through te_TextEditEvent, which also closes the
                    // popup.
                    te.TextEditEvent += new TextEditor.TextEditEventHandler(te_TextEditEvent);
                    popup.Child = te;
                    popup.IsOpen = true;
                }
            }
        }

        /// <summary>
        /// A null result leaves the value untouched; any non-null text is written to the
        /// ValueParameter behind lastTextBox and to the box itself.
        /// </summary>
        void te_TextEditEvent(object sender, string e)
        {
            if (e != null)
            {
                if (lastTextBox != null)
                {
                    var val = (lastTextBox.DataContext as ValueParameter);
                    if (val != null)
                    {
                        val.Value = e;
                    }
                    // The DataContext is set back to the same object, or to null when the box was
                    // not bound to a ValueParameter.
                    lastTextBox.DataContext = val;
                    lastTextBox.Text = e;
                }
            }
            // Popup and editor are always released, whether or not a value came back.
            te = null;
            if (popup != null)
            {
                popup.IsOpen = false;
            }
            popup = null;

            // ValChange fires only for non-blank text, so clearing a value writes it but raises no
            // notification.
            if (!string.IsNullOrWhiteSpace(e))
            {
                if (ValChange != null) ValChange.Invoke();
            }
        }

        private void listView_Selected(object sender, RoutedEventArgs e)
        {
            // Tells the next mouse-up to do nothing, so the selecting click does not also
            // deselect.
            isJustSelected = true;

            // OriginalSource is the TreeViewItem being selected; Add and Delete read it from
            // listView.Tag.
            listView.Tag = e.OriginalSource;

            tvitEditTag = e.OriginalSource as TreeViewItem;
            if (tvitEditTag != null)
            {
                currentTag = tvitEditTag.DataContext as IParameter;
                // Searches the whole tree for the owner; top-level nodes get null.
                parentTag = GetParentTagParameter(currentTag);

            }
            // Taken from the element under the mouse rather than the event source, so it is null
            // when selection happens without the pointer over the tree.
            listViewSelected = FindParent<TreeViewItem>(Mouse.DirectlyOver as DependencyObject);

            SetSelectedItem(ref listView, listViewSelected);
        }
        private void TreeListViewExpander_Click(object sender, RoutedEventArgs e)
        {

        }
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The box is bound one-way, so this handler is the only thing that writes the flag
            // back to the item.
            var cb = sender as CheckBox;
            if (cb != null)
            {
                var op = cb.DataContext as IParameter;
                if (op != null)
                {
                    // Both item types get Active copied from the box and ActiveSpecified set to
                    // true on every toggle.
                    if (op is TagParameter)
                    {
                        (op as TagParameter).Active = cb.IsChecked.Value;
                        (op as TagParameter).ActiveSpecified = true;
                    }
                    else if (op is ValueParameter)
                    {
                        (op as ValueParameter).Active = cb.IsChecked.Value;
                        (op as ValueParameter).ActiveSpecified = true;
                    }
                }
            }


        }
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {

        }
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {

        }
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null context clears the list; a context of any other type leaves the list showing
            // whatever it showed before.
            if (e.NewValue == null)
            {
                listView.DataContext = null;
            }
            else if (e.NewValue is MELMEROConfig)
            {
                // Stores the config that every edit in this class works on, then shows it through
                // a RootConfig wrapper whose Parameter feeds the list's ItemsSource.
                Config = e.NewValue as MELMEROConfig;
                RootConfig rootConfig = new RootConfig(Config);
                listView.DataContext = rootConfig;
            }
        }

        private void addMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // A menu item's Parent is its ContextMenu, whose PlacementTarget is the name
            // TextBlock; the row is found by walking up from that text.
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                var cm = mi.Parent as System.Windows.Controls.ContextMenu;
                if (cm != null)
                {
                    TextBlock tb = cm.PlacementTarget as TextBlock;
                    if (tb != null)
                    {
                        tvitEditTag = tb.TryFindParent<TreeViewItem>();
                        if (tvitEditTag != null)
                        {
                            listView.Tag = tvitEditTag;
                        }
                    }
                }
            }
            // Runs even when the row could not be found, in which case Add uses whatever
            // listView.Tag already held.
            Add();
        }

        private void removeMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Same route from menu item to row as in addMenuItem_Click; Delete then removes the
            // row it finds in listView.Tag.
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                var cm = mi.Parent as System.Windows.Controls.ContextMenu;
                if (cm != null)
                {
                    TextBlock tb = cm.PlacementTarget as TextBlock;
                    if (tb != null)
                    {
                        tvitEditTag = tb.TryFindParent<TreeViewItem>();
                        if (tvitEditTag != null)
                        {
                            listView.Tag = tvitEditTag;
                        }
                    }
                }
            }
            Delete();
        }

        private void copyMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                var cm = mi.Parent as System.Windows.Controls.ContextMenu;
                if (cm != null)
                {
                    TextBlock tb = cm.PlacementTarget as TextBlock;
                    if (tb != null)
                    {
                        tvitEditTag = tb.TryFindParent<TreeViewItem>();
                        if (tvitEditTag != null)
                        {
                            listView.Tag = tvitEditTag;
                            IParameter p = tvitEditTag.DataContext as IParameter;
                            if (p != null)
                            {
                                // A leaf is copied field by field; a node is copied with all of
                                // its descendants through CopyTagParameter.
                                if (p is ValueParameter)
                                {
                                    var value = p as ValueParameter;
                                    this.copiedParam = new ValueParameter()
                                    {
                                        Name = value.Name,
                                        Active = value.Active,
                                        ActiveSpecified = value.ActiveSpecified,
                                        Description = value.Description,
                                        Value = value.Value
                                    };
                                }
                                else if (p is TagParameter)
                                {
                                    var t = p as TagParameter;
                                    this.copiedParam = CopyTagParameter(t);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void pasteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Inserts a fresh clone of copiedParam just before the right-clicked item, inside that
            // item's own parent.
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                var cm = mi.Parent as System.Windows.Controls.ContextMenu;
                if (cm != null)
                {
                    TextBlock tb = cm.PlacementTarget as TextBlock;
                    if (tb != null)
                    {
                        tvitEditTag = tb.TryFindParent<TreeViewItem>();
                        if (tvitEditTag != null)
                        {
                            listView.Tag = tvitEditTag;

                            currentTag = tvitEditTag.DataContext as IParameter;
                            parentTag = GetParentTagParameter(currentTag);
                            if (copiedParam == null)
                            {
                                return;
                            }
                            if (parentTag != null)
                            {
                                List<object> items = new List<object>();
                                items.AddRange(((object[])parentTag.Items));
                                // For example, children [A,B,C] with B right-clicked give index 1,
                                // and the result is [A,X,B,C].
                                int curIndex = items.IndexOf(currentTag);
                                IParameter param = ReCopiedParam();
                                items.Insert(curIndex, param);
                                object[] o = items.ToArray();
                                parentTag.Items = o;
                                IsChanged = true;
                            }
                            else
                            {
                                // With no parent, the right-clicked item is top-level, where only
                                // nodes are allowed, so a copied leaf is refused.
                                if (copiedParam is ValueParameter)
                                {
                                    AlertWindow.Show("Только узлы разрешены на верхнем уровне!");
                                    return;
                                }
                                List<TagParameter> topTags = new List<TagParameter>();
                                topTags.AddRange((Config.Parameter));
                                var curTag = currentTag as TagParameter;
                                // Same insert-before rule applied to Config.Parameter, with a new
                                // array assigned back.
                                int curIndex = topTags.IndexOf(curTag);
                                var tag = ReCopiedParam() as TagParameter;
                                topTags.Insert(curIndex, tag);

                                TagParameter[] o = topTags.ToArray();
                                Config.Parameter = o;
                                IsChanged = true;
                            }
                        }
                    }
                }
            }
        }

        private void editMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Only nodes can be renamed this way; for a leaf, contextEditTag is null and no popup
            // opens.
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                var cm = mi.Parent as System.Windows.Controls.ContextMenu;
                if (cm != null)
                {
                    TextBlock tb = cm.PlacementTarget as TextBlock;
                    if (tb != null)
                    {
                        tvitEditTag = tb.TryFindParent<TreeViewItem>();
                        if (tvitEditTag != null)
                        {
                            listView.Tag = tvitEditTag;
                            contextEditTag = tvitEditTag.DataContext as TagParameter;
                            if (contextEditTag != null)
                            {
                                // Any rename popup that is already open is closed before a new one
                                // is built.
                                if (popupEditTag != null)
                                {
                                    popupEditTag.IsOpen = false;
                                    popupEditTag = null;
                                }
                                popupEditTag = new Popup();
                                Border b = new Border()
                                {
                                    Background = new SolidColorBrush(Colors.Gray)
                                };
                                StackPanel s = new StackPanel()
                                {
                                    Orientation = System.Windows.Controls.Orientation.Vertical,
                                    Margin = new Thickness(4)
                                };
                                // Prefilled with the current name; nothing is written until the OK
                                // button is pressed.
                                tbxEditTag = new TextBox() { Text = contextEditTag.Name };
                                s.Children.Add(tbxEditTag);
                                StackPanel s1 = new StackPanel()
                                {
                                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                                    Margin = new Thickness(0, 4, 0, 0)
                                };
                                Button btn_Ok = new Button()
                                {
                                    Width = 75,
                                    Height = 23,
                                    Content = "Изменить"
                                };
                                btn_Ok.Click += new RoutedEventHandler(btnOk_Click);
                                Button btn_Cancel = new Button()
                                {
                                    Width = 75,
                                    Height = 23,
                                    Content = "Отменить",
                                    Margin = new Thickness(4, 0, 0, 0)
                                };
                                btn_Cancel.Click += new RoutedEventHandler(btnCancel_Click);
                                s1.Children.Add(btn_Ok);
                                s1.Children.Add(btn_Cancel);
                                s.Children.Add(s1);
                                b.Child = s;
                                popupEditTag.Child = b;
                                popupEditTag.PlacementTarget = tvitEditTag;
                                // Opens at the mouse position, which is where the context menu was
                                // opened.
                                popupEditTag.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
                                popupEditTag.IsOpen = true;
                            }
                        }
                    }
                }
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the popup without touching the name.
            if (popupEditTag != null)
            {
                popupEditTag.IsOpen = false;
                popupEditTag = null;
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Writes the text as typed, including an empty string, and marks the config as
            // changed.
            contextEditTag.Name = tbxEditTag.Text;
            IsChanged = true;
            if (popupEditTag != null)
            {
                popupEditTag.IsOpen = false;
                popupEditTag = null;
            }
        }

        #endregion

        #region Function.

        /// <summary>
        /// Checks the element itself first and then its visual parents, returning null when the
        /// root is reached without a TreeViewItem.
        /// </summary>
        private TreeViewItem GetNearestContainer(UIElement element)
        {
            TreeViewItem container = element as TreeViewItem;
            while ((container == null) && (element != null))
            {
                element = VisualTreeHelper.GetParent(element as DependencyObject) as UIElement;
                container = element as TreeViewItem;
            }
            return container;
        }

        /// <summary>
        /// Starts from the parent of the element under the mouse, so that element itself is never
        /// returned.
        /// </summary>
        private TreeViewItem GetContainerOverCursor()
        {
            return FindVisualParent<TreeViewItem>(Mouse.DirectlyOver as UIElement);
        }

        /// <summary>
        /// Depth-first search for the node whose Items contain an item that Equals tag. For
        /// example, with R holding [V1, T1] and T1 holding [V2], GetParentTag(R, V2) skips V1,
        /// recurses into T1 and returns T1.
        /// </summary>
        private TagParameter GetParentTag(TagParameter parent, IParameter tag)
        {
            TagParameter parenttag = null;
            try
            {
                if (parent != null && parent.Items != null)
                {
                    foreach (IParameter t in ((Object[])parent.Items).OfType<IParameter>())
                    {
                        if (t.Equals(tag))
                        {
                            parenttag = parent;
                            break;
                        }
                        if (t is TagParameter)
                        {
                            if (parenttag == null)
                            {
                                // Recursion continues only while nothing has been found; once a
                                // deeper call succeeds, the next child node breaks the loop.
                                parenttag = GetParentTag((TagParameter)t, tag);
                            }
                            else { break; }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helpers.WriteLog(ex, EventLogEntryType.Information);
            }
            // Null when tag is not below parent; a node is never its own parent, so passing a
            // top-level node returns null.
            return parenttag;
        }

        /// <summary>
        /// Tries each top-level node in turn and returns the first owner found; the result is null
        /// for top-level items and for items not in Config.
        /// </summary>
        private TagParameter GetParentTagParameter(IParameter tag)
        {
            TagParameter parent = null;
            try
            {
                foreach (TagParameter t in Config.Parameter)
                {
                    if (parent == null)
                    {
                        parent = GetParentTag(t, tag);
                        if (parent != null) return parent;
                    }
                    else { break; }
                }
            }
            catch (Exception ex)
            {
                Helpers.WriteLog(ex, EventLogEntryType.Information);
            }
            return parent;
        }



        /// <summary>
        /// Makes a deep copy: scalar fields are copied and each child is cloned by its own type,
        /// recursing through nested nodes.
        /// </summary>
        private TagParameter CopyTagParameter(TagParameter tag)
        {
            TagParameter t = new TagParameter()
            {
                Name = tag.Name,
                Active = tag.Active,
                ActiveSpecified = tag.ActiveSpecified,
                Description = tag.Description
            };
            List<object> items = new List<object>();
            try
            {
                if (tag.Items != null)
                {
                    // Children that are neither ValueParameter nor TagParameter are dropped from
                    // the copy.
                    for (int i = 0; i < tag.Items.Length; i++)
                    {
                        if (tag.Items[i] is ValueParameter)
                        {
                            ValueParameter item = CopyValueParameter(tag.Items[i] as ValueParameter);
                            items.Add(item);
                        }
                        else if (tag.Items[i] is TagParameter)
                        {
                            TagParameter item = CopyTagParameter(tag.Items[i] as TagParameter);
                            items.Add(item);
                        }
                    }
                    t.Items = items.ToArray();
                }
                else
                {
                    // Null Items stay null, while an empty array gives an empty array.
                    t.Items = null;
                }
            }
            catch (Exception ex)
            {
                // On a failure the partly built copy is still returned, with Items left as they
                // were when the error happened.
                Helpers.WriteLog(ex, EventLogEntryType.Information);
            }
            return t;
        }

        private ValueParameter CopyValueParameter(ValueParameter tag)
        {
            ValueParameter v = new ValueParameter()
            {
                Name = tag.Name,
                Active = tag.Active,
                ActiveSpecified = tag.ActiveSpecified,
                Description = tag.Description,
                Value = tag.Value
            };
            return v;
        }

        /// <summary>
        /// Returns a new clone on every call, so pasting the same content twice never shares
        /// objects; returns null when nothing has been copied.
        /// </summary>
        private IParameter ReCopiedParam()
        {
            IParameter reCopiedParam = null;
            if (this.copiedParam is ValueParameter)
            {
                var value = this.copiedParam as ValueParameter;
                reCopiedParam = new ValueParameter()
                {
                    Name = value.Name,
                    Active = value.Active,
                    ActiveSpecified = value.ActiveSpecified,
                    Description = value.Description,
                    Value = value.Value
                };
            }
            else if (this.copiedParam is TagParameter)
            {
                var t = this.copiedParam as TagParameter;
                reCopiedParam = CopyTagParameter(t);
            }
            return reCopiedParam;
        }

        /// <summary>
        /// Getting parent control 
        /// </summary>
        /// <typeparam name="TObject"></typeparam>
        /// <param name="child"></param>
        /// <returns></returns>
        private static TObject FindVisualParent<TObject>(UIElement child) where TObject : UIElement
        {
            // Starts with the parent of child rather than child itself and stops when a
            // non-UIElement parent or the root is reached.
            if (child == null)
            {
                return null;
            }
            UIElement parentObject = VisualTreeHelper.GetParent(child) as UIElement;

            while (parentObject != null)
            {
                TObject parent = parentObject as TObject;
                if (parent != null)
                {
                    return parent;
                }
                else
                {
                    parentObject = VisualTreeHelper.GetParent(parentObject) as UIElement;
                }
            }
            return null;
        }
        /// <summary>
        /// Recursive form of the same search over DependencyObject, again starting above child.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            //get parent item
            if (child == null) return null;
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            //we've reached the end of the tree
            if (parentObject == null) return null;

            //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            if (parent != null)
                return parent;
            else
                return FindParent<T>(parentObject);
        }
        #endregion

        private void ListView_OnClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Double-clicking the list widens narrow columns and re-sizes the rest.
        /// </summary>
        private void ListView_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var cols = ((TreeListView) sender).Columns;

            for (int i = 0; i < cols.Count; i++)
            {
                double actW = cols[i].ActualWidth;
                // The value column is raised to 240 when narrower; the description column is
                // raised to 360 once it is below 350, so 300 becomes 360.
                if (i == 1 && actW < 240)
                {
                    actW = 240;
                    cols[i].Width = actW;
                }
                else if (i == 2 && actW < 350)
                {
                    actW = 360;
                    cols[i].Width = actW;
                }
                else
                {
                    // Fixing an automatic width to its current size and then setting NaN makes the
                    // column measure itself again to fit its content.
                    if (double.IsNaN(cols[i].Width))
                    {
                        cols[i].Width = actW;
                    }
                    cols[i].Width = double.NaN;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void listView_TargetUpdated(object sender, DataTransferEventArgs e)
        {
        }

        /// <summary>
        /// Called by the IsChanged setter; does nothing when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
