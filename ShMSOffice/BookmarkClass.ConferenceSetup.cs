/*
 * Writes a reservation's conference setup rows into a Word document table and formats matching
 * text. fillBookmark writes a caption at a bookmark, then for each reservation runs the query that
 * getSQLString builds and walks the Word table one row at a time. Each reservation gets a product
 * and folio header line, followed by one line per setup row. The column order of the SELECT in
 * getSQLString must match the dRow indexes that fillBookmark reads. findAndFormatText applies
 * bold, underline or italic to found text afterwards, working on the active document.
 */
using System;
using System.Data;
using Microsoft.Office.Interop.Word;

namespace ShMSOffice
{
    public partial class BookmarkClass
    {
        /// <summary>
        /// Set by a database call in the field initializer, so it runs each time an instance is
        /// constructed.
        /// </summary>
        private SdlBase.LordaliaWCF.SdlVenueInfo mActiveVenue = SdlBase.SdlDB.DBServer.GetActiveVenue();

        /// <summary>
        /// Writes pName plus " :" at the bookmark, then moves rightward and downward through the
        /// table from there. setupType picks both the query's columns and how each row's text is
        /// built.
        /// </summary>
        private void fillBookmark(Bookmark bkMark, string pName, int setupType, Microsoft.Office.Interop.Word.Application pWordApp, SdlBase.LordaliaWCF.SdhReservation[] pReservations)
        {
            bool notOnlyName = true;
            // Not reset between reservations, so every reservation header after the first one that
            // produced rows gets its own new table row.
            bool hasDataRow = false;
            object numberCells = 1;
            object cellObj = WdUnits.wdCell;
            object lineObj = WdUnits.wdLine;
            object moveType = WdMovementType.wdMove;

            string sqlStr = "";
            string setupText = "";

            if (pWordApp == null)
                return;
            bkMark.Select();
            pWordApp.Selection.InsertAfter(pName + (" :"));
            try
            {
                // A null array still leaves the caption already inserted.
                if (pReservations == null)
                    return;
                for (int i = 0; i < pReservations.Length; i++)
                {
                    sqlStr = getSQLString(pReservations[i].ProductID, pReservations[i].ReservationID, setupType, mRes);
                    notOnlyName = true;
                    foreach (DataRow dRow in SdlBase.SdlDB.GetDataSetTable((SdlBase.SdlDB.DBServer.GetDataSet1(sqlStr))).Rows)
                    {
                        // The header is written only when the query returns at least one row, so
                        // reservations without setup rows add nothing.
                        if (notOnlyName)
                        {
                            if (hasDataRow)
                            {
                                pWordApp.Selection.InsertRowsBelow(ref numberCells);
                                pWordApp.Selection.HomeKey(ref lineObj, ref moveType);
                            }
                            // The first header of all goes into the cell to the right of the
                            // bookmark's cell, because no row has been added yet.
                            pWordApp.Selection.MoveRight(ref cellObj, ref numberCells, ref moveType);
                            pWordApp.Selection.InsertAfter((SdlBase.SdlCache.GetProductName(pReservations[i].ProductID) + " - Folio : " + pReservations[i].ReservationID + " "));
                            notOnlyName = false;
                        }
                        // Each setup row gets a new table row below the current one, with the
                        // cursor placed in its second cell.
                        pWordApp.Selection.InsertRowsBelow(ref numberCells);
                        pWordApp.Selection.HomeKey(ref lineObj, ref moveType);
                        pWordApp.Selection.MoveRight(ref cellObj, ref numberCells, ref moveType);
                        setupText = SdlBase.SdlDB.SQLGetString(dRow[0]);
                        // Type 1 columns are StartTime, Description, menu item name and QTY. For
                        // example, "09:00 - Coffee (20) - Break", or "09:00 - Break" when there is
                        // no menu item, or just "09:00" when the description is empty.
                        if (setupType == 1)
                        {
                            if (!string.IsNullOrEmpty(SdlBase.SdlDB.SQLGetString(dRow[1])))                                                        //(Column: Description)
                            {
                                if (!string.IsNullOrEmpty(SdlBase.SdlDB.SQLGetString(dRow[2])))
                                {
                                    setupText = setupText + " - " + (SdlBase.SdlDB.SQLGetString(dRow[2]) + " (" + SdlBase.SdlDB.SQLGetString(dRow[3]) + ") - " + SdlBase.SdlDB.SQLGetString(dRow[1]));
                                }
                                else
                                {
                                    setupText = setupText + " - " + SdlBase.SdlDB.SQLGetString(dRow[1]);
                                }
                            }

                        }
                        else
                        {
                            // Other types read Description and QTY, and add the quantity only when
                            // it is above 1, for example "Projector X 2".
                            if ((SdlBase.SdlDB.SQLGetId(dRow[1]) != -1) && SdlBase.SdlDB.SQLGetId(dRow[1]) > 1)
                            {
                                setupText = setupText + " X " + SdlBase.SdlDB.SQLGetId(dRow[1]);
                            }
                        }
                        pWordApp.Selection.InsertAfter(setupText + " ");
                        hasDataRow = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Could not add data to bookmark", ex);
            }
        }

        /// <summary>
        /// Returns without doing anything when the text is empty or no style is requested.
        /// </summary>
        private void findAndFormatText(string pFindTextString, bool pBold, bool pUnderline, bool pItalicize, Microsoft.Office.Interop.Word.Application pWordApp)
        {
            if (string.IsNullOrEmpty(pFindTextString))
                return;
            if (!pBold && !pUnderline && !pItalicize)
                return;
            object findText = (pFindTextString);
            object replaceText = System.Reflection.Missing.Value;

            // Searches paragraph by paragraph, so only the first match in each paragraph is
            // formatted.
            foreach (Paragraph oPara in pWordApp.ActiveDocument.Paragraphs)
            {

                Range oRng = oPara.Range;

                oRng.Find.ClearFormatting();
                // Missing.Value fills the optional Find arguments. After a successful Execute,
                // oRng covers only the matched text, not the whole paragraph.
                if (oRng.Find.Execute(ref findText, ref replaceText, ref replaceText, ref replaceText, ref replaceText, ref replaceText, ref replaceText, ref replaceText, ref replaceText, ref replaceText, ref replaceText, ref replaceText, ref replaceText, ref replaceText, ref replaceText))
                {
                    oRng.Select();
                    if (pBold)
                        oRng.Bold = 1;
                    if (pUnderline)
                        oRng.Underline = WdUnderline.wdUnderlineSingle;
                    if (pItalicize)
                        oRng.Italic = 1;
                }
            }
        }

        /// <summary>
        /// Column order here fixes the dRow indexes read in fillBookmark. Rows match the conference
        /// reservation and the product, and either this reservation or rows with a null
        /// ReservationID.
        /// </summary>
        private string getSQLString(int prodID, int pResID, int pSetupType, SdlBase.LordaliaWCF.SdhReservation pRes)
        {
            string sqlStr = "SELECT";
            if (pSetupType == 1)
            {
                // The QTY subquery reads the running-order setup row, limited by the same
                // conference, product and reservation filter as the outer query.
                sqlStr += ((" StartTime,Description,") + "(SELECT MI.Name FROM SdlConferenceMenuItems MI WHERE MI.ConferenceMenuItemID = SxConferenceSetup.RunningOrderMenuItemID)," + ("(SELECT CS.QTY FROM SxConferenceSetup CS WHERE CS.ConferenceSetupID = SxConferenceSetup.RunningOrderConferenceSetupID" + " AND CS.Conf_ReservationID = ") + pRes.ConfResID + " AND CS.ProductID = " + prodID + " AND (CS.ReservationID=" + pResID + " OR CS.ReservationID IS NULL))");
            }
            else
            {
                sqlStr += (" Description,QTY");
            }
            sqlStr = (sqlStr + (" FROM SxConferenceSetup WHERE ") + "Conf_ReservationID=" + pRes.ConfResID + " AND ProductID=") + prodID + " AND (ReservationID=" + pResID + " OR ReservationID IS NULL) AND " + "ConferenceSetupTypeID=" + pSetupType + " ORDER BY StartTime";
            return sqlStr;
        }
    }
}
