using System;
using System.Globalization;
using System.Linq;
using System.Text;
using MELMERO.TagConverter;
using System.Collections.Generic;

namespace CommonReader
{
    public static class Utils
    {
        /// <summary>
        /// Преобразование шестнадцатеричной строки в байты и копирование их в массив.
        /// </summary>
        /// <param name="hex">Строка, охватывающая байты</param>
        /// <param name="barr">Массив, куда надо скопировать байты.</param>
        /// <param name="offset">Смещение в массиве, откуда начинать копирование.</param>
        /// <returns>Число скопированных байт.</returns>
        public static int HexStringToByteArrayOffset(string hex, ref byte[] barr, int offset)
        {
            /* Количество скопированных байт равно половине длины строки, содержащей шестнадцатеричное предствление числа. */
            for (int i = 0; i < hex.Length; i += 2)
            {
                /* Извлечение одного байта из одного шестнадцатеричного числа и сохранение его в
                массиве: */
                byte b = byte.Parse(hex.Substring(i, 2), NumberStyles.AllowHexSpecifier);
                barr[offset + i / 2] = b;
            }

            /*
            Число скопированных байт равно половине длины строки, содержащей шестнадцатеричное представление числа.
            */
            return hex.Length / 2;
        }

        public static int ToPortNumber(this string readerType)
        {
            switch (readerType.ToLower())
            {
                case "cloureader":
                    return 9090;
                case "nordicreader":
                    return 4333;
                case "llrpreader":
                    return 5084;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Получить время Unix в шестнадцатеричном представлении, разбитое на две половины.
        /// </summary>
        /// <returns>string[2]</returns>
        public static string[] GetUnixHexTime(DateTime dt)
        {
            string[] unixtime = new string[2];
            int seconds = Convert.ToInt32(new TimeSpan(dt.Ticks).TotalSeconds - new TimeSpan(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks).TotalSeconds);

            //Convert to 32-bits HEX values.
            string tempHex = (seconds).ToString("X4");
            unixtime[0] = tempHex.Substring(0, 4);
            unixtime[1] = tempHex.Substring(4, 4);

            return unixtime;
        }

        public static string ByteArrayToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0'));
            return sb.ToString().ToUpper();
        }

        public static byte[] HexStringToByteArray(string hex)
        {
            if (string.IsNullOrWhiteSpace(hex))
                return new byte[] { };

            hex = hex.Replace(" ", "");

            if (hex.Length % 2 != 0)
                return new byte[] { };

            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        public static double PercentToPower(this int percent, double maxPower, double minPower, double step)
        {
            if (percent <= 0)
                return minPower;
            if (percent >= 100)
                return maxPower;

            double tmPower = (percent * (maxPower - minPower)) / 100 + minPower;

            double drob = tmPower % step;

            var tm = Math.Round(drob / step, 0, MidpointRounding.AwayFromZero);

            tmPower = tmPower - drob + tm * step;
            
            if (tmPower >= maxPower) return maxPower;
            if (tmPower <= minPower) return minPower;

            return tmPower;
        }
        /// <summary>
        /// Возвращает мощность из перечня значений по проценту в диапазоне 0..100 пропорционально
        /// ближажайшему из перечня возможных значений к пробуемому значению.
        /// </summary>
        /// <param name="percent">Процент от 0 до 100.</param>
        /// <param name="powerList">Перечень значений мощности в диапазоне 0..3000 [0,1 dBm].</param>
        /// <returns>[0,1 dBm] Ближайшее из перечня значений мощности к пробуемому.</returns>
        public static UInt16 PercentToPower(this int percent, List<int> powerList)
        {
            int value = percent;

            if (powerList == null)
            {
                value = 1; //0 dBm.
            }
            else if (powerList.Count == 1)
            {
                value = powerList[0];
            }
            else
            {
                //есть как минимум 2 уровня, значение где-то между. 
                if (powerList.Count == 2)
                {
                    /* По прямой между min и max: */
                    double step = (powerList.Max() - powerList.Min()) / 100.0;
                    value = (int)(powerList.Min() + percent * step);
                }
                else if (powerList.Count > 2)
                {
                    //вычисляем пробуемое значение:
                    double step = (powerList.Max() - powerList.Min()) / 100.0;
                    /* Пробуемое значение: */
                    double target = powerList.Min() + percent * step;
                    //реальное значение мощности = ближайшему подхожящему заданному значению мощности из списка:
                    value = powerList
                                   .OrderBy(x => Math.Abs(x - target))
                                   .FirstOrDefault();
                }
            }

            value = Convert.ToInt32(value);

            if (powerList == null || powerList.Count == 0)
                return Convert.ToUInt16(value);

            //надо проверить чтобы результат был между min и max для проверки на кривость настроек в    
            //прибавке мощности на radiomodule.
            if (value > powerList.Max())
            {
                value = powerList.Max();
            }

            if (value < powerList.Min())
            {
                value = powerList.Min();
            }


            return Convert.ToUInt16(value);
        }
        /// <summary>
        /// Возвращает мощность из перечня значений по проценту в диапазоне 0..100 пропорционально
        /// ближажайшему из перечня возможных значений к пробуемому значению.
        /// </summary>
        /// <param name="percent">Процент от 0 до 100.</param>
        /// <param name="powerList">Перечень значений мощности в диапазоне 0..30 [dBm].</param>
        /// <returns>[dBm] Ближайшее из перечня значений мощности к пробуемому.</returns>
        public static double PercentToPower(this int percent, List<double> powerList)
        {
            if (powerList == null || powerList.Count == 0)
                return 0;
            if (powerList.Count == 1)
                return powerList[0];
            if (powerList.Count == 2)
                return (percent >= 50) ? powerList.Max() : powerList.Min();
            /* По прямой между min и max: */
            double step = (powerList.Max() - powerList.Min()) / 100.0;
            /* Пробуемое значение: */
            double target = powerList.Min() + percent * step;
            //реальное значение мощности = ближайшему подхожящему заданному значению мощности из списка:
            double value = powerList.OrderBy(x => Math.Abs(x - target)).FirstOrDefault();
            return value;
        }
        public static UInt16 PercentToRx(this int percent, List<int> rxList)
        {
            int value = percent;

            if (rxList == null)
            {
                value = 1;
            }
            else if (rxList.Count == 1)
            {
                value = rxList[0];
            }
            else
            {
                //есть как минимум 2 уровня, значение где-то между. 
                if (rxList.Count == 2)
                {
                    var step = (rxList.Max() - rxList.Min()) / 100.0;
                    value = (int)(rxList.Min() + (double)percent * step);

                }
                else if (rxList.Count > 2)
                {
                    //вычисляем пробуемое значение:
                    var step = (rxList.Max() - rxList.Min()) / 100.0;
                    var tempValue = rxList.Min() + (double)percent * step;

                    //реальное значение = ближайшему подхожящему заданному значению из списка:
                    value = rxList
                                   .OrderBy(x => Math.Abs(x - tempValue))
                                   .FirstOrDefault();
                }
            }

            value = (int)value;

            if (rxList == null || rxList.Count == 0)
                return Convert.ToUInt16(value);

            //надо проверить чтобы результат был между min и max для проверки на кривость настроек в    
            //прибавке мощности на radiomodule.
            if (value > rxList.Max())
            {
                value = rxList.Max();
            }

            if (value < rxList.Min())
            {
                value = rxList.Min();
            }


            return Convert.ToUInt16(value);
        }
        /// <summary>
        /// Перевод из [0,1 dBm] в проценты. 
        /// </summary>
        /// <param name="value">[0,1 dBm] Значение для перевода.</param>
        /// <param name="valueList">[0,1 dBm] Лист значений.</param>
        /// <returns>[%] Результат перевода в проценты.</returns>
        public static UInt16 ValueToPercent(this ushort value, List<int> valueList)
        {
            ushort result = value;

            if (valueList == null)
            {
                result = 0;
            }
            else if (valueList.Count == 1)
            {
                result = 100;
            }
            else if (valueList.Count >= 2)
            {
                var step = ((double)valueList.Max() - valueList.Min()) / 100;
                result = (ushort)((value - valueList.Min()) / step);
            }

            return result;
        }
        /// <summary>
        /// Перевод из [dBm] в проценты.
        /// </summary>
        /// <param name="power">[dBm] Значение для перевода.</param>
        /// <param name="maxPower">[dBm] Максимальное значение.</param>
        /// <param name="minPower">[dBm] Минимальное значение.</param>
        /// <param name="step">[dBm] Шаг значений.</param>
        /// <returns>[%] Результат перевода в проценты.</returns>
        public static int ValueToPercent(this int power, double maxPower, double minPower, double step)
        {
            if (power <= minPower)
                return 0;
            if (power >= maxPower)
                return 100;

            int value = (int)((power - minPower) * 100 / (maxPower - minPower));
            if (value >= 100) return 100;

            if (value >= 100)
                return 100;
            if (value <= 0)
                return 0;

            return value;
        }
        /// <summary>
        /// Перевод из [0,1 dBm] в проценты. 
        /// </summary>
        /// <param name="value">[0,1 dBm] Значение для перевода.</param>
        /// <param name="valueList">[0,1 dBm] Лист значений.</param>
        /// <returns>[%] Результат перевода в проценты.</returns>
        public static int ValueToPercent(this int value, List<int> valueList)
        {
            int result = value;

            if (valueList == null)
            {
                result = 0;
            }
            else if (valueList.Count == 1)
            {
                result = 100;
            }
            else if (valueList.Count >= 2)
            {
                var step = ((double)valueList.Max() - valueList.Min()) / 100;
                result = (int)((value - valueList.Min()) / step);
            }

            return result;

        }
    }
}
