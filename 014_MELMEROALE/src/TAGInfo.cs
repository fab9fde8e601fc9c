/*
 * Represents one tag read as a list of TagData entries keyed by memory bank, with TAG, EPC,
 * RESERVED, TID and USER properties reading and writing those entries. The constructor from
 * RFIDMessageTagData picks each bank's hex data from the message, falling back to RfidTag for the
 * EPC, and both constructors fill the list through Initialize, which makes TAG and EPC stand in
 * for each other when one is blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MELMERO.ALE.AL;
using MELMERO.CommunicationClient.Interfaces;

namespace MELMERO.ALE
{
    #region TAG
     public class TAGInfo
    {
         /// <summary>
         /// Initialize and SetMemBankDta add a bank only when it is missing, so each bank has one
         /// entry unless entries are added to the list from outside.
         /// </summary>
         private List<TagData> _TagInfo = new List<TagData>();

         /// <summary>
         /// A null message returns before Initialize, leaving an empty bank list, a null READER and
         /// a default RegDate.
         /// </summary>
         public TAGInfo(RFIDMessageTagData tagInfo)
         {
             if (tagInfo == null) return;
             string reserved=null;
             string TID = null;
             string user = null;
             string EPC = tagInfo.RfidTag;
             if (tagInfo.MemBankInfo != null)
             {
                 #region set MEM BANK
                 try
                 {
                     // A missing EPC bank makes the lookup fail or yield no data; the blank check
                     // below then falls back to RfidTag.
                     EPC=tagInfo.MemBankInfo.Find(item => item.MemBank == MemBank.EPC).HEXData;
                 }
                 catch { }

                 EPC = (String.IsNullOrWhiteSpace(EPC)) ? tagInfo.RfidTag : EPC;

                 try
                 {
                     // The RESERVED value is taken from the KillPassword bank entry.
                     reserved=tagInfo.MemBankInfo.Find(item => item.MemBank == MemBank.KillPassword).HEXData;
                 }
                 catch { }
                 try
                 {
                     TID=tagInfo.MemBankInfo.Find(item => item.MemBank == MemBank.TID).HEXData;
                 }
                 catch { }

                 try
                 {
                     user=tagInfo.MemBankInfo.Find(item => item.MemBank == MemBank.User).HEXData;
                 }
                 catch { }
                 #endregion
             }

             Initialize(tagInfo.RfidTag,EPC,reserved,TID,user);

             READER = tagInfo.Reader;
         }

         /// <summary>
         /// TAG and EPC are always added and fall back to each other: TAG "" with EPC "3000AB"
         /// stores "3000AB" in both. The other banks are added only when non-blank.
         /// </summary>
         private void Initialize(string TAG, string EPC, string RESERVED = null, string TID = null, string USER = null)
         {
             #region _TagInfo initialization
             _TagInfo.Add(new TagData() { MemoryBank = TagMemoryBank.TAG, HEXData = (String.IsNullOrWhiteSpace(TAG)) ? EPC : TAG });
             _TagInfo.Add(new TagData() { MemoryBank = TagMemoryBank.EPC, HEXData = (String.IsNullOrWhiteSpace(EPC)) ? TAG : EPC });
             if(!String.IsNullOrWhiteSpace(RESERVED)) _TagInfo.Add(new TagData() { MemoryBank = TagMemoryBank.RESERVED, HEXData = RESERVED });
             if(!String.IsNullOrWhiteSpace(TID)) _TagInfo.Add(new TagData() { MemoryBank = TagMemoryBank.TID, HEXData = TID });
             if (!String.IsNullOrWhiteSpace(USER)) _TagInfo.Add(new TagData() { MemoryBank = TagMemoryBank.USER, HEXData = USER });
             #endregion

             // Stamped 30 seconds before the current time, so a new tag already compares as 30
             // seconds old.
             RegDate = DateTime.Now.AddSeconds(-30);
         }

        public TAGInfo(string TAG, string EPC, string RESERVED = null, string TID = null, string USER = null)
        {
            Initialize(TAG, EPC, RESERVED, TID, USER);
        }

        public string READER { get; set; }

        public DateTime RegDate { get; set; }

        public string PhysicalReader { get; set; }

        public string Antenna { get; set; }

        public TagSetType TagReportSet { get; set; }

        public List<TagData> TagInfo
        {
            get
            {
                return _TagInfo;
            }
        }

        /// <summary>
        /// Returns the first matching entry's data, or an empty string when the bank has no entry.
        /// </summary>
        private string GetMemBankDta(TagMemoryBank BankType)
        {
            TagData data = TagInfo.FirstOrDefault(item => item.MemoryBank == BankType);
            if (data == null) return String.Empty;
            return data.HEXData;
        }

        /// <summary>
        /// Updates the first matching entry or appends a new one; assigning null stores null, so
        /// the getter then returns null rather than an empty string.
        /// </summary>
        private void SetMemBankDta(TagMemoryBank BankType,string HEXData)
        {
            TagData data = TagInfo.FirstOrDefault(item => item.MemoryBank == BankType);
            if (data == null) _TagInfo.Add(new TagData() { MemoryBank = BankType, HEXData = HEXData });
            else data.HEXData=HEXData;
        }

        /// <summary>
        /// All five bank properties below route through the shared get and set helpers, so setting
        /// one that is absent adds its entry.
        /// </summary>
        public string TAG 
        {
            get
            {
                return GetMemBankDta(TagMemoryBank.TAG);
            }
            set
            {
                SetMemBankDta(TagMemoryBank.TAG,value);
            }
        }

        public string EPC
        {
            get
            {
                return GetMemBankDta(TagMemoryBank.EPC);
            }
            set
            {
                SetMemBankDta(TagMemoryBank.EPC,value);
            }
        }

        public string RESERVED
        {
            get
            {
                return GetMemBankDta(TagMemoryBank.RESERVED);
            }
            set
            {
                SetMemBankDta(TagMemoryBank.RESERVED,value);
            }
        }

        public string TID
        {
            get
            {
                return GetMemBankDta(TagMemoryBank.TID);
            }
            set
            {
                SetMemBankDta(TagMemoryBank.TID,value);
            }
        }

        public string USER
        {
            get
            {
                return GetMemBankDta(TagMemoryBank.USER);
            }
            set
            {
                SetMemBankDta(TagMemoryBank.USER,value);
            }
        }
    }
    #endregion
} 
