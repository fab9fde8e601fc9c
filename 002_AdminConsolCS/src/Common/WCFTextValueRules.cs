/*
 * This WPF validation rule accepts text of the form "IPv4:port;number". The check is done with a
 * single regular expression. Any failure, including a cast error, is reported as an invalid result
 * rather than thrown.
 */
using System;
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace AdminConsolCS.Common
{
    public class WCFTextValueRules : ValidationRule
    {
        private int _min;
        private int _max;

        public WCFTextValueRules()
        {

        }
        public int Min
        {
            get { return _min; }
            set { _min = value; }
        }
        public int Max
        {
            get { return _max; }
            set { _max = value; }
        }

        public override ValidationResult Validate(object value,
            CultureInfo cultureInfo)
        {
            string pattern = @"^((\d){1,3}(\.)){3}(\d){1,3}(:){1}(\d){1,5}(;){1}(\d){1,7}$";

            try
            {
                   // A value that is not a string fails the cast, and a null string makes IsMatch
                   // throw. Both cases end in the catch below.
                   if (Regex.IsMatch((String)value, pattern))
                       return new ValidationResult(true, null);
                   else 
                       return new ValidationResult(false, "Значение не соответствует формату: 255.255.255.255:65535;9999999");
            }
            catch (Exception e)
            {
                return new ValidationResult(false, "Illegal characters or " + e.Message);
            }
        }
    }
}
