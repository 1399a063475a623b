/*
 * Shows one badge; the two-argument constructor puts the name into the name text and the value
 * into the barcode control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace SilverlightBarcodeAveryBadgesCS
{
    public partial class Badge : UserControl
    {
        public Badge(string name, string barcodeValue)
        {
            InitializeComponent();

            txtName.Text = name;
            bcBarcode.Code = barcodeValue;
        }


        public Badge()
        {
            InitializeComponent();
        }
    }
}
