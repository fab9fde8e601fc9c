/*
 * Converts an SSCC-96 identifier between a 24-character hex string, binary EPC fields (filter,
 * partition, company prefix, serial reference) and an 18-digit GS1 key. Each constructor fills one
 * form and then calls fromHex, fromEPC or fromGS1, and these chain the private toX steps to derive
 * the other two forms. The last 24 bits of the hex value are reserved and must be zero; toHexfEPC
 * writes them as zeros and both hex entry points check them. Setters change only their own field,
 * so the other forms are refreshed only by a later from call.
 */
using System;

namespace MELMERO.TagConverter
{
	public class SSCC96: TagM {
		private const Int32 hexLen = 24;
		private const Int32 gtinLen = 18;
		private const String zero24 = "000000000000000000000000";
		/// <summary>
		/// The 24 reserved zero bits written as six hex characters.
		/// </summary>
		private const String zero24hex = "000000";
		/* http://www.gs1.org/barcodes/support/check_digit_calculator 
		*/
		private String HEX;
		private String header = "00110001";
		private String filter;
		private String partition;
		private String comprefix;
		private Int32 clen;
		private String serialref;
		private String gtin;
		private Int32 cplen;
		/* Задание свойств * */
		protected override String findsum(String num) {
			// The check digit over 17 digits weights even positions by 3 and odd positions by 1,
			// then takes the distance to the next multiple of ten, the same way as the SGLN class.
			Int32 sum = 0;
			Int32[] array = new Int32[num.Length];
			for (Int32 i = 0; i < num.Length; i++) {
				array[i] = Convert.ToInt16(num.Substring(i, 1));
			}
			sum = 3 * (array[0] + array[2] + array[4] + array[6] + array[8] + array[10] + array[12] + array[14] + array[16]) + (array[1] + array[3] + array[5] + array[7] + array[9] + array[11] + array[13] + array[15]);
			sum = mod(10 - mod(sum, 10), 10);
			return sum.ToString();
		}
		public override String Header { get { return header; } }
		public override String Hex {
			get { return HEX; }
			set {
				if (value.Length != hexLen) throw wrlen;
				// The last six hex characters, from index 18, hold the reserved bits and must be
				// "000000"; the value is stored without re-parsing.
				if (value.Substring(gtinLen, 6) != zero24hex) throw wrreserv;
				HEX = value;
			}
		}
		public String Filter {
			get {
				return BinToDec(filter);
			}
			set {
				filter = DecToBin(value, filter.Length, true);
			}
		}
		public String Partition {
			get {
				return BinToDec(partition);
			}
			set {
				String p = DecToBin(value, partition.Length);
				Int32 complen, itemlen;
				// The new partition is kept only after the switch accepts it, so a value above 6
				// throws and leaves the stored partition unchanged.
				switch (Convert.ToInt16(p, 2)) {
					// complen + itemlen is 58 in every row, and the serial reference has 17 - clen
					// digits.
					case 0: { clen = 12; complen = 40; itemlen = 18; break; }
					case 1: { clen = 11; complen = 37; itemlen = 21; break; }
					case 2: { clen = 10; complen = 34; itemlen = 24; break; }
					case 3: { clen = 9; complen = 30; itemlen = 28; break; }
					case 4: { clen = 8; complen = 27; itemlen = 31; break; }
					case 5: { clen = 7; complen = 24; itemlen = 34; break; }
					case 6: { clen = 6; complen = 20; itemlen = 38; break; }
					default: throw wrpart;
				}
				partition = p;
				// Existing bits are padded or cut to their rightmost bits to match the new widths.
				comprefix = Add0(comprefix, complen);
				comprefix = comprefix.Substring(comprefix.Length - complen);
				serialref = Add0(serialref, itemlen);
				serialref = serialref.Substring(serialref.Length - itemlen);
			}
		}
		public String Comprefix {
			get {
				return Add0(BinToDec(comprefix), clen);
			}
			set {
				comprefix = DecToBin(value, comprefix.Length, true);
			}
		}
		public String Serialref {
			get {
				return Add0(BinToDec(serialref), 17 - clen);
			}
			set {
				serialref = DecToBin(value, serialref.Length, true);
			}
		}
		public override String GS1Key {
			get {
				return Add0(BinToDec(gtin), gtinLen);
			}
			set {
				// The bit width of the current key is the limit, and larger values throw wrlen.
				gtin = DecToBin(value, gtin.Length, true);
			}
		}
		/// <summary>
		/// Длина номера предприятия в GS1-ключе.
		/// </summary>
		public Int32 CompanyPrefixLengthInGS1 {
			get {
				return cplen;
			}
			set {
				if (value >= 6 && value <= 12) cplen = value;
				else throw wrcplen;
			}
		}

