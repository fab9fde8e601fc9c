/*
 * Holds the ECReports object supplied at construction and hands it back through the read-only
 * Reports property, alongside a private, initially empty list of TAGInfo entries.
 */
using System.Collections.Generic;

using MELMERO.ALE.AL;

namespace MELMERO.ALE
{
    public  class ECReportInfo
    {
        ECReports _Reports = null;

        List<TAGInfo> TagsInReport = new List<TAGInfo>();

        public ECReportInfo(ECReports Reports)
        {
            _Reports = Reports;
        }

        public void TagEvent(TAGInfo TagData)
        {
            
        }

        public ECReports Reports
        {
            get
            {
                return _Reports;
            }
        }
    }
}
