/*
 * Declares the string fields that a converted tag can expose, and the list of supported tag kinds.
 * UniTag implements the interface by looking up a property of the same name on its wrapped tag
 * object. It uses the enumeration to pick which tag class to build.
 */
namespace MELMERO.TagConverter
{
    /// <summary>
    /// Union of fields across all tag kinds. Each kind fills only some of them, and in UniTag the
    /// missing ones read as the tag's hex text.
    /// </summary>
    public interface AllFields // все поля во всех классах
    {
        string Hex
        {
            get;
        }

         string Filter
        {
            get;
        }

        string Partition
        {
            get;
        }

        string Comprefix
        {
            get;
        }
        string Itemref
        {
            get;
        }
        string SerialEPC
        {
            get;
        }
        string Serialref
        {
            get;
        }
        string Locref
        {
            get;
        }
        string Extension
        {
            get;
        }
        string AssetType
        {
            get;
        }
        string Manager
        {
            get;
        }
        string ObClass
        {
            get;
        }
        string IndAssetReference
        {
            get;
        }
        string Doctype
        {
            get;
        }
        string GovManId
        {
            get;
        }
        string CAGEDoDAAC
        {
            get;
        }
        string Partnum
        {
            get;
        }

        /// <summary>
        /// The members from here on are answered by UniTag through the same name lookup as the ones
        /// above.
        /// </summary>
        string GS1Key
        {
            get; 
        }
        string SerialGS1
        {
            get; 
        }
        string CompanyPrefixLengthInGS1
        {
            get; 
        }
        string ManagerGS1
        {
            get; 
        }
        string ObClassGS1
        {
            get; 
        }
        string FilterGS1
        {
            get; 
        }
        string GovManIdGS1
        {
            get; 
        }
        string CAGEDoDAACGS1
        {
            get; 
        }
        string PartnumGS1
        {
            get;
        }
    }
    /// <summary>
    /// In UniTag, each kind except RAW maps to exactly one two-character hex header in SetHEX and
    /// one URI scheme key in SetUniversalString.
    /// </summary>
    public enum TAG_TYPE
    {
        SGTIN96,
        SGTIN198,
        SSCC96,
        SGLN96,
        SGLN195,
        GRAI96,
        GRAI170,
        GIAI96,
        GIAI202,
        GSRN96,
        GDTI96,
        GDTI113,
        GID96,
        DoD96,
        ADIVAR,
        /// <summary>
        /// Catch-all for text that is neither a recognised hex header nor a tag URI. SetUrnEPCTag
        /// rejects it, so it arises only from the string path.
        /// </summary>
        RAW
    }
}
