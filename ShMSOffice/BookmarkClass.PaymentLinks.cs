/*
 * Fills payment placeholders in the active Word document with hyperlinks, and supplies small
 * helpers used when building statements and documents. addHyperlinks searches the document from
 * its start for each placeholder word in a fixed order. It either turns the first match into a
 * hyperlink that carries an amount, or, when that amount is zero or less, deletes every
 * occurrence. Link URLs are built from cached venue data, the mActiveVenue fields and reference
 * strings from getReference and getNorrotoReferenceNumber, which both stamp the current time. The
 * other methods answer show-or-hide questions from venue flags or statement type, format amounts,
 * and read purchase order lines and conference setup types from the database.
 */
using Microsoft.Office.Interop.Word;
using SdlBase;
using SdlBase.LordaliaWCF.Enums;
using SdlBase.LordaliaWCF.Structs;
using System;
using System.Collections.Generic;
using System.Data;

namespace ShMSOffice
{
    /// <summary>
    /// Summary description for BookmarkClass.
    /// </summary>
    public partial class BookmarkClass
    {

        #region Large Methods

        /// <summary>
        /// Works on pWordApp.ActiveDocument, so the target document must already be open and
        /// active. pSelectedBalance is the amount for the "BPayPayment", "PaySelected",
        /// "PayCompany" and "PayGuest" placeholders; the other placeholders take their amounts from
        /// pRes. pIsCompany and pCheckAccounts decide which of the company and guest placeholder
        /// groups are processed. pAccID and pCntID go only into the first URL.
        /// </summary>
        private void addHyperlinks(Application pWordApp, SdlBase.LordaliaWCF.SdhReservation pRes, decimal pSelectedBalance, bool pIsCompany, bool pCheckAccounts, int pAccID, int pCntID)
        {
            // Word's interop Find and Range calls take every argument by ref as object, so each
            // value is held in an object local that can be passed by reference.
            object objDeleteText = string.Empty;
            object objReplaceWith = string.Empty;
            object objWrap = WdFindWrap.wdFindAsk;
            object objFalse = false;
            object objTrue = true;
            object objReplaceAll = WdReplace.wdReplaceAll;
            // Type.Missing tells Word to use its own current setting for an argument. The plain
            // searches below therefore pass only the text to find.
            object objMissing = System.Type.Missing;
            object objFindText;
            // Both ends of each search range are this zero, which gives an empty range at the very
            // start of the document. Searching from it looks forward through the whole document,
            // and a successful Execute moves the range onto the matched text.
            object objRangeStart = 0;

            #region Bpay External / My Payments

            // With no reservation nothing is done, and every placeholder stays in the document as
            // plain text.
            if (pRes != null)
            {
                // Hyperlinks.Add turns the given anchor range into a link that shows
                // TextToDisplay. It is used below for every placeholder that keeps a link.
                var hyp = pWordApp.ActiveDocument.Hyperlinks;
                var rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);

                // Default address for the "BPayDeposit" and "BPayPayment" links. Only the two
                // checks below on the cached CRS address replace it.
                var lUrl = "https://services.example/BPay/BPayLink.aspx/";

                // The test is a case-insensitive substring match, and the "crsdebug" and "crsdev"
                // cases pick the same alternate address.
                if (SdlCache.ActiveVenueCRSAddress.ToLower().Contains("crsdebug"))
                {
                    lUrl = "https://internal.example/BPayDebug/BPayLink.aspx/";
                }
                else if (SdlCache.ActiveVenueCRSAddress.ToLower().Contains("crsdev"))
                {
                    lUrl = "https://internal.example/BPayDebug/BPayLink.aspx/";
                }

                // cntid is sent only when there is no account. For example, pAccID 7 and pCntID 3
                // give "&accid=7&cntid=-1", while pAccID 0 and pCntID 3 give "&accid=0&cntid=3".
                lUrl = lUrl + "?desc=" + getReference("Payment", pRes.ReservationID) + "&reference=" + getNorrotoReferenceNumber(pRes.ReservationID, pAccID, pCntID) + "&resid=" + pRes.ReservationID + "&accid=" + pAccID + "&cntid=" + ((pAccID > 0) ? -1 : pCntID);

                // The "&total=" parameter is left off here and added for each link, because the
                // deposit and payment links use different amounts.
                lUrl = lUrl + "&download=false&venueid=" + SdlCache.ActiveVenueID;

                // Only spaces are escaped. The reference from getReference contains spaces, so
                // "Payment - Folio 120" becomes "Payment%20-%20Folio%20120".
                lUrl = lUrl.Replace(" ", "%20");

                // Each search starts from a new empty range at the document start, because the
                // previous Execute left rangex sitting on whatever it last found.
                rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);

