/*
 * Builds a per-party table of performance and mechanical shares for a single work, and hides the
 * table otherwise. Init scans the filter rows for exactly one "WorkTitle" filter and takes its
 * value as the work identifier. It then asks the Controller singleton for that work's
 * transactions. Each interested party in every distribution status is merged into one row keyed by
 * party number and role, with the share text placed in the column its right type selects.
 * Conflicting shares for the same row and column are logged as warnings, and the last value seen
 * wins.
 */
namespace CrdParserPlugin.Views.Amounts
{
    using CrdParser.Model.Hierarchy;
    using DevFsFunctions.Logging;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für SharesDisplay.xaml
    /// </summary>
    public partial class SharesDisplay : UserControl
    {
        public SharesDisplay()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Each call builds a new list from scratch, so rows from an earlier call never carry over
        /// into this one.
        /// </summary>
        public void Init(IEnumerable<FilterDisplayItem> filterDisplayItems)
        {
            int workTitleFilterCount = 0;
            string societyWorkIdentifier = string.Empty;
            foreach (FilterDisplayItem filterDisplayItem in filterDisplayItems)
                if (filterDisplayItem.TextBlock_FilterAttribute.Text.Equals("WorkTitle"))
                {
                    ++workTitleFilterCount;
                    // When several rows match, this keeps the last one's value, but the count
                    // check below then discards it anyway.
                    societyWorkIdentifier = filterDisplayItem.TextBlock_FilterFilterValue.Text;
                }

            // Zero, two or more WorkTitle filters collapse the list and return early, leaving the
            // previous ItemsSource in place.
            if (workTitleFilterCount != 1)
            {
                ListView_Shares.Visibility = Visibility.Collapsed;
                return;
            }
            else
                ListView_Shares.Visibility = Visibility.Visible;

            List<ShareItem> listShareItem = new List<ShareItem>();
            foreach (KeyValuePair<Transaction_MWN, Transaction_SDN> workTransaction in Controller.Instance.GetWorkTransactions(societyWorkIdentifier))
            {
                foreach (MusicalWorkDistributionStatus distributionStatus in workTransaction.Key.MusicalWorkDistributionStati)
                {
                    foreach (MusicalWorkInterestedParty mip in distributionStatus.MusicalWorkInterestedParties)
                    {
                        string ipRole = mip.MIP_MusicalWorkInterestedParty.IPRole;
                        string ipNumber = mip.MIP_MusicalWorkInterestedParty.InterestedPartyNumber;
                        string typeOfRight = Controller.Instance.TypeOfRight(distributionStatus.MusicalWorkDistributionStatusRights, workTransaction.Value);
                        // The name lookup may yield null; the row then has no name but is still
                        // matched by number and role.
                        string ipName = Controller.Instance.GetIPIfromId(ipNumber)?.FullName;


                        ShareItem actualShareItem = null;
                        // A linear search over the rows built so far; together with the add below
                        // it keeps at most one row per number and role pair.
                        foreach (ShareItem shareItem in listShareItem)
                            if (shareItem.IpNumber.Equals(ipNumber) && shareItem.Role.Equals(ipRole))
                                actualShareItem = shareItem;

                        if (actualShareItem == null)
                        {
                            actualShareItem = new ShareItem();
                            actualShareItem.IpNumber = ipNumber;
                            actualShareItem.IpName = ipName;
                            actualShareItem.Role = ipRole;
                            listShareItem.Add(actualShareItem);
                        }

                        String share = Controller.Instance.Percentage(mip.MIP_MusicalWorkInterestedParty.ShareNumerator, mip.MIP_MusicalWorkInterestedParty.ShareDenominator, mip.MIP_MusicalWorkInterestedParty.SharePercentage);
                        // A null right type is treated as neither PER nor MEC, so it falls through
                        // to the final branch and is only logged.
                        if (typeOfRight?.Equals("PER") ?? false)
                        {
                            // Example: a party seen first with share text A and then with B for
                            // PER logs a warning, and the row keeps B.
                            if (!String.IsNullOrEmpty(actualShareItem.Performance) && !actualShareItem.Performance.Equals(share))
                                Controller.Instance.Log.Add("ShareDisplay.Init: Performance share for work [" + workTransaction.Key.MWN_MusicalWorkNotification.OriginalWorkTitle + "] of ip [" + ipName + "/" + ipRole + "] has two different values: [" + actualShareItem.Performance + "] and [" + share + "].", EnumLogLevel.Warning, LogMsgType.DataError);
                            actualShareItem.Performance = share;
                        }
                        else if (typeOfRight?.Equals("MEC") ?? false)
                        {
                            if (!String.IsNullOrEmpty(actualShareItem.Mechanicals) && !actualShareItem.Mechanicals.Equals(share))
                                Controller.Instance.Log.Add("ShareDisplay.Init: Mechanicals share for work [" + workTransaction.Key.MWN_MusicalWorkNotification.OriginalWorkTitle + "] of ip [" + ipName + "/" + ipRole + "] has two different values: [" + actualShareItem.Mechanicals + "] and [" + share + "].", EnumLogLevel.Warning, LogMsgType.DataError);
                            actualShareItem.Mechanicals = share;
                        }
                        else
                            Controller.Instance.Log.Add("ShareDisplay.Init: TypeOfRight [" + typeOfRight, EnumLogLevel.Warning, LogMsgType.DataError);
                    }
                }
            }
            // Rows appear in the order each party and role pair was first met.
            ListView_Shares.ItemsSource = listShareItem;
        }

        /// <summary>
        /// Row model handed to the ListView; Performance or Mechanicals stays null when no matching
        /// right was seen for that party.
        /// </summary>
        private class ShareItem
        {
            public String Role { get; set; }
            public String IpNumber { get; set; }
            public String IpName { get; set; }
            public String Performance { get; set; }
            public String Mechanicals { get; set; }
        }
    }
}
