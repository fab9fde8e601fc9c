/*
 * Tests the EPC tag conversions. UniTag is built from either a tag URI or hex, detects the
 * TAG_TYPE and renders hex, tag URI, pure identity URI and GS1 element strings. Scheme classes are
 * also built from their fields, from a GS1 key or with no arguments. Bad input throws a plain
 * Exception or falls back to RAW. TIDSerializator reads the vendor and serial from a TID hex
 * string.
 */
using System;
using MELMERO.TagConverter;
using Xunit;

namespace TagConverter.Tests
{
    public class TagConverterTests
    {
        // Known EPC values (GS1 Tag Data Standard examples): URI -> hex -> URI and GS1 element string.
        [Theory]
        [InlineData("urn:epc:tag:sgtin-96:3.0614141.812345.6789", "3074257BF7194E4000001A85", "(01)80614141123458(21)6789")]
        [InlineData("urn:epc:tag:sscc-96:3.0614141.1234567890", "3174257BF4499602D2000000", "(00)106141412345678908")]
        [InlineData("urn:epc:tag:sgln-96:3.0614141.12345.400", "3274257BF460720000000190", "(414)0614141123452(254)400")]
        [InlineData("urn:epc:tag:grai-96:3.0614141.12345.400", "3374257BF40C0E4000000190", "(8003)00614141123452400")]
        [InlineData("urn:epc:tag:giai-96:3.0614141.5678", "3474257BF40000000000162E", "(8004)06141415678")]
        [InlineData("urn:epc:tag:gsrn-96:3.0614141.1234567890", "2D74257BF4499602D2000000", "(8018)061414112345678902")]
        [InlineData("urn:epc:tag:gdti-96:3.0614141.12345.400", "2C74257BF460720000000190", "(253)0614141123452400")]
        [InlineData("urn:epc:tag:gdti-113:3.0614141.12345.400", "3A74257BF46072000000000002BC0", "(253)0614141123452400")]
        [InlineData("urn:epc:tag:giai-202:3.0614141.12345400", "3874257BF58B266D1AB460C0000000000000000000000000000", "(8004)061414112345400")]
        [InlineData("urn:epc:tag:sgln-195:3.0614141.12345.32a%2Fb", "3974257BF46072CD9615F8800000000000000000000000000", "(414)0614141123452(254)32a/b")]
        [InlineData("urn:epc:tag:grai-170:3.0614141.12345.32a%2Fb", "3774257BF40C0E59B2C2BF100000000000000000000", "(8003)0061414112345232a/b")]
        public void EncodesAndDecodesKnownValues(string uri, string hex, string gs1)
        {
            // The same constructor accepts a URI or hex, so UniTag has to tell the two forms apart
            // itself.
            var fromUri = new UniTag(uri);
            Assert.Equal(hex, fromUri.getHEX());
            Assert.Equal(gs1, fromUri.getGS1());

            var fromHex = new UniTag(hex);
            Assert.Equal(uri, fromHex.getEPC());
            // Both routes must detect the same TAG_TYPE.
            Assert.Equal(fromUri.type, fromHex.type);
        }

        [Fact]
        public void GidAdiAndDodRoundTripWithTheirOwnFields()
        {
            // The factory takes manager, object class and serial in the same order as the pure URI
            // checked below.
            var gid = UniTag.EPCConstructor.GID96("31415", "271828", "1414");
            Assert.Equal("350007AB70425D4000000586", gid.getHEX());
            // getPureEPC gives the identity form, which has no filter value.
            Assert.Equal("urn:epc:id:gid:31415.271828.1414", new UniTag(gid.getHEX()).getPureEPC());

            var adi = new UniTag("urn:epc:tag:adi-var:3.35962.PQ7VZ4.M37GXB92");
            Assert.Equal("3B0E0CF5E76C9047759AD00373DC7602E7200", adi.getHEX());
            // a '/' in the part number stays escaped in both URIs, as the Partnum field gives it
            var adiSlash = new UniTag(new UniTag("urn:epc:tag:adi-var:3.35962.PQ7%2FZ4.M37GXB92").getHEX());
            Assert.Equal("urn:epc:tag:adi-var:3.35962.PQ7%2FZ4.M37GXB92", adiSlash.getEPC());
            Assert.Equal("urn:epc:id:adi:35962.PQ7%2FZ4.M37GXB92", adiSlash.getPureEPC());
            Assert.Equal("PQ7%2FZ4", adiSlash.Partnum);

            // The arguments map to the URI's filter, government manager id and serial, as the
            // decoded URI below shows.
            var dod = UniTag.EPCConstructor.DoD96("3", "5FRT5", "1234");
            Assert.Equal("2F32035465254350000004D2", dod.getHEX());
            var dodBack = new UniTag("2F32035465254350000004D2");
            Assert.Equal(TAG_TYPE.DoD96, dodBack.type);
            Assert.Equal("urn:epc:tag:usdod-96:3.5FRT5.1234", dodBack.getEPC());
            Assert.Equal("5FRT5", dodBack.GovManId);
            // The URI route reaches the same type as the hex route.
            Assert.Equal(TAG_TYPE.DoD96, new UniTag("urn:epc:tag:usdod-96:3.5FRT5.1234").type);
        }