                objFindText = "BPayDeposit";
                // Execute returns false when the placeholder is absent, and then this placeholder
                // is skipped.
                if (rangex.Find.Execute(ref objFindText, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing))
                {
                    // Selecting the match moves Word's Selection onto the placeholder, so the
                    // InsertAfter call in this branch acts next to that spot.
                    rangex.Select();
                    // Only the first match becomes a link, but a deletion removes every copy of
                    // the placeholder.
                    if (pRes.DepositAmount <= 0)
                    {
                        objDeleteText = "BPayDeposit";
                        // The arguments follow Word's Find.Execute order: find text, match case,
                        // match whole word and so on, then replace-with, then replace. An empty
                        // replace-with plus a Replace of wdReplaceAll deletes the placeholder
                        // instead of linking it, so nothing appears when no deposit is owed.
                        rangex.Find.Execute(ref objDeleteText, ref objFalse, ref objTrue, ref objFalse, ref objFalse, ref objFalse, ref objTrue, ref objWrap, ref objFalse, ref objReplaceWith, ref objReplaceAll, ref objFalse, ref objFalse, ref objFalse, ref objFalse);
                    }
                    else
                    {
                        // Amounts are written with two decimals, for example a DepositAmount of
                        // 250 becomes "&total=250.00".
                        object urlbpayDeposit = lUrl + "&total=" + pRes.DepositAmount.ToString("0.00");
                        object TextToDisplay = "Click Here";
                        object oMissing = System.Reflection.Missing.Value;
                        // The found range is the anchor, so the placeholder text is replaced by a
                        // link that reads "Click Here".
                        hyp.Add(rangex, ref urlbpayDeposit, ref oMissing, ref oMissing, ref TextToDisplay, ref oMissing);
                        // Adds a line break at the current selection, so each inserted link ends
                        // its own line.
                        pWordApp.ActiveWindow.Selection.InsertAfter("\n");
                    }
                }


                // "BPayPayment" is never deleted. When pSelectedBalance is zero or negative, the
                // link is still added with "&total=0".
                rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);

                objFindText = "BPayPayment";

                if (rangex.Find.Execute(ref objFindText, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing))
                {
                    rangex.Select();
                    // The amount is clamped. A balance of -12.50 sends "0", and 99.9 sends
                    // "99.90".
                    object urlbpayBalance = lUrl + "&total=" + (pSelectedBalance <= 0 ? "0" : pSelectedBalance.ToString("0.00"));
                    object TextToDisplay = "Click Here";
                    object oMissing = System.Reflection.Missing.Value;
                    hyp.Add(rangex, ref urlbpayBalance, ref oMissing, ref oMissing, ref TextToDisplay, ref oMissing);
                    pWordApp.ActiveWindow.Selection.InsertAfter("\n");
                }

                #endregion

                #region Lordalia External / My Payments

