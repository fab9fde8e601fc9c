/*
 * Four one-way WPF value converters turn model values into display values for bindings. Antennas
 * and readers become a bool that is true when the matching reader is not ignored. A reader becomes
 * an "IP:Port" or "IP" label, and a model enum value becomes a product name. A service status
 * becomes a relative image URI. Only the image converter accepts a reverse conversion, and it
 * passes the value back unchanged.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Xaml;

namespace AdminConsolCS.Common
{
    public class TrueToFalse : IValueConverter
    {
        #region Members of IValueConverter
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            bool isTrue = false;
            if (value is Antenna)
            {
                Antenna ant = (Antenna) value;
                PhysicalReader p = ReaderController.Instance.PhysicalReaders.Find(x => string.Format("{0}:{1}", x.IP, x.Port).Equals(ant.IP));

                // If no reader matches, the result stays false, the same as for an ignored reader.
                if (p != null)
                    isTrue = !p.IsIgnore;
            }
            else if (value is PhysicalReader)
            {
                PhysicalReader p = (PhysicalReader) value;

                isTrue = !p.IsIgnore;
            }


            // Any value that is neither an antenna nor a reader, including null, gives false.
            return isTrue;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throwing here means bindings that use this converter can only flow from source to
            // target.
            throw new NotSupportedException("Not Implemented");
        }

        #endregion
    }


    public class ReaderToName : IValueConverter
    {
        #region Members of IValueConverter
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            string name = string.Empty;
            PhysicalReader reader = value as PhysicalReader;
            if (reader != null)
            {
                if (reader.Port != null && reader.Port > 0)
                {
                    name = string.Format("{0}:{1}", reader.IP, reader.Port);
                }
                else
                {
                        
                    name = string.Format("{0}", reader.IP);
                }
            }
            
            // A null value or a value that is not a reader gives an empty string.
            return name;

        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not Implemented");
        }

        #endregion
    }
    public class ModelsToName : IValueConverter
    {
        #region Members of IValueConverter
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            string name = string.Empty;
            // A null value gives an empty string. So does any enum value with no case below, which
            // falls through to the default branch.
            if (value != null)
                switch ((Models)value)
                {
                    case Models.Motorola_7400:
                        name = "Motorola FX7400";
                        break;
                    case Models.Motorola_9500:
                        name = "Motorola 9500";
                        break;
                    case Models.Impinj_R640_xPortal:
                        name = "Impinj R640 \"xPortal\"";
                        break;
                    case Models.XArray:
                        name= "Impinj XArray";
                        break;
                    case Models.AR52:
                        name = "AR52";
                        break;
                    case Models.AR55:
                        name = "AR55";
                        break;
                    default:
                        break;
                }
            return name;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not Implemented");
        }

        #endregion
    }

    public class STypeToImageSource : IValueConverter
    {
        #region Members of IValueConverter
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // 0.png is the fallback image, used when no case matches or the cast fails.
            Uri img = new Uri(@"\Graphics\0.png", UriKind.Relative);
            try
            {
                // A null value or a value of another type throws on this cast. The empty catch
                // then leaves the fallback image in place.
                switch ((System.ServiceProcess.ServiceControllerStatus)value)
                {
                    case System.ServiceProcess.ServiceControllerStatus.Paused:
                        img = new Uri(@"\Graphics\0.png", UriKind.Relative);
                        break;
                    case System.ServiceProcess.ServiceControllerStatus.ContinuePending:
                        img = new Uri(@"\Graphics\0.png", UriKind.Relative);
                        break;
                    case System.ServiceProcess.ServiceControllerStatus.StopPending:
                        img = new Uri(@"\Graphics\0.png", UriKind.Relative);
                        break;
                    case System.ServiceProcess.ServiceControllerStatus.StartPending:
                        img = new Uri(@"\Graphics\0.png", UriKind.Relative);
                        break;
                    case System.ServiceProcess.ServiceControllerStatus.Running:
                        img = new Uri(@"\Graphics\1.png", UriKind.Relative);
                        break;
                    case System.ServiceProcess.ServiceControllerStatus.Stopped:
                        img = new Uri(@"/Graphics/2.png", UriKind.Relative);
                        break;
                    default:
                        break;
                }
            }
            catch { }
            return img;

        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is passed back unchanged, not converted to a status.
            return value;
        }

        #endregion
    }
}
