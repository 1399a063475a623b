/*
 * Loads attendee records from an XML file, splits them into numbered pages of
 * AveryBadges5395.BADGES_PER_SHEET badges and shows one page at a time at an adjustable zoom. The
 * page combo box holds the page numbers 1 to n as ints, and viewing, navigation and single-page
 * printing read the current page from its selection. The badges list stays null until the
 * asynchronous load succeeds.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Printing;

namespace SilverlightBarcodeAveryBadgesCS
{
    public partial class MainPage : UserControl
    {              
        /// <summary>
        /// Reused for every page shown on screen; GenerateBadges clears its old badges, so it is
        /// added to backgroundCanvas only once.
        /// </summary>
        AveryBadges5395 averyBadgesPage = new AveryBadges5395();
        /// <summary>
        /// Print state shared by the print buttons and pd_PrintPage: printAll picks the mode, and
        /// currentPrintPageIndex is the 1-based next page, advanced once per PrintPage call.
        /// </summary>
        bool printAll = false;
        int currentPrintPageIndex = 1;

        PrintDocument pd;
        List<BadgeInfo> badges;

        public MainPage()
        {
            InitializeComponent();
            
            pd = new PrintDocument();
            pd.PrintPage += new EventHandler<PrintPageEventArgs>(pd_PrintPage);

            
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            LoadBadges();           
        }


        void LoadBadges()
        {
            WebClient wc = new WebClient();
            wc.OpenReadCompleted += new OpenReadCompletedEventHandler(wc_OpenReadCompleted);
            wc.OpenReadAsync(new Uri("data/attendees.xml", UriKind.Relative));
        }

        void wc_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            // A failed download leaves badges null and the page list empty.
            if (e.Error != null)
                return; 

            using (Stream result = e.Result)
            {

                //read the xml file
                XElement el = XElement.Load(result);

                //read all badges
                badges = el.Elements().Select(b => GetBadgeInfo(b)).ToList();


                //calculate how many Badge pages we need to print
                int pagesCount = badges.Count / AveryBadges5395.BADGES_PER_SHEET;
                // Rounds the page count up: 17 badges give 17 / 8 = 2 full sheets plus a remainder
                // of 1, so 3 pages.
                if ((badges.Count % AveryBadges5395.BADGES_PER_SHEET) != 0)
                    pagesCount++;

                // With zero badges no page numbers are added and nothing is selected, which
                // SetPage relies on.
                if (pagesCount > 0)
                {
                    //add pages to the pagination
                    for (int i = 0; i < pagesCount; i++)
                        cboPages.Items.Add(i + 1);

                    //set the first page selected
                    cboPages.SelectedIndex = 0;
                }

                
            }
        }

        /// <summary>
        /// Each element must carry Name and ID attributes; ID becomes the barcode value.
        /// </summary>
        BadgeInfo GetBadgeInfo(XElement el)
        {
            return new BadgeInfo(el.Attribute("Name").Value, el.Attribute("ID").Value);            
        }               
        
        void ApplyZoom()
        {
            if (sldZoom != null)
            {
                double zoom = sldZoom.Value;
                double scale = zoom / 100.0;

                // A RenderTransform does not change layout size, so the background canvas is sized
                // to the scaled sheet: at 50 % the 816 × 1056 sheet needs a 408 × 528 canvas.
                backgroundCanvas.Width = averyBadgesPage.Width * scale;
                backgroundCanvas.Height = averyBadgesPage.Height * scale;

                ScaleTransform st = new ScaleTransform();
                st.ScaleX = scale;
                st.ScaleY = scale;
                averyBadgesPage.RenderTransform = st;


                txtZoom.Text = "Zoom: " + ((int)zoom).ToString() + "%";
            }
        }

        private void sldZoom_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ApplyZoom();
        }

        private void btnZoom_Click(object sender, RoutedEventArgs e)
        {
            sldZoom.Value = 100.0;
            ApplyZoom();
        }

        private void cboPages_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadSelectedPageOfBadges();
        }


        private void LoadSelectedPageOfBadges()
        {
            // Items are boxed ints, so the cast yields the 1-based page number; a selected item is
            // required.
            int pageIndex = (int)cboPages.SelectedItem;

            //get the badges
            List<BadgeInfo> pageBadges = GetBadgesPage(pageIndex);

            //generate badges for viewing
            averyBadgesPage.GenerateBadges(pageBadges, false);


            //add page container to the backgroundCanvas, if not yet
            if (backgroundCanvas.Children.Count == 0)
                backgroundCanvas.Children.Add(averyBadgesPage);

            //apply current zoom
            ApplyZoom();
        }

        List<BadgeInfo> GetBadgesPage(int pageIndex)
        {
            List<BadgeInfo> pageBadges = new List<BadgeInfo>();

            //badges of current page
            int i;
            // Page p covers indices 8 × (p − 1) to 8 × p − 1; page 3 covers 16 to 23.
            for (i = AveryBadges5395.BADGES_PER_SHEET * (pageIndex - 1); i < ((AveryBadges5395.BADGES_PER_SHEET * (pageIndex - 1)) + AveryBadges5395.BADGES_PER_SHEET); i++)
            {
                // Trims the last, partial page: with 17 badges page 3 holds only index 16.
                if (i < badges.Count)
                    pageBadges.Add(badges[i]);
            }

            return pageBadges;
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            SetPage(-1);
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            SetPage(1);
        }

        void SetPage(int step)
        {
            // With no pages loaded nothing is selected, so the buttons stay put.
            if (cboPages.SelectedItem == null)
                return;

            int pageIndex = (int)cboPages.SelectedItem;

            // Items run 1 to n, so the item count is the last page number; a step past either end
            // does nothing.
            if (step == -1 && pageIndex > 1)
                cboPages.SelectedItem = pageIndex - 1;
            else if (step == 1 && pageIndex != cboPages.Items.Count)
                cboPages.SelectedItem = pageIndex + 1;
        }
        

        /// <summary>
        /// Called once per printed page; each call builds a fresh sheet with print sizing and hands
        /// it over as PageVisual.
        /// </summary>
        void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            AveryBadges5395 pageToPrint = new AveryBadges5395();


            //print all pages
            if (printAll)
            {
                int count = cboPages.Items.Count;
                // The break makes the body run at most once per call, printing page
                // currentPrintPageIndex.
                while (currentPrintPageIndex <= count)
                {
                    //generate badges for printing
                    pageToPrint.GenerateBadges(GetBadgesPage(currentPrintPageIndex), true);


                    // Requesting more pages makes this handler run again; with 3 pages the calls
                    // print pages 1, 2 and 3, and the third leaves HasMorePages unset so the job
                    // ends.
                    if (currentPrintPageIndex < count)
                        e.HasMorePages = true;

                    currentPrintPageIndex++;
                  break;
                }
            }
            else if (cboPages.SelectedItem != null)
            {
                //print only current page
                //generate badges for printing
                pageToPrint.GenerateBadges(GetBadgesPage((int)cboPages.SelectedItem), true);
            }
            
            
            // Set even when no badges were generated, such as when no pages are loaded.
            e.PageVisual = pageToPrint;
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            printAll = false;
            pd.Print("BarcodeBadges");
        }

        private void btnPrintAll_Click(object sender, RoutedEventArgs e)
        {
            printAll = true;            
            // Restarting at 1 lets each print-all run begin from the first page.
            currentPrintPageIndex = 1;
            pd.Print("BarcodeBadges");
        }
    }
}