                // "BPayDeposit" is handled before this search. "PayDeposit" is part of that word,
                // and these plain searches set no whole-word option.
                rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);

                objFindText = "PayDeposit";
                if (rangex.Find.Execute(ref objFindText, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing))
                {
                    rangex.Select();
                    // The deposit link is dropped when DepositAmount is zero or negative, as it is
                    // for the "BPayDeposit" placeholder.
                    if (pRes.DepositAmount <= 0)
                    {
                        objDeleteText = "PayDeposit";
                        rangex.Find.Execute(ref objDeleteText, ref objFalse, ref objTrue, ref objFalse, ref objFalse, ref objFalse, ref objTrue, ref objWrap, ref objFalse, ref objReplaceWith, ref objReplaceAll, ref objFalse, ref objFalse, ref objFalse, ref objFalse);
                    }
                    else
                    {
                        // lUrl is overwritten here, so the BPay URL built above is not used for
                        // the portal links. When the venue has no manager email, a fixed portal
                        // address is used instead.
                        lUrl = "https://portal.example/clientportal/paylink.aspx?pVenueID=" + SdlCache.ActiveVenueID + "&pEmail=" + (string.IsNullOrEmpty(mActiveVenue.EmailManager) ? "info@portal.example" : mActiveVenue.EmailManager) + "&pReference=" + getReference("Deposit", pRes.ReservationID) + "&pAmount=" + pRes.DepositAmount.ToString("0.00") + "&pAlign=left";
                        lUrl = lUrl.Replace(" ", "%20");

                        object urlLordaliaDeposit = lUrl;
                        object TextToDisplay = "Pay Deposit";
                        object oMissing = System.Reflection.Missing.Value;
                        hyp.Add(rangex, ref urlLordaliaDeposit, ref oMissing, ref oMissing, ref TextToDisplay, ref oMissing);
                        pWordApp.ActiveWindow.Selection.InsertAfter("\n");
                    }
                }

                rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);

                objFindText = "PaySelected";

                if (rangex.Find.Execute(ref objFindText, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing))
                {
                    rangex.Select();
                    // The test is on pSelectedBalance, so a balance of 0 or less removes every
                    // "PaySelected" instead of linking one.
                    if (pSelectedBalance <= 0)
                    {
                        objDeleteText = "PaySelected";
                        rangex.Find.Execute(ref objDeleteText, ref objFalse, ref objTrue, ref objFalse, ref objFalse, ref objFalse, ref objTrue, ref objWrap, ref objFalse, ref objReplaceWith, ref objReplaceAll, ref objFalse, ref objFalse, ref objFalse, ref objFalse);
                    }
                    else
                    {
                        lUrl = "https://portal.example/clientportal/paylink.aspx?pVenueID=" + SdlCache.ActiveVenueID + "&pEmail=" + (string.IsNullOrEmpty(mActiveVenue.EmailManager) ? "info@portal.example" : mActiveVenue.EmailManager) + "&pReference=" + getReference("Payment", pRes.ReservationID) + "&pAmount=" + pSelectedBalance.ToString("0.00") + "&pAlign=left";
                        lUrl = lUrl.Replace(" ", "%20");

                        object urlSelectedLordaliaPayment = lUrl;
                        object TextToDisplay = "Make Payment";
                        object oMissing = System.Reflection.Missing.Value;
                        hyp.Add(rangex, ref urlSelectedLordaliaPayment, ref oMissing, ref oMissing, ref TextToDisplay, ref oMissing);
                        pWordApp.ActiveWindow.Selection.InsertAfter("\n");
                    }
                }

                rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);

                objFindText = "PayReservationBalance";
                if (rangex.Find.Execute(ref objFindText, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing))
                {
                    rangex.Select();
                    // The amount is the company and guest balances added together. For example,
                    // 300 and -300 sum to 0, and the placeholder is deleted even though each
                    // balance is non-zero.
                    if (pRes.BalanceCompany + pRes.BalanceGuest <= 0)
                    {
                        objDeleteText = "PayReservationBalance";
                        rangex.Find.Execute(ref objDeleteText, ref objFalse, ref objTrue, ref objFalse, ref objFalse, ref objFalse, ref objTrue, ref objWrap, ref objFalse, ref objReplaceWith, ref objReplaceAll, ref objFalse, ref objFalse, ref objFalse, ref objFalse);
                    }
                    else
                    {
                        lUrl = "https://portal.example/clientportal/paylink.aspx?pVenueID=" + SdlCache.ActiveVenueID + "&pEmail=" + (string.IsNullOrEmpty(mActiveVenue.EmailManager) ? "info@portal.example" : mActiveVenue.EmailManager) + "&pReference=" + getReference("Payment", pRes.ReservationID) + "&pAmount=" + (pRes.BalanceCompany + pRes.BalanceGuest).ToString("0.00") + "&pAlign=left";
                        lUrl = lUrl.Replace(" ", "%20");

                        object urlLordaliaBalance = lUrl;
                        object TextToDisplay = "Make Payment";
                        object oMissing = System.Reflection.Missing.Value;
                        hyp.Add(rangex, ref urlLordaliaBalance, ref oMissing, ref oMissing, ref TextToDisplay, ref oMissing);
                        pWordApp.ActiveWindow.Selection.InsertAfter("\n");
                    }
                }

                // With pCheckAccounts false, both this company block and the guest block below
                // run. With it true, only the block that matches pIsCompany runs, and that block
                // first deletes the other side's placeholders.
                if (pIsCompany || !pCheckAccounts)
                {
                    // When accounts are checked for a company, the guest placeholders are removed
                    // outright, whatever the guest balance, so they never show as plain text.
                    if (pCheckAccounts)
                    {
                        // The deletion starts from a fresh range at the top of the document, not
                        // the range the last search left behind. Its whole-word setting keeps
                        // "PayGuest" from removing part of "PayGuestBalance".
                        rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);
                        objDeleteText = "PayGuestBalance";
                        rangex.Find.Execute(ref objDeleteText, ref objFalse, ref objTrue, ref objFalse, ref objFalse, ref objFalse, ref objTrue, ref objWrap, ref objFalse, ref objReplaceWith, ref objReplaceAll, ref objFalse, ref objFalse, ref objFalse, ref objFalse);

                        rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);
                        objDeleteText = "PayGuest";
                        rangex.Find.Execute(ref objDeleteText, ref objFalse, ref objTrue, ref objFalse, ref objFalse, ref objFalse, ref objTrue, ref objWrap, ref objFalse, ref objReplaceWith, ref objReplaceAll, ref objFalse, ref objFalse, ref objFalse, ref objFalse);
                    }

                    // "PayCompanyBalance" is handled before "PayCompany" because the shorter word
                    // is part of the longer one and this search sets no whole-word option.
                    rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);

                    objFindText = "PayCompanyBalance";

                    if (rangex.Find.Execute(ref objFindText, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing))
                    {
                        rangex.Select();
                        // Uses the reservation's own company balance, not pSelectedBalance.
                        if (pRes.BalanceCompany <= 0)
                        {
                            objDeleteText = "PayCompanyBalance";
                            rangex.Find.Execute(ref objDeleteText, ref objFalse, ref objTrue, ref objFalse, ref objFalse, ref objFalse, ref objTrue, ref objWrap, ref objFalse, ref objReplaceWith, ref objReplaceAll, ref objFalse, ref objFalse, ref objFalse, ref objFalse);
                        }
                        else
                        {
                            lUrl = "https://portal.example/clientportal/paylink.aspx?pVenueID=" + SdlCache.ActiveVenueID + "&pEmail=" + (string.IsNullOrEmpty(mActiveVenue.EmailManager) ? "info@portal.example" : mActiveVenue.EmailManager) + "&pReference=" + getReference("Payment", pRes.ReservationID) + "&pAmount=" + pRes.BalanceCompany.ToString("0.00") + "&pAlign=left";
                            lUrl = lUrl.Replace(" ", "%20");

                            object urlLordaliaCompanyBalance = lUrl;
                            object TextToDisplay = "Make Payment";
                            object oMissing = System.Reflection.Missing.Value;
                            hyp.Add(rangex, ref urlLordaliaCompanyBalance, ref oMissing, ref oMissing, ref TextToDisplay, ref oMissing);
                            pWordApp.ActiveWindow.Selection.InsertAfter("\n");
                        }
                    }

                    rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);

                    objFindText = "PayCompany";
                    if (rangex.Find.Execute(ref objFindText, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing))
                    {
                        rangex.Select();
                        // "PayCompany" is gated and priced by pSelectedBalance, not by the company
                        // balance.
                        if (pSelectedBalance <= 0)
                        {
                            objDeleteText = "PayCompany";
                            rangex.Find.Execute(ref objDeleteText, ref objFalse, ref objTrue, ref objFalse, ref objFalse, ref objFalse, ref objTrue, ref objWrap, ref objFalse, ref objReplaceWith, ref objReplaceAll, ref objFalse, ref objFalse, ref objFalse, ref objFalse);
                        }
                        else
                        {
                            lUrl = "https://portal.example/clientportal/paylink.aspx?pVenueID=" + SdlCache.ActiveVenueID + "&pEmail=" + (string.IsNullOrEmpty(mActiveVenue.EmailManager) ? "info@portal.example" : mActiveVenue.EmailManager) + "&pReference=" + getReference("Payment", pRes.ReservationID) + "&pAmount=" + pSelectedBalance.ToString("0.00") + "&pAlign=left";

                            lUrl = lUrl.Replace(" ", "%20");

                            object urlLordaliaCompany = lUrl;
                            object TextToDisplay = "Make Payment";
                            object oMissing = System.Reflection.Missing.Value;
                            hyp.Add(rangex, ref urlLordaliaCompany, ref oMissing, ref oMissing, ref TextToDisplay, ref oMissing);
                            pWordApp.ActiveWindow.Selection.InsertAfter("\n");
                        }
                    }
                }

                // This block mirrors the company block for the guest side. It runs when the caller
                // is not a company or when accounts are not checked.
                if (!pIsCompany || !pCheckAccounts)
                {
                    // Company placeholders are removed first, longer word before shorter, so only
                    // guest links remain for a non-company caller.
                    if (pCheckAccounts)
                    {
                        rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);
                        objDeleteText = "PayCompanyBalance";
                        rangex.Find.Execute(ref objDeleteText, ref objFalse, ref objTrue, ref objFalse, ref objFalse, ref objFalse, ref objTrue, ref objWrap, ref objFalse, ref objReplaceWith, ref objReplaceAll, ref objFalse, ref objFalse, ref objFalse, ref objFalse);

                        rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);
                        objDeleteText = "PayCompany";
                        rangex.Find.Execute(ref objDeleteText, ref objFalse, ref objTrue, ref objFalse, ref objFalse, ref objFalse, ref objTrue, ref objWrap, ref objFalse, ref objReplaceWith, ref objReplaceAll, ref objFalse, ref objFalse, ref objFalse, ref objFalse);
                    }
                    rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);

                    objFindText = "PayGuestBalance";

                    if (rangex.Find.Execute(ref objFindText, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing))
                    {
                        rangex.Select();
                        // Uses the reservation's guest balance. A balance of 0 or less deletes all
                        // "PayGuestBalance" placeholders.
                        if (pRes.BalanceGuest <= 0)
                        {
                            objDeleteText = "PayGuestBalance";
                            rangex.Find.Execute(ref objDeleteText, ref objFalse, ref objTrue, ref objFalse, ref objFalse, ref objFalse, ref objTrue, ref objWrap, ref objFalse, ref objReplaceWith, ref objReplaceAll, ref objFalse, ref objFalse, ref objFalse, ref objFalse);
                        }
                        else
                        {
                            lUrl = "https://portal.example/clientportal/paylink.aspx?pVenueID=" + SdlCache.ActiveVenueID + "&pEmail=" + (string.IsNullOrEmpty(mActiveVenue.EmailManager) ? "info@portal.example" : mActiveVenue.EmailManager) + "&pReference=" + getReference("Payment", pRes.ReservationID) + "&pAmount=" + pRes.BalanceGuest.ToString("0.00") + "&pAlign=left";

                            lUrl = lUrl.Replace(" ", "%20");

                            object urlLordaliaGuestBalance = lUrl;
                            object TextToDisplay = "Make Payment";
                            object oMissing = System.Reflection.Missing.Value;
                            hyp.Add(rangex, ref urlLordaliaGuestBalance, ref oMissing, ref oMissing, ref TextToDisplay, ref oMissing);
                            pWordApp.ActiveWindow.Selection.InsertAfter("\n");
                        }
                    }

                    rangex = pWordApp.ActiveDocument.Range(ref objRangeStart, ref objRangeStart);

                    objFindText = "PayGuest";
                    if (rangex.Find.Execute(ref objFindText, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing))
                    {
                        rangex.Select();
                        // Like "PayCompany", "PayGuest" is gated and priced by pSelectedBalance.
                        if (pSelectedBalance <= 0)
                        {
                            objDeleteText = "PayGuest";
                            rangex.Find.Execute(ref objDeleteText, ref objFalse, ref objTrue, ref objFalse, ref objFalse, ref objFalse, ref objTrue, ref objWrap, ref objFalse, ref objReplaceWith, ref objReplaceAll, ref objFalse, ref objFalse, ref objFalse, ref objFalse);
                        }
                        else
                        {
                            lUrl = "https://portal.example/clientportal/paylink.aspx?pVenueID=" + SdlCache.ActiveVenueID + "&pEmail=" + (string.IsNullOrEmpty(mActiveVenue.EmailManager) ? "info@portal.example" : mActiveVenue.EmailManager) + "&pReference=" + getReference("Payment", pRes.ReservationID) + "&pAmount=" + pSelectedBalance.ToString("0.00") + "&pAlign=left";

                            lUrl = lUrl.Replace(" ", "%20");

                            object urlLordaliaGuest = lUrl;
                            object TextToDisplay = "Make Payment";
                            object oMissing = System.Reflection.Missing.Value;
                            hyp.Add(rangex, ref urlLordaliaGuest, ref oMissing, ref oMissing, ref TextToDisplay, ref oMissing);
                            pWordApp.ActiveWindow.Selection.InsertAfter("\n");
                        }
                    }
                }

                #endregion

            }

        }

        /// <summary>
        /// Builds the reference text sent with the links. The venue ID and the time as HHmmss are
        /// joined with no separator, so type "Deposit", reservation 120, venue 5 at 14:03:09 gives
        /// "Deposit - Folio 120 - 5140309". Two calls in different seconds return different
        /// strings.
        /// </summary>
        private string getReference(string pType, int pReservationID)
        {
            return pType + " - Folio " + pReservationID.ToString() + " - " + mActiveVenue.VenueID.ToString() + DateTime.Now.ToString("HHmmss");
        }

        /// <summary>
        /// Builds "V" plus the cached venue ID, optional "-R" and "-A" parts, and a timestamp.
        /// pCntID does not appear in the result.
        /// </summary>
        private string getNorrotoReferenceNumber(int pResID, int pAccID, int pCntID)
        {
            string results = "V" + SdlCache.ActiveVenueID.ToString();

            // Parts for IDs of zero or less are left out. Venue 5, reservation 120 and account 0
            // give "V5-R120-" followed by the timestamp.
            if (pResID > 0)
            {
                results += "-R" + pResID;
            }
            if (pAccID > 0)
            {
                results += "-A" + pAccID;
            }

            // The timestamp has colons inside both its date and its time parts, and a hyphen
            // between them.
            results += "-" + DateTime.Now.ToString("yyyy:MM:dd-HH:mm:ss");

            return results;
        }

        /// <summary>
        /// Returns true only for a Custom statement whose date falls outside the start and end
        /// days. Times of day are ignored, and both ends count as inside.
        /// </summary>
        public bool mayNotShow(DateTime pDate, DateTime pStartDate, DateTime pEndDate, SulWordStatementClass.StatementType pStatementType)
        {
            if (pStatementType == SulWordStatementClass.StatementType.Custom)
            {
                // Compares whole days: a pDate on pEndDate's day late in the evening still shows,
                // and the day after is hidden.
                if (pDate.Date > pEndDate.Date || pDate.Date < pStartDate.Date)
                    return true;

                if ((pStatementType == SulWordStatementClass.StatementType.Current) &&
                    (pDate.Date > DateTime.Now)) return true;
            }

            return false;
        }
        /// <summary>
        /// Hides amounts that round to zero at two decimals, but only on Current statements.
        /// decimal.Round rounds to even, so 0.004 and 0.005 both become 0.00 and are hidden, while
        /// 0.006 becomes 0.01 and is shown.
        /// </summary>
        private bool mayNotShow(decimal pAmount, SulWordStatementClass.StatementType pStatementType)
        {
            return ((pStatementType == SulWordStatementClass.StatementType.Current) &&
                        (decimal.Round(pAmount, 2) == 0));
        }
        /// <summary>
        /// The currency symbol becomes a literal prefix in a custom numeric format. With symbol
        /// "R", 1234.5 formats as "R1,234.50", and a negative value gets a leading minus sign.
        /// Separators follow the current culture.
        /// </summary>
        public string getAmountString(decimal pAmount)
        {
            return pAmount.ToString(SdlCache.ActiveVenueCurrencySymbol + "##,###0.00");
        }

        /// <summary>
        /// Reads the detail lines of one purchase order into structs. An order with no rows gives
        /// an empty list.
        /// </summary>
        private List<PurchaseOrderDetailsStruct> getProductsList(string pOrderNo)
        {
            var lQueryStruct = new List<PurchaseOrderDetailsStruct>();

            string lQuery = string.Empty;

            // The order number goes through SdlDB.SQLString before being placed in the WHERE
            // clause.
            lQuery = "SELECT ProductID,Remarks,UnitsOrdered,PriceIncl,ExcludeVat FROM SdlPurchaseOrderDetail WHERE OrderNumber=" + SdlDB.SQLString(pOrderNo, false);

            var lDT = SdlDB.GetDataSetTable(SdlDB.DBServer.GetDataSet1(lQuery));

            // The rows are read by position, so the column order in the SELECT must match the
            // indexes below.
            if (lDT.Rows.Count > 0)
            {
                foreach (DataRow lDR in lDT.Rows)
                {
                    var lDetailEntry = new PurchaseOrderDetailsStruct();

                    // The ExcludeVat column fills the ExcludeTax field.
                    lDetailEntry.ProductID = SdlDB.SQLGetId(lDR[0]);
                    lDetailEntry.Remarks = SdlDB.SQLGetString(lDR[1]);
                    lDetailEntry.UnitsOrdered = SdlDB.SQLGetDecimal(lDR[2]);
                    lDetailEntry.PriceIncl = SdlDB.SQLGetDecimal(lDR[3]);
                    lDetailEntry.ExcludeTax = SdlDB.SQLGetBoolean(lDR[4]);

                    lQueryStruct.Add(lDetailEntry);
                }
            }

            return lQueryStruct;
        }

        /// <summary>
        /// Each document type is checked against its own venue flag. The group pro forma uses the
        /// pro forma flag, the group invoice uses the invoice flag, and any document type not
        /// listed returns false.
        /// </summary>
        public bool mayShowPackageDetails(HTMLDocType pHTMLDocType)
        {
            if ((pHTMLDocType == HTMLDocType.wordDeposit && mActiveVenue.DepositPackage) ||
                (pHTMLDocType == HTMLDocType.wordProforma && mActiveVenue.ProFormaPackage) ||
                (pHTMLDocType == HTMLDocType.wordGroupProforma && mActiveVenue.ProFormaPackage) ||
                (pHTMLDocType == HTMLDocType.wordQuotation && mActiveVenue.QuotationPackage) ||
                (pHTMLDocType == HTMLDocType.wordInvoice && mActiveVenue.InvoicePackage) ||
                (pHTMLDocType == HTMLDocType.wordGroupInvoice && mActiveVenue.InvoicePackage) ||
                (pHTMLDocType == HTMLDocType.wordWaitlist && mActiveVenue.WaitlistPackage))
                return true;

            return false;
        }

        /// <summary>
        /// Uses the same document-type-to-flag table as mayShowPackageDetails, but with the banking
        /// flags. Group documents share the flags of their single versions, and unlisted types
        /// return false.
        /// </summary>
        public bool mayShowBankingDetails(HTMLDocType pHTMLDocType)
        {
            if ((pHTMLDocType == HTMLDocType.wordDeposit && mActiveVenue.DepositBanking) ||
                (pHTMLDocType == HTMLDocType.wordProforma && mActiveVenue.ProFormaBanking) ||
                (pHTMLDocType == HTMLDocType.wordGroupProforma && mActiveVenue.ProFormaBanking) ||
                (pHTMLDocType == HTMLDocType.wordQuotation && mActiveVenue.QuotationBanking) ||
                (pHTMLDocType == HTMLDocType.wordInvoice && mActiveVenue.InvoiceBanking) ||
                (pHTMLDocType == HTMLDocType.wordGroupInvoice && mActiveVenue.InvoiceBanking) ||
                (pHTMLDocType == HTMLDocType.wordWaitlist && mActiveVenue.WaitlistBanking))
                return true;

            return false;
        }

        /// <summary>
        /// Uses the same mapping again, with the cancellation policy flags. Unlisted document types
        /// return false.
        /// </summary>
        public bool mayShowCancellationPolicy(HTMLDocType pHTMLDocType)
        {
            if ((pHTMLDocType == HTMLDocType.wordDeposit && mActiveVenue.DepositCancel) ||
                (pHTMLDocType == HTMLDocType.wordProforma && mActiveVenue.ProFormaCancel) ||
                (pHTMLDocType == HTMLDocType.wordGroupProforma && mActiveVenue.ProFormaCancel) ||
                (pHTMLDocType == HTMLDocType.wordQuotation && mActiveVenue.QuotationCancel) ||
                (pHTMLDocType == HTMLDocType.wordInvoice && mActiveVenue.InvoiceCancel) ||
                (pHTMLDocType == HTMLDocType.wordGroupInvoice && mActiveVenue.InvoiceCancel) ||
                (pHTMLDocType == HTMLDocType.wordWaitlist && mActiveVenue.WaitlistCancel))
                return true;

            return false;
        }

        #endregion

        /// <summary>
        /// Fills the caller's list through ref, so the caller receives the new list. It acts only
        /// for the funcSheet report and only when the list is still null, which means a second call
        /// with a filled list does not query again.
        /// </summary>
        private void getConferenceSetupTypes(SulConferenceReports.ConfReports pRep, ref List<SulConferenceReports.ConferenceSetupTypeStruct> pConferenceSetupTypes)
        {

            // For any other report, or an existing list, the list is left as it is and may still
            // be null afterwards.
            if (pRep == SulConferenceReports.ConfReports.funcSheet && pConferenceSetupTypes == null)
            {
                // The list is created before the query, so the caller gets an empty, non-null list
                // even when the table has no rows.
                pConferenceSetupTypes = new List<SulConferenceReports.ConferenceSetupTypeStruct>();
                // Rows come back ordered by DisplaySequence, and entries are added in that order.
                string lQuery = "SELECT ConferenceSetupTypeID,Name,DisplaySequence FROM SdlConferenceSetupTypes (NOLOCK) ORDER BY DisplaySequence";
                DataTable lDT = SdlDB.GetDataSetTable(SdlDB.DBServer.GetDataSet1(lQuery));
                // When this check fails, the caller keeps the empty list created above.
                if (lDT.Rows != null)
                {
                    foreach (DataRow lDR in lDT.Rows)
                    {
                        SulConferenceReports.ConferenceSetupTypeStruct entry = new SulConferenceReports.ConferenceSetupTypeStruct();
                        entry.ConferenceSetupTypeID = SdlDB.SQLGetId(lDR[0]);
                        entry.Name = SdlDB.SQLGetString(lDR[1]);
                        entry.DisplaySequence = SdlDB.SQLGetId(lDR[2]);
                        pConferenceSetupTypes.Add(entry);
                    }
                }

            }



        }
    }
}
