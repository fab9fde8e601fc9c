/*
 * Static helpers for the WPF admin console. They convert pixel sizes using the main window's
 * device transform, select an item in a TreeListView once its containers exist, and queue entries
 * to the Windows Application event log on thread-pool threads. They also read an
 * applicationSettings section into name-to-list dictionaries, walk the logical and visual trees up
 * and down, and map a reader type and model to an image path. The methods hold no shared state;
 * each works only on the controls, configuration file or arguments it is given. SetSelectedItem
 * may hand its work to a StatusChanged handler, so the selection can happen after the call has
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using AdminConsolCS.UserControls;
using RFIDTools.XMLConfig;

namespace AdminConsolCS.Common
{
    /// <summary>
    /// Declared static so that ToPpt, ScrollToLast, GetAttribute, TryFindParent and GetParentObject
    /// can be extension methods.
    /// </summary>
    static class Helpers
    {
        #region Methods
        /// <summary>
        /// Convert a pixel value to a ppt value.
        /// </summary>
        internal static double ToPpt(this double px)
        {
            // Starts at 1.0 so that, when the window has no presentation source or composition
            // target, the division below leaves px unchanged.
            double multiplateParam = 1.0;

            double result = 0f;

            try
            {
                Window mainWindow = App.Current.MainWindow;
                // FromVisual gives null while the window is not yet connected to a presentation
                // source, hence the null checks that follow.
                PresentationSource t = PresentationSource.FromVisual(mainWindow);
                if (null != t)
                {
                    if (null != t.CompositionTarget)
                    {
                        // M11 is the horizontal scale from device-independent units to device
                        // pixels; at 144 DPI it is 1.5.
                        multiplateParam = t.CompositionTarget.TransformToDevice.M11;
                    }
                }

                // For example, 30 px at a scale of 1.5 gives 20.
                result = px / multiplateParam;
            }
            catch (Exception ex)
            {
                // On any failure, such as there being no main window yet, the input is returned
                // unchanged.
                result = px;
            }

            return result;
        }

        internal static void SetSelectedItem(TreeListView control, IParameter selectedItem, bool isSelected)
        {
            // ContainerFromItem only yields containers after generation has finished, so the
            // lookup runs now only in that state and is otherwise deferred.
            if (control.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                // Only top-level items are compared; the search does not descend into child nodes.
                foreach (object entry in control.Items)
                {
                    TagParameter tagParent = entry as TagParameter;
                    object item = GetSelectedTreeItem(tagParent, selectedItem);

                    if (item != null)
                    {
                        ItemsControl o = (ItemsControl)control.ItemContainerGenerator.ContainerFromItem(item);
                        TreeViewItem treeItem = (TreeViewItem)o;

                        treeItem.IsSelected = isSelected;
                        treeItem.BringIntoView();
                        // Stops at the first matching item, so at most one container is changed
                        // per call.
                        break;
                    }
                }
            }
            else
            {
                // Declared as null first so the lambda can refer to itself when unsubscribing.
                EventHandler selectWhenReadyMethod = null;
                selectWhenReadyMethod = (ds, de) =>
                {
                    if (control.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                    {
                        // Unsubscribes before calling again so the handler runs once, and the
                        // repeated call then takes the generated branch above.
                        control.ItemContainerGenerator.StatusChanged -= selectWhenReadyMethod;
                        SetSelectedItem(control, selectedItem, isSelected);
                    }
                };
                // StatusChanged can fire for intermediate states; the handler ignores them until
                // ContainersGenerated is reached.
                control.ItemContainerGenerator.StatusChanged += selectWhenReadyMethod;
            }
        }

        private static object GetSelectedTreeItem(TagParameter tagParent, IParameter selectedItem)
        {
            object result = null;
            // Uses TagParameter's Equals; returns the parent itself on a match, otherwise null.
            if (tagParent.Equals(selectedItem))
            {
                result = tagParent;
            }

            return result;
        }

        /// <summary>
        /// The write log.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        internal static void WriteLog(string message)
        {
            // The write runs on a pool thread so the caller does not wait on event log I/O;
            // entries from separate calls may therefore arrive out of order.
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    using (var log = new EventLog("Application"))
                    {
                        // Every entry from this overload is written as Error, whatever the message
                        // says.
                        log.Source = "MELMERO Admin Console";
                        log.WriteEntry(message, EventLogEntryType.Error);
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        internal static void WriteLog(string message, System.Exception ex)
        {
            // With an exception, the message, the inner exception, the exception message and the
            // stack trace each go on their own line; with null, only the message is logged.
            string logMessage = (ex == null) ? message : string.Format(
                "{1}{0}{2}{0}{3}{0}{4}",
                Environment.NewLine,
                message,
                ex.InnerException,
                ex.Message,
                ex.StackTrace);

            WriteLog(logMessage);
        }

        /// <summary>
        /// The write log.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        internal static void WriteLog(string message, EventLogEntryType type)
        {
            // The entry level comes from the caller, unlike the single-argument overload.
            ThreadPool.QueueUserWorkItem(o =>
            {
                using (var log = new EventLog("Application"))
                {
                    log.Source = "MELMERO Admin Console";
                    log.WriteEntry(message, type);
                }
            });
        }

        internal static void WriteLog(System.Exception ex, EventLogEntryType type)
        {
            // There is no caller message here, so the text is the inner exception, the message and
            // the stack trace on separate lines; ex must not be null.
            string message = string.Format(
                "{1}{0}{2}{0}{3}",
                Environment.NewLine,
                ex.InnerException,
                ex.Message,
                ex.StackTrace);

            WriteLog(message, type);
        }
        #endregion

        internal static void ScrollToLast(this System.Windows.Controls.DataGrid messagesList)
        {
            int count = messagesList.Items.Count;
            // With three rows or fewer nothing is scrolled; with 10 rows, Items[9] is brought into
            // view.
            if (count <= 3) return;
            messagesList.ScrollIntoView(messagesList.Items[count - 1]);
        }

        /// <summary>
        /// Get the attributes of an enum value.
        /// </summary>
        internal static T GetAttribute<T>(this Enum enumVal) where T : Attribute
        {
            T result = null;

            var type = enumVal.GetType();
            // The member is looked up by the value's name on its enum type, and its first entry is
            // used below.
            var memInfo = type.GetMember(enumVal.ToString());
            object[] attrs = memInfo[0].GetCustomAttributes(typeof(T), false);
            // Takes the first attribute of type T declared directly on the member, with inherited
            // attributes not included.
            result = (T)(attrs.Length == 0 ? default(T) : attrs[0]);

            // When no attribute is present, a new T from its parameterless constructor is
            // returned, so callers never get null; a T without such a constructor makes Activator
            // throw.
            return result ?? (T)Activator.CreateInstance(typeof(T));
        }

        /// <summary>
        /// Update options values of a specified section.
        /// </summary>
        internal static void GetAppSettings(string sectionName, ref Dictionary<string, List<string>> options)
        {
            ExeConfigurationFileMap exeFileMap = new ExeConfigurationFileMap();
            // Opens the running application's own configuration file by its path, without
            // user-level overrides.
            exeFileMap.ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

            var config = ConfigurationManager.OpenMappedExeConfiguration(exeFileMap, ConfigurationUserLevel.None);
            ConfigurationSectionGroup group = config.GetSectionGroup("applicationSettings");
            var section = (ClientSettingsSection)group.Sections[sectionName];

            // A missing section leaves options untouched; otherwise the dictionary is cleared and
            // refilled from the section.
            if (section == null) return;
            options.Clear();
            foreach (SettingElement sectionItem in section.Settings)
            {
                string name = sectionItem.Name;
                if (name == null) continue;


                // A String setting becomes a list of zero or one entries: a blank value gives an
                // empty list, and any other value gives a one-element list.
                if (sectionItem.SerializeAs == SettingsSerializeAs.String)
                {
                    string value = sectionItem.Value.ValueXml.InnerText;
                    options.Add(name, string.IsNullOrWhiteSpace(value) ? new List<string>() : new List<string>() { value });
                }
                else if (sectionItem.SerializeAs == SettingsSerializeAs.Xml)
                {
                    // An Xml setting's inner XML is deserialized as a string array, and each
                    // element becomes one list entry; settings of other serialization kinds are
                    // skipped.
                    using (TextReader reader = new StringReader(sectionItem.Value.ValueXml.InnerXml))
                    {
                        XmlSerializer d = new XmlSerializer(typeof(string[]));
                        object entries = d.Deserialize(reader);
                        options.Add(name, entries == null ? new List<string>() : ((string[])entries).ToList());
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search through the visual tree for the first T whose Name equals childName,
        /// or for any T when childName is null or empty; returns null when nothing matches.
        /// </summary>
        internal static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            if (parent == null) return null;

            T foundChild = null;
            // For a TabItem searched for a CExpander, the tab's Content is read directly instead
            // of the visual tree. It must be a Grid, and the content of its first ScrollViewer
            // child is returned; childName plays no part here.
            if (parent is TabItem && typeof(CExpander) == typeof(T))
            {
                TabItem tabItemChild = parent as TabItem;


                Grid tabItemContent = (Grid)tabItemChild.Content;

                for (int i = 0; i < tabItemContent.Children.Count; i++)
                {
                    ScrollViewer scrollViewer = tabItemContent.Children[i] as ScrollViewer;
                    if (scrollViewer == null) continue;

                    return (T)scrollViewer.Content;
                }

                return null;
            }

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                T childType = child as T;
                // Only children that are not T are searched recursively; a T whose name does not
                // match is passed over without looking inside it.
                if (childType == null)
                {
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;

                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// Climbs one parent at a time via GetParentObject until a T is found or the root is
        /// reached, which gives null; the starting object itself is never tested.
        /// </summary>
        internal static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = GetParentObject(child);

            if (parentObject == null) return null;

            T parent = parentObject as T;
            return parent ?? TryFindParent<T>(parentObject);
        }

        internal static DependencyObject GetParentObject(this DependencyObject child)
        {
            if (child == null) return null;

            //handle content elements separately
            var contentElement = child as ContentElement;
            // ContentElements are not Visuals, so VisualTreeHelper cannot be used on them; their
            // content parent is tried first, then the logical parent.
            if (contentElement != null)
            {
                DependencyObject parent = ContentOperations.GetParent(contentElement);

                if (parent != null) return parent;

                var fce = contentElement as FrameworkContentElement;
                return fce != null ? fce.Parent : null;
            }

            //also try searching for parent in framework elements (such as DockPanel, etc)
            var frameworkElement = child as FrameworkElement;
            // A logical parent is preferred; the visual parent is used only when none is set.
            if (frameworkElement != null)
            {
                DependencyObject parent = frameworkElement.Parent;
                if (parent != null) return parent;
            }

            //if no logical parent was found, rely on VisualTreeHelper
            return VisualTreeHelper.GetParent(child);
        }

        internal static T GetOptionsValue<T>(this string Key)
        {
            return default(T);
        } 

        /// <summary>
        /// Returns a relative image path for a reader type, or null for ZeroReader.
        /// </summary>
        internal static string GetReaderPicturesUriString(ReaderTypeEnum type, Models model)
        {
            if (type == ReaderTypeEnum.ZeroReader) return null;

            string uri = null;
            switch (type)
            {
                case ReaderTypeEnum.ImpinjReader:
                    // The model chooses between two images for Impinj readers, and likewise for
                    // Motorola readers below.
                    uri = model == Models.Impinj_R640_xPortal ? "Graphics/xPortal.png" : "Graphics/impinjRev.png";
                    break;
                case ReaderTypeEnum.MotorolaReader:
                    uri = model == Models.Motorola_9500 ? "Graphics/9500.png" : "Graphics/fx7400.png";
                    break;
                case ReaderTypeEnum.NordicReader:
                    uri = "Graphics/nordic.png";
                    // AR52 and AR55 have their own images; every other Nordic model uses the
                    // generic one.
                    switch (model)
                    {
                        case Models.AR52:
                            uri = "Graphics/nordicAR52.png";
                            break;
                        case Models.AR55:
                            uri = "Graphics/nordicAR55.png";
                            break;
                        default:
                            uri = "Graphics/nordic.png";
                            break;
                    }
                    break;
                case ReaderTypeEnum.ThingMagicReader:
                    uri = "Graphics/ThingMagic.png";
                    break;
                case ReaderTypeEnum.RoyalRayReader:
                    uri = "Graphics/royalray.png";
                    break;
                case ReaderTypeEnum.EmpressReader:
                    uri = "Graphics/empress.png";
                    break;
                case ReaderTypeEnum.IntermecReader:
                    uri = "Graphics/intermec.png";
                    break;
                case ReaderTypeEnum.HIDOmnikeyReader:
                    uri = "Graphics/hidomnikey.png";
                    break;
                case ReaderTypeEnum.NPortReader:
                    uri = "Graphics/NPort.png";
                    break;
                case ReaderTypeEnum.TCPReader:
                    uri = "Graphics/tcpreader.png";
                    break;
                case ReaderTypeEnum.IERReader:
                    uri = "Graphics/ierreader.png";
                    break;
                case ReaderTypeEnum.XArrayReader:
                    uri = "Graphics/xarray.png";
                    break;
                case ReaderTypeEnum.VanchReader:
                    uri = "Graphics/VanchReader.png";
                    break;
                case ReaderTypeEnum.KeytexReader:
                    uri = "Graphics/KeytexReader.png";
                    break;
                case ReaderTypeEnum.WinnixReader:
                    uri = "Graphics/WinnixReader.png";
                    break;
                case ReaderTypeEnum.FEIGReader:
                    uri = "Graphics/FEIGReader.png";
                    break;
                case ReaderTypeEnum.PERCOReader:
                    uri = "Graphics/PERCOReader.png";
                    break;
                default:
                    // A type with no case above resolves to Graphics/ followed by its enum member
                    // name and .png.
                    uri = string.Format("Graphics/{0}.png", type.ToString());
                    break;
            }
            return uri;
        }

    }
}
