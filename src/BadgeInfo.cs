/*
 * Holds one attendee's badge data as two mutable strings, the printed name and the value the
 * barcode encodes; the constructor sets both through the properties.
 */
using System.Windows;


namespace SilverlightBarcodeAveryBadgesCS
{
    public class BadgeInfo
    {
        string _BadgeName;
        string _BadgeBarcode;

        public BadgeInfo(string name, string barcode)
        {
            BadgeName = name;
            BadgeBarcode = barcode;
        }

        public string BadgeName
        {
            get { return _BadgeName; }
            set { _BadgeName = value; }
        }

        public string BadgeBarcode
        {
            get { return _BadgeBarcode; }
            set { _BadgeBarcode = value; }
        }
    }
}
