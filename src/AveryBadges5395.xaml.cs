using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SilverlightBarcodeAveryBadgesCS
{
    public partial class AveryBadges5395 : UserControl
    {

        #region "Constants"
        //the 'Avery Printable Name Badges - Template 5395' is of size 8.5 in X 11 in
        //we use device-independent pixels (1 in = 96 px)
        private const double PAPER_SIZE_WIDTH = 816;  //    (8.5 * 96)
        private const double PAPER_SIZE_HEIGHT = 1056; // (11 * 96)

        private const double BADGE_WIDTH = 324;   //(3.375 * 96)
        private const double BADGE_HEIGHT = 222;     //(2.3125 * 96)

        /// <summary>
        /// 8.5 in minus two 3.375 in badges and one 0.375 in gap leaves 1.375 in, about 0.69 in per
        /// side.
        /// </summary>
        private const double SIDE_MARGIN = 66.048;    //( (8.5 in - (3.375 in X 2 badges) - .375 in (gap)) / 2 )
        /// <summary>
        /// Four badge rows plus three 0.1875 in gaps are 9.8125 in, leaving about 0.59 in top and
        /// bottom.
        /// </summary>
        private const double TOP_MARGIN = 57.024;      //( (11 in - (2.3125 in X 4 badges) - .1875 in (gaps))/2 )
        private const double BOTTOM_MARGIN = 57.024;

        private const double HORIZONTAL_GAP = 36;    //.375 in according to Avery Template 5395
        private const double VERTICAL_GAP = 18;    //.1875 in according to Avery Template 5395

        public const int BADGES_PER_SHEET = 8;
        #endregion


        public AveryBadges5395()
        {
            InitializeComponent();
        }

        public void GenerateBadges(List<BadgeInfo> badges, bool prepareForPrinting)
        {

            //clear previous badges
            LayoutRoot.Children.Clear();



            //set the size of the container as a Badges sheet 
            this.Width = PAPER_SIZE_WIDTH;
            // For printing the sheet is shrunk by one margin, presumably so it fits the printable
            // area while badge positions stay unchanged.
            if (prepareForPrinting)
                this.Width -= SIDE_MARGIN;

            this.Height = PAPER_SIZE_HEIGHT;
            if (prepareForPrinting)
                this.Height -= TOP_MARGIN;


            // Badges fill the sheet two per row, left column first, top to bottom.
            double leftPos = SIDE_MARGIN;
            double topPos = TOP_MARGIN;


            //generate badges
            int limit = badges.Count > BADGES_PER_SHEET ? BADGES_PER_SHEET : badges.Count;
            Badge curBadge;
            for (int i = 0; i < limit; i++)
            {
                curBadge = new Badge(badges[i].BadgeName, badges[i].BadgeBarcode);

                curBadge.SetValue(Canvas.LeftProperty, leftPos);
                curBadge.SetValue(Canvas.TopProperty, topPos);
                LayoutRoot.Children.Add(curBadge);


                // After every second badge, move down one row (222 + 18 = 240 px) and return to
                // the left column; otherwise move right by 324 + 36 = 360 px.
                if ((i + 1) % 2 == 0)
                {
                    leftPos = SIDE_MARGIN;
                    topPos += BADGE_HEIGHT + VERTICAL_GAP;
                }
                else
                    leftPos += BADGE_WIDTH + HORIZONTAL_GAP;
            }
        }


    }
}