		/* Конструкторы */
		public SSCC96() {
			HEX = "310000000000000000000000";
			fromHex();
		}
		public SSCC96(String hex) {
			// Extra characters are accepted only when they are all '0', and then dropped.
			if (hex.Length > hexLen) {
				String xex = hex.Substring(hexLen);
				String samp = "";
				for (Int32 i = 0; i < xex.Length; i++) samp += "0";
				if (xex.Equals(samp)) hex = hex.Substring(0, hexLen);
			}
			if (hex.Length != hexLen) { throw wrlen; }
			HEX = hex.ToUpper();
			// Hex returns the HEX just stored, so this is the reserved-zero check on the input.
			if (Hex.Substring(gtinLen, 6) != zero24hex) { throw wrreserv; }
			fromHex();
		}

		public SSCC96(String filter, String part, String company, String serialref) {
			this.filter = DecToBin(filter, 3);
			if (this.filter.Length != 3) throw wrlen;
			partition = DecToBin(part, 3);
			if (partition.Length != 3) throw wrlen;
			if ((Convert.ToInt16(part) > 6 || Convert.ToInt16(part) < 0)) throw wrpart;
			Int32 complen, itemlen;
			switch (Convert.ToInt16(partition, 2)) {
				case 0: { clen = 12; complen = 40; itemlen = 18; break; }
				case 1: { clen = 11; complen = 37; itemlen = 21; break; }
				case 2: { clen = 10; complen = 34; itemlen = 24; break; }
				case 3: { clen = 9; complen = 30; itemlen = 28; break; }
				case 4: { clen = 8; complen = 27; itemlen = 31; break; }
				case 5: { clen = 7; complen = 24; itemlen = 34; break; }
				case 6: { clen = 6; complen = 20; itemlen = 38; break; }
				default: throw wrpart;
			}
			comprefix = DecToBin(company, complen);
			this.serialref = DecToBin(serialref, itemlen);
			// Catches a prefix or serial reference that overflows its bit width, since padding
			// does not shorten them.
			if (comprefix.Length + this.serialref.Length != 58) throw wrlen;
			if (BinToDec(comprefix).Length > clen) throw wrcpir;
			// The serial reference may have at most 17 - clen decimal digits.
			if (BinToDec(this.serialref).Length > (17 - clen)) throw wrcpir;
			fromEPC();
		}

		public SSCC96(String gs1key, Int32 comppreflen) {
			gtin = DecToBin(gs1key);
			// The digit count is checked, so at most 18 digits are allowed.
			if (gs1key.Length > gtinLen) throw wrlen;
			if (comppreflen >= 6 && comppreflen <= 12) cplen = comppreflen;
			else throw wrcplen;
			fromGS1();
		}

		/* public-методы */
		public override void fromEPC() {
			toHexfEPC();
			toGS1fEPC();
		}

