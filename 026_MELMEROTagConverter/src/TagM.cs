using System;
using System.Collections.Generic;
using System.Linq;

namespace MELMERO.TagConverter {
	/// <summary>
	/// Pure abstract class GTIN, dedicated to conversions between GS1 Key, EPC tag URI and hexadecimal encoding
	/// </summary>
	public abstract partial class TagM {
		/// <summary>
		/// Initializes a new Instance of the <see cref="TagM" /> class.
		/// </summary>
		public TagM() { }
		/// <summary>
		/// Transforms code in HEX to EPC.
		/// </summary>
		public abstract void fromHex();
		/// <summary>
		/// Transforms code in EPC to HEX.
		/// </summary>
		public abstract void fromEPC();
		/// <summary>
		/// Transforms code in GS1 to HEX.
		/// </summary>
		public abstract void fromGS1();
		public abstract String getHEX();
		public abstract String getEPC();
		public abstract String getPureEPC();
		public abstract String getGS1();
		/* Значения */
		/// <summary>
		/// считает и возвращает контрольную сумму в формате GS1.
		/// </summary>
		protected abstract String findsum(String num);
		private static Exception wrchar = new Exception("Символ не является HEX.");
		private static Exception len = new Exception("Длина больше 8 символов, не влезет в Int32.");
		protected static Exception wrpart = new Exception("Неверное значение partiton.");
		protected static Exception wrcplen = new Exception("Неверное значение длины CompanyPrefix.");
		protected static Exception wrlen = new Exception("Неверная длина одного из полей.");
		protected static Exception wrcpir = new Exception("Значение companyprefix или itemreference (или аналогичного) вышло за границы допустимого.");
		protected static Exception wrreserv = new Exception("Неверное (ненулевое) значение поля Reserved.");
		protected static Exception wrsymb = new Exception("Непрвильный символ или поседовательность символов в строке.");
		protected static Exception wrstrnul = new Exception("После символа \0 есть ненулевые символы.");
		protected static Exception wrstrvoid = new Exception("Пустая строка.");
		protected static Exception wrnsform = new Exception("В поле Serial метки GDTI113 оказалось неверное значение.");
		protected static Exception wrstrsym = new Exception("Неверные символы в поле, кодируемом как 7-битная строка.");
		private static readonly Dictionary<char, String> badsymb = new Dictionary<char, String>() { { '%', "25" }, { '?', "3F" }, { '>', "3E" }, { '<', "3C" }, { '/', "2F" }, { '\"', "22" }, { '&', "26" } };

		/* хэдеры */
		public abstract String Hex { get; set; }
		public abstract String GS1Key { get; set; }
		public abstract String Header { get; }
		/// <summary>
		/// Ошибка: "error: +сообщение".
		/// </summary>
		public static String getSchemefromHex(String hex)
		{
			try
			{
				return HeaderToCodingScheme(Hex8ToInt(hex.Substring(0, 2)));
			}
			catch (Exception ex)
			{
				return "error:\n" + ex.Message;
			}
		}

		private static String HeaderToCodingScheme(Int32 header)
		{
			switch (header)
			{
				case 44:
					{
						return "GDTI-96";
					}
				case 45:
					{
						return "GSRN-96";
					}
				case 47:
					{
						return "DoD-96";
					}
				case 48:
					{
						return "SGTIN-96";
					}
				case 49:
					{
						return "SSCC-96";
					}
				case 50:
					{
						return "SGLN-96";
					}

				case 51:
					{
						return "GRAI-96";
					}

				case 52:
					{
						return "GIAI-96";
					}

				case 53:
					{
						return "GID-96";
					}

				case 54:
					{
						return "SGTIN-198";
					}

				case 55:
					{
						return "GRAI-170";
					}

				case 56:
					{
						return "GIAI-202";
					}

				case 57:
					{
						return "SGLN-195";
					}

				case 58:
					{
						return "GDTI-113";
					}
				case 59: return "ADIVAR";
				default:
					{
						return "unknown";
					}
			}
		}
		/// <summary>
		/// Возвращает hex-значение метки, дополненное нулями до целого байта (в конец).
		/// </summary>
		public String getNormalisedHex() {
			Int32 hexlen = Hex.Length;
			String sample = "";
			while (hexlen / 4 * 4 != hexlen) {
				hexlen++;
				sample += "0";
			}
			return Hex + sample;
		}
		/// <summary>
		/// Длина кратно байту + 5 служебных символов.
		/// </summary>
		public String getEPCHeader() {
			Int32 k = getNormalisedHex().Length / 4;
			String sample = DecToBin(k.ToString(),5,true);
			return BinToHex(sample + "00000000000");
		}
		