        [Fact]
        public void GS1KeysBuildTheSameTagAsTheUri()
        {
            // A GS1 value with a 7-digit company prefix, so "0614141" is the prefix and "5678" the
            // asset reference.
            var giai = new GIAI96("06141415678", 7);
            Assert.Equal("(8004)06141415678", giai.getGS1());
            // The key holds the 7-digit prefix, then the asset reference zero-padded to 18 digits,
            // for 25 digits in all.
            Assert.Equal("0614141000000000000005678", giai.GS1Key);
            // the GIAI-202 key is the company prefix followed by the asset text
            var giai202 = new GIAI202("3874257BF58B266D1AB460C0000000000000000000000000000");
            Assert.Equal("061414112345400", giai202.GS1Key);
            giai202.GS1Key = "0614141AB-7";
            // fromGS1 rebuilds the fields from the key just set; the URI shows filter 0 and a
            // 7-digit prefix "0614141".
            giai202.fromGS1();
            Assert.Equal("urn:epc:tag:giai-202:0.0614141.AB-7", giai202.getEPC());

            // Arguments are filter, partition, company prefix, location reference and extension;
            // the extension "x" is replaced next.
            var sgln = new SGLN195("3", "5", "0614141", "12345", "x");
            // The setter takes the escaped extension and the getter returns it unchanged.
            sgln.Extension = "32a%2Fb";
            Assert.Equal("32a%2Fb", sgln.Extension);
            Assert.Equal("urn:epc:tag:sgln-195:3.0614141.12345.32a%2Fb", sgln.getEPC());
        }

        [Fact]
        public void ZeroReferencesPartitionsAndKeysAreAccepted()
        {
            // the parameterless constructors decode a 12-digit company prefix with a zero reference
            Assert.Equal("urn:epc:tag:sgln-96:0.000000000000.0.0", new SGLN96().getEPC());
            Assert.Equal("(8003)000000000000000", new GRAI170().getGS1());
            // An asset reference of 0 is kept as the single digit after the prefix.
            Assert.Equal("(8004)06141410", new UniTag("urn:epc:tag:giai-96:3.0614141.0").getGS1());
            // partition 0 leaves the document type no digits
            Assert.Equal("urn:epc:tag:gdti-113:3.061414112345..400", new GDTI113("3", "0", "061414112345", "0", "400").getEPC());
            // hex in lower case is the same tag
            Assert.Equal(TAG_TYPE.GSRN96, new UniTag("2d74257bf4499602d2000000").type);
            // a narrower partition keeps the company prefix value
            var sgtin = new SGTIN96("3074257BF7194E4000001A85");
            // Switching to partition 6 keeps the prefix value, so "0614141" comes back as the six
            // digits "614141".
            sgtin.Partition = "6";
            Assert.Equal("614141", sgtin.Comprefix);
            var sscc = new SSCC96();
            // Setting only the GS1 key on an empty SSCC96 is enough for getGS1 to return it with
            // the (00) element.
            sscc.GS1Key = "106141412345678908";
            Assert.Equal("(00)106141412345678908", sscc.getGS1());
        }

        [Fact]
        public void BadInputRaisesTheConvertersOwnErrors()
        {
            // an item reference too long for the partition
            var e = Assert.Throws<Exception>(() => new SGTIN96("3", "5", "0614141", "81234567", "1"));
            Assert.False(string.IsNullOrEmpty(e.Message));
            // a GIAI-202 asset reference longer than 30 characters minus the company prefix
            Assert.ThrowsAny<Exception>(() => new GIAI202("3", "5", "0614141", "123456789012345678901234"));
            // A five-character string cannot be read as a GID-96 tag and throws a plain Exception.
            Assert.Throws<Exception>(() => new GID96("35000"));
            // text that is no tag falls back to RAW instead of failing
            var raw = new UniTag("urn:epc:tag:xxxx-96:1.2.3");
            Assert.Equal(TAG_TYPE.RAW, raw.type);
            // getSchemefromHex reports bad hex through its return text, starting with "error",
            // instead of throwing.
            Assert.StartsWith("error", TagM.getSchemefromHex("ZZ"));
            Assert.Equal("SGTIN-96", TagM.getSchemefromHex("3074257BF7194E4000001A85"));
        }

        [Fact]
        public void TidSerializatorReadsSerialAndVendor()
        {
            const string nxpTid = "E2806894200000001234ABCD";
            Assert.Equal("NXP", TIDSerializator.GetVendor(nxpTid));
            // serial header 111 for NXP, then the last 35 bits of the TID
            Assert.Equal("381234ABCD", TIDSerializator.GetSerialHEX(nxpTid));
            // The decimal serial is the same hex serial read as a 64-bit number.
            Assert.Equal(Convert.ToInt64("381234ABCD", 16).ToString(), TIDSerializator.GetSerialDec(nxpTid));
            Assert.Equal("Impinj", TIDSerializator.GetVendor("E2801100"));
            // A TID with an unrecognised prefix, one too short for the vendor and one too short
            // for the serial each throw a plain Exception.
            Assert.Throws<Exception>(() => TIDSerializator.GetVendor("E3806894"));
            Assert.Throws<Exception>(() => TIDSerializator.GetVendor("E2999"));
            Assert.Throws<Exception>(() => TIDSerializator.GetSerialHEX("E28068"));
            // an Impinj TID of an unknown Monza model
            Assert.Throws<Exception>(() => TIDSerializator.GetSerialHEX("E2801199200000001234ABCD"));
        }
    }
}
