/*
 * Converts an SGLN-96 identifier between three forms that one object holds together: a
 * 24-character hex string, binary EPC fields (filter, partition, company prefix, location
 * reference, extension) and a 13-digit GS1 key with a serial. Each constructor fills one form and
 * then calls fromHex, fromEPC or fromGS1, which run two private toX steps in a fixed order to
 * derive the other two forms. Fields are stored as bit strings and converted with the base class
 * helpers. The property setters change only their own field, so HEX and the GS1 key are refreshed
 * only by a later call to one of the from methods.
 */
using System;

namespace MELMERO.TagConverter
{
	public class SGLN96: TagM {
		private const Int32 hexLen = 24;
		private const Int32 gtinLen = 13;
		/* http://www.gs1.org/barcodes/support/check_digit_calculator 
	 */
		private String HEX;
		private String header = "00110010";
		private String filter;
		private String partition;
		private String comprefix;
		/// <summary>
		/// Digit count of the company prefix, chosen by the partition; the location reference then
		/// has 12 - clen digits.
		/// </summary>
		private Int32 clen;
		private String locref;
		private String extens;
		private String gtin;
		private String serial;
		/// <summary>
		/// Company prefix length on the GS1 side; toEPCfGS1 copies it into clen and toGS1fEPC
		/// copies clen back.
		/// </summary>
		private Int32 cplen;
		/* Задание свойств */

		protected override String findsum(String num) {
			Int32 sum = 0;
			Int32[] array = new Int32[num.Length];
			for (Int32 i = 0; i < num.Length; i++) {
				array[i] = Convert.ToInt16(num.Substring(i, 1));
			}
			sum = array[0] + array[2] + array[4] + array[6] + array[8] + array[10] + 3 * (array[1] + array[3] + array[5] + array[7] + array[9] + array[11]);
			sum = mod(10 - mod(sum, 10), 10);
			return sum.ToString();
		}