		/// <summary>
		/// Вовзвращает остаток от деления (не модуль).
		/// </summary>
		protected static Int32 mod(Int32 a, Int32 b) {
			return a - (a / b) * b;
		}
		/* Математика */
		/// <summary>
		/// Множит?
		/// </summary>
		private static void umn(Int32[] m, Int32 k) {
			Int32 per = 0;
			for (Int32 i = k - 1; i >= 0; i--) {
				m[i] = m[i] * 2 + per;
				per = m[i] / 10;
				m[i] = m[i] % 10;
			}
		}

		/* Перевод */
		private static Int32 Hex8ToInt(String hex) {
			if (hex.Length > 8) throw len;
			Int32 sum = 0;
			hex = hex.ToUpper();
			Int32 y;
			for (Int32 i = 0; i < hex.Length; i++) {
				y = Convert.ToChar(hex.Substring(i, 1));
				if (y >= 48 && y <= 57) y -= 48;
				else if (y >= 65 && y <= 70) y -= 55;
				else throw wrchar;
				sum *= 16;
				sum += y;
			}
			return sum;
		}
		/// <summary>
		/// Перевод HEX в BIN.
		/// </summary>
		protected static String HexToBin(String hex) {
			if (hex.Length == 0) return "";
			String sum = "";
			hex = hex.ToUpper();
			Int32 y;
			String bab;
			for (Int32 i = 0; i < hex.Length; i++) {
				y = hex[i];
				if (y >= 48 && y <= 57) y -= 48;
				else if (y >= 65 && y <= 70) y -= 55;
				else throw wrchar;
				bab = Convert.ToString(y, 2);
				bab = bab.PadLeft(4, '0');
				sum += bab;
			}
			return sum;
		}
		/// <summary>
		/// Перевод BIN в HEX.
		/// </summary>
		protected static String BinToHex(String bin) {
			String hex = "";
			bin = bin.PadLeft((bin.Length + 3) / 4 * 4, '0');
			for (Int32 i = 0; i < bin.Length / 4; i++) hex += Convert.ToString(Convert.ToInt16(bin.Substring(i * 4, 4), 2), 16);
			return hex;
		}
		/// <summary>
		/// Перевод BIN в строку десятичных цифр.
		/// </summary>
		protected static String BinToDec(String bin) {
			String dec = "";
			Int32 h = bin.Length / 3 + 2;
			Int32[] m = new Int32[h];
			Int32 flag;
			for (Int32 i = 0; i < h; i++) m[i] = 0;
			for (Int32 i = 0; i < bin.Length; i++) {
				umn(m, h);
				if (bin[i] == '1') m[h - 1]++;
			}
			flag = 0;
			for (Int32 i = 0; i < h; i++) {
				if (flag == 0 && m[i] > 0) flag = 1;
				if (flag == 1) dec += m[i].ToString();
			}
			if (dec == "") dec = "0";
			return dec;
		}
		/// <summary>
		/// Перевод BIN в строку 7-битных символов.
		/// </summary>
		protected static String BinToString7(String bin) {
			String str = "";
			String five = "";
			Int32 count = bin.Length / 7;
			if (count * 7 != bin.Length) count++;
			while (count * 7 != bin.Length) {
				bin += "0";
			}
			Int32 temp = 0;
			for (Int32 i = 0; i < count; i++) {
				five = bin.Substring(i * 7, 7);
				temp = Convert.ToInt16(five, 2);
				if ((temp >= 33 & temp <= 34) || (temp >= 37 & temp <= 63) || (temp >= 65 & temp <= 90) || (temp >= 95 & temp <= 122 & temp != 96) || (temp == 0)) {
					str += Convert.ToString((Char)Convert.ToInt16(five, 2));
				}
				else throw wrstrsym;
			}
			str = str.Trim('\0');
			return str;
		}
		/// <summary>
		/// Перевод decim (строки цифр) в BIN.
		/// </summary>
		protected static String DecToBin(String decim) {
			if (decim.Length == 0) return "";
			Int32 bitlen = decim.Length * 4;
			Int32 declen = decim.Length;
			Int32 i = 0;
			String bin = "";
			Int32 flag = 1;
			Int32[] a = new Int32[bitlen];
			Int32[] b = new Int32[declen];
			for (Int32 j = 0; j < bitlen; j++) {
				a[j] = 0;
			}
			for (Int32 m = 0; m < declen; m++) {
				b[m] = Convert.ToInt16(decim.Substring(declen - m - 1, 1));
			}
			while (flag == 1) {
				flag = 0;
				if ((b[0] & 1) == 1) {
					a[i] = 1;
					b[0]--;
				}
				for (Int32 j = declen - 1; j > 0; j--) {
					if ((b[j] & 1) == 1) {
						b[j]--;
						b[j - 1] += 10;
					}
					b[j] = b[j] / 2;
					if (b[j] != 0 && flag == 0) flag = 1;
				}
				b[0] = b[0] / 2;
				if (b[0] != 0 && flag == 0) flag = 1;
				i++;
			}
			for (Int32 j = i - 1; j >= 0; j--) bin += a[j].ToString();
			return bin;
		}
		/// <summary>
		/// Перевод decim (строки цифр) в BIN, получается строка длины len.
		/// </summary>
		protected static String DecToBin(String decim, Int32 len) {
			String c = DecToBin(decim);
			if (c.Length < len) {
				c = c.PadLeft(len, '0');
			}
			return c;
		}
		/// <summary>
		/// Перевод decim (строки цифр) в BIN, получается строка длины len, иначе error.
		/// </summary>
		protected static String DecToBin(String decim, Int32 len, Boolean hard) {
			String c = DecToBin(decim);
			if ((c.Length > len) & hard) throw wrlen;
			if (c.Length < len) {
				c = c.PadLeft(len, '0');
			}
			return c;
		}
		/// <summary>
		/// Перевод строки 7-битных символов в BIN.
		/// </summary>
		protected static String String7ToBin(String str) {
			String five = "";
			Char[] s = str.ToCharArray();
			for (Int32 i = 0; i < str.Length; i++) {
				five += Add0(Convert.ToString(Convert.ToInt16(s[i]), 2),8).Substring(1, 7);
			}
			return five;
		}
		/// <summary>
		/// Перевод строки 7-битных символов в BIN, получается строка длины len.
		/// </summary>
		protected static String String7ToBin(String str, Int32 length) {
			String bin = String7ToBin(str);
			bin = bin.PadRight(length, '0');
			return bin;
		}
		/// <summary>
		/// Перевод строки 7-битных символов в BIN, получается строка длины len, иначе error.
		/// </summary>
		protected static String String7ToBin(String str, Int32 length, Boolean hard) {
			String bin = String7ToBin(str);
			if ((bin.Length > length) & hard) throw wrlen;
			bin = bin.PadRight(length, '0');
			return bin;
		}
		/// <summary>
		/// Дополняет строку s слева нулями до длины tolength (в любом случае).
		/// </summary>
		protected static String Add0(String s, Int32 tolength) {
			return s.PadLeft(tolength, '0');
		}
		/*EDI*/

		/// <summary>
		/// Разделители заменяет на %+hex-код разделителя.
		/// </summary>
		protected static String badexp(String s)
		{
			for (Int32 i = 0; i < badsymb.Count; i++)
			{
				s = s.Replace(badsymb.Keys.ElementAt(i).ToString(), "%" + badsymb[badsymb.Keys.ElementAt(i)]);
			}
			return s;
		}
		/// <summary>
		/// Разделители с hex-кодом заменяет на сами разделители.
		/// </summary>
		protected static String badcol(String s)
		{
			for (Int32 i = badsymb.Count - 1; i >= 0; i--)
			{
				s = s.Replace("%" + badsymb[badsymb.Keys.ElementAt(i)], badsymb.Keys.ElementAt(i).ToString());
			}
			return s;
		}

	}
}