		public override void fromGS1() {
			toEPCfGS1();
			toHexfEPC();
		}
		public override void fromHex() {
			toEPCfHex();
			toGS1fEPC();
		}
		/* closed-методы */
		/* Перевод */
		private void toEPCfHex() {
			String bin = HexToBin(HEX);
			filter = bin.Substring(8, 3);
			partition = bin.Substring(11, 3);
			if (Convert.ToInt16(partition, 2) > 6 || Convert.ToInt16(partition, 2) < 0) throw wrpart;
			Int32 complen, itemlen;
			switch (Convert.ToInt16(partition, 2)) {
				case 0: { clen = 12; complen = 40; itemlen = 18; break; }
				case 1: { clen = 11; complen = 37; itemlen = 21; break; }
				case 2: { clen = 10; complen = 34; itemlen = 24; break; }
				case 3: { clen = 9; complen = 30; itemlen = 28; break; }
				case 4: { clen = 8; complen = 27; itemlen = 31; break; }
				case 5: { clen = 7; complen = 24; itemlen = 34; break; }
				case 6: { clen = 6; complen = 20; itemlen = 38; break; }
				default: throw wrpart;
			}
			// Fields start after 14 bits (8 header, 3 filter, 3 partition); the reserved bits
			// after the serial reference are not read here.
			comprefix = bin.Substring(14, complen);
			serialref = bin.Substring(14 + complen, itemlen);
			if (BinToDec(comprefix).Length > clen) throw wrcpir;
			if (BinToDec(serialref).Length > 17 - clen) throw wrcpir;
		}

		private void toEPCfGS1() {
			clen = cplen;
			Int32 complen, itemlen;
			switch (cplen) {
				case 6: {
					partition = "110"; complen = 20; itemlen = 38; break;
				}
				case 7: {
					partition = "101"; complen = 24; itemlen = 34; break;
				}
				case 8: {
					partition = "100"; complen = 27; itemlen = 31; break;
				}
				case 9: {
					partition = "011"; complen = 30; itemlen = 28; break;
				}
				case 10: {
					partition = "010"; complen = 34; itemlen = 24; break;
				}
				case 11: {
					partition = "001"; complen = 37; itemlen = 21; break;
				}
				case 12: {
					partition = "000"; complen = 40; itemlen = 18; break;
				}
				default: throw wrcplen;
			}
			// The key is padded to 18 digits; with cplen 7, digits 1–7 form the prefix, and the
			// serial reference is digit 0 followed by digits 8–16, which is 10 = 17 - 7 digits.
			// Digit 17, the check digit, is dropped.
			comprefix = DecToBin(Add0(BinToDec(gtin), gtinLen).Substring(1, cplen), complen);
			serialref = DecToBin(Add0(BinToDec(gtin), gtinLen).Substring(0, 1) + Add0(BinToDec(gtin), gtinLen).Substring(1 + cplen, 16 - cplen), itemlen);
			filter = "000";
		}

		private void toGS1fEPC() {
			cplen = clen;
			// Reverses toEPCfGS1: the first digit of the padded serial reference goes first, then
			// the prefix, then the rest, giving 17 digits before the check digit.
			gtin = Add0(BinToDec(serialref), 17 - cplen).Substring(0, 1) + Add0(BinToDec(comprefix), cplen) + Add0(BinToDec(serialref), 17 - cplen).Substring(1, 16 - cplen);
			gtin += findsum(gtin);
			// The width is the bit length of eighteen 9s, so every stored key has the same bit
			// width.
			gtin = DecToBin(gtin, DecToBin(new String('9', gtinLen)).Length);
		}

		private void toHexfEPC() {
			// 2 header hex characters plus 82 field bits and 24 zero bits (106 bits, or 22 hex
			// characters) make 24 characters.
			HEX = (BinToHex(header) + BinToHex(filter + partition + comprefix + serialref + zero24)).ToUpper();
		}

		/*	Просто результат*/
		public override String getEPC() {
			return "urn:epc:tag:sscc-96:" + BinToDec(filter) + "." + Add0(BinToDec(comprefix), clen) + "." + Add0(BinToDec(serialref), 17 - clen);
		}

		public override String getPureEPC() {
			return "urn:epc:id:sscc:" + Add0(BinToDec(comprefix), clen) + "." + Add0(BinToDec(serialref), 17 - clen);
		}

		public override String getHEX() {
			return HEX;
		}

		public override String getGS1() {
			// Application identifier 00 followed by the 18-digit key.
			return "(00)" + Add0(BinToDec(gtin), gtinLen);
		}
	}
}
