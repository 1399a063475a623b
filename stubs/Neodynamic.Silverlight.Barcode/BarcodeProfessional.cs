// Working replacement for the commercial barcode control that Badge.xaml names, written from
// Badge's use of it: Code is encoded as Code 128 by ZXing.Net, and the stand-in's screen shows
// its bars, a mark for each dark module and a space for each light one.
using System.Linq;
using System.Windows;
using ZXing.OneD;

namespace Neodynamic.Silverlight
{
    public class BarcodeProfessional : FrameworkElement
    {
        string code;
        bool[] modules;

        public string Code
        {
            get { return code; }
            set
            {
                code = value;
                modules = string.IsNullOrEmpty(value) ? null : new Code128Writer().encode(value);
            }
        }

        protected override string ScreenText()
        {
            return modules == null ? null : new string(modules.Select(dark => dark ? '|' : ' ').ToArray());
        }
    }
}