		public override String Header { get { return header; } }
		public override String Hex {
			get { return HEX; }
			set {
				// Only stores the value; fromHex must be called to re-read the EPC and GS1 fields
				// from it.
				if (value.Length != hexLen) throw wrlen;
				HEX = value.ToUpper();
			}
		}
		public String Filter {
			get {
				return BinToDec(filter);
			}
			set {
				// The current width (3 bits) is the limit, and hard mode throws wrlen if the
				// decimal value needs more bits.
				filter = DecToBin(value, filter.Length, true);
			}
		}
		public String Partition {
			get {
				return BinToDec(partition);
			}
			set {
				partition = DecToBin(value, partition.Length);
				Int32 complen, locreflen;
				switch (Convert.ToInt16(partition, 2)) {
					// For partitions 0–6, complen + locreflen is 41 in every row, so the two
					// fields always fill the same 41 bits.
					case 0: { clen = 12; complen = 40; locreflen = 1; break; }
					case 1: { clen = 11; complen = 37; locreflen = 4; break; }
					case 2: { clen = 10; complen = 34; locreflen = 7; break; }
					case 3: { clen = 9; complen = 30; locreflen = 11; break; }
					case 4: { clen = 8; complen = 27; locreflen = 14; break; }
					case 5: { clen = 7; complen = 24; locreflen = 17; break; }
					case 6: { clen = 6; complen = 20; locreflen = 21; break; }
					default: throw wrpart;
				}
				// Each field is padded on the left and then cut to its rightmost bits, so going
				// from partition 0 to 5 keeps the low 24 of the 40 prefix bits.
				comprefix = Add0(comprefix, complen);
				comprefix = comprefix.Substring(comprefix.Length - complen);
				locref = Add0(locref, locreflen);
				locref = locref.Substring(locref.Length - locreflen);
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
		public String Locref {
			get {
				return Add0(BinToDec(locref), 12 - clen);
			}
			set {
				locref = DecToBin(value, locref.Length, true);
			}
		}
		public String Extension {
			get {
				return BinToDec(extens);
			}
			set {
				extens = DecToBin(value, extens.Length, true);
			}
		}
		public override String GS1Key {
			get {
				return Add0(BinToDec(gtin), gtinLen);
			}
			set {
				gtin = DecToBin(value, gtin.Length);
			}
		}
		public String SerialGS1 {
			get {
				return BinToDec(serial);
			}
			set {
				serial = DecToBin(value, serial.Length);
			}
		}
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
		public SGLN96() {
			HEX = "320000000000000000000000";
			fromHex();
		}
		public SGLN96(String hex) {
			// Input longer than 24 characters is accepted only when all extra characters are '0',
			// and they are dropped; any other length fails the check below.
			if (hex.Length > hexLen) {
				String xex = hex.Substring(hexLen);
				String samp = "";
				for (Int32 i = 0; i < xex.Length; i++) samp += "0";
				if (xex.Equals(samp)) hex = hex.Substring(0, hexLen);
			}
			if (hex.Length != hexLen) { throw wrlen; }
			HEX = hex.ToUpper();
			fromHex();
		}

		public SGLN96(String filter, String part, String company, String locref, String extension) {
			// DecToBin pads but never truncates, so the length checks reject a filter or partition
			// above 7; part is range-checked separately.
			this.filter = DecToBin(filter, 3);
			if (this.filter.Length != 3) throw wrlen;
			partition = DecToBin(part, 3);
			if (partition.Length != 3) throw wrlen;
			if ((Convert.ToInt16(part) > 6 || Convert.ToInt16(part) < 0)) throw wrpart;
			Int32 complen, locreflen;
			switch (Convert.ToInt16(partition, 2)) {
				case 0: { clen = 12; complen = 40; locreflen = 1; break; }
				case 1: { clen = 11; complen = 37; locreflen = 4; break; }
				case 2: { clen = 10; complen = 34; locreflen = 7; break; }
				case 3: { clen = 9; complen = 30; locreflen = 11; break; }
				case 4: { clen = 8; complen = 27; locreflen = 14; break; }
				case 5: { clen = 7; complen = 24; locreflen = 17; break; }
				case 6: { clen = 6; complen = 20; locreflen = 21; break; }
				default: throw wrpart;
			}
			comprefix = DecToBin(company, complen);
			this.locref = DecToBin(locref, locreflen);
			// Catches a prefix or location reference too large for its bit width, since padding
			// alone cannot shorten them.
			if (comprefix.Length + this.locref.Length != 41) throw wrlen;
			extens = DecToBin(extension, 41);
			if (extens.Length != 41) throw wrlen;
			if (BinToDec(comprefix).Length > clen) throw wrcpir;
			// A location reference of 0 is allowed even when 12 - clen is 0, as with partition 0.
			if (BinToDec(this.locref).Length > (12 - clen) && BinToDec(this.locref) != "0") throw wrcpir;
			fromEPC();
		}

		public SGLN96(String gs1key, String serial, Int32 comppreflen) {
			gtin = DecToBin(gs1key);
			// The digit count is checked, not the value, so at most 13 digits are allowed.
			if (gs1key.Length > gtinLen) throw wrlen;
			this.serial = DecToBin(serial);
			// The serial becomes the extension, so it has to fit in 41 bits.
			if ((this.serial.Length) > 41) throw wrlen;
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
			// Bit layout: 0–7 header, 8–10 filter, 11–13 partition, then the 41-bit prefix and
			// location reference, and from bit 55 the 41-bit extension.
			filter = bin.Substring(8, 3);
			partition = bin.Substring(11, 3);
			if (Convert.ToInt16(partition, 2) > 6 || Convert.ToInt16(partition, 2) < 0) throw wrpart;
			extens = bin.Substring(55, 41);
			Int32 complen, locreflen;
			switch (Convert.ToInt16(partition, 2)) {
				case 0: { clen = 12; complen = 40; locreflen = 1; break; }
				case 1: { clen = 11; complen = 37; locreflen = 4; break; }
				case 2: { clen = 10; complen = 34; locreflen = 7; break; }
				case 3: { clen = 9; complen = 30; locreflen = 11; break; }
				case 4: { clen = 8; complen = 27; locreflen = 14; break; }
				case 5: { clen = 7; complen = 24; locreflen = 17; break; }
				case 6: { clen = 6; complen = 20; locreflen = 21; break; }
				default: throw wrpart;
			}
			comprefix = bin.Substring(14, complen);
			locref = bin.Substring(14 + complen, locreflen);
			if (BinToDec(comprefix).Length > clen) throw wrcpir;
			if (BinToDec(locref).Length > (12 - clen) && BinToDec(locref) != "0") throw wrcpir;
		}

		private void toEPCfGS1() {
			extens = Add0(serial, 41);
			clen = cplen;
			Int32 complen, locreflen;
			switch (cplen) {
				case 6: {
					partition = "110"; complen = 20; locreflen = 21; break;
				}
				case 7: {
					partition = "101"; complen = 24; locreflen = 17; break;
				}
				case 8: {
					partition = "100"; complen = 27; locreflen = 14; break;
				}
				case 9: {
					partition = "011"; complen = 30; locreflen = 11; break;
				}
				case 10: {
					partition = "010"; complen = 34; locreflen = 7; break;
				}
				case 11: {
					partition = "001"; complen = 37; locreflen = 4; break;
				}
				case 12: {
					partition = "000"; complen = 40; locreflen = 1; break;
				}
				default: throw wrcplen;
			}
			// The key is padded to 13 digits and the final check digit is ignored; with cplen 7,
			// digits 0–6 form the prefix and digits 7–11 the location reference.
			comprefix = DecToBin(Add0(BinToDec(gtin), gtinLen).Substring(0, cplen), complen);
			locref = DecToBin(Add0(BinToDec(gtin), gtinLen).Substring(cplen, 12 - cplen), locreflen);
			// The GS1 form carries no filter, so it is reset to 0.
			filter = "000";
		}

		private void toGS1fEPC() {
			cplen = clen;
			serial = extens;
			// Rebuilds the 12 digits as the prefix padded to cplen, followed by the location
			// reference padded to 12 - cplen.
			gtin = Add0(BinToDec(comprefix), cplen) + Add0(BinToDec(locref), 12 - cplen).Substring(0, 12 - cplen);
			// не работает без findsum !!! 
			gtin += findsum(gtin);
			gtin = DecToBin(gtin, gtinLen);
		}

		private void toHexfEPC() {
			// Header (2 hex characters) plus 88 field bits (22 hex characters) gives 24; 88 is a
			// multiple of 4, so BinToHex adds no padding.
			HEX = (BinToHex(header) + BinToHex(filter + partition + comprefix + locref + extens)).ToUpper();
		}

		/*	Просто результат*/
		public override String getEPC() {
			// The tag URI includes the filter, while getPureEPC below leaves it out.
			return "urn:epc:tag:sgln-96:" + BinToDec(filter) + "." + Add0(BinToDec(comprefix), clen) + "." + Add0(BinToDec(locref), 12 - clen) + "." + BinToDec(extens) ;
		}

		public override String getPureEPC() {
			return "urn:epc:id:sgln:" + Add0(BinToDec(comprefix), clen)+"."+Add0(BinToDec(locref),12-clen)+"."+BinToDec(extens);
		}

		public override String getHEX() {
			return HEX;
		}

		public override String getGS1() {
			String ser = BinToDec(serial);
			// Application identifier 254 is added only for a nonzero extension.
			if (ser == "0") {
				return "(414)" + Add0(BinToDec(gtin), gtinLen);
			} else {
				return "(414)" + Add0(BinToDec(gtin), gtinLen) + "(254)"+ser;
			}
		}
	}
}
