// Stand-in for Word's interop assembly (Microsoft.Office.Interop.Word). Word is a host program that
// cannot run here, so this is a plain in-memory document: its text, named bookmark positions, one
// selection, hyperlinks and character formatting. It has only the members ShMSOffice calls, plus
// Documents.Add, Range.Text and Bookmarks.Add to build a document and read its text back. Written
// from those callers.
// The text follows Word's marks: char 13 ends a paragraph; in a table every cell ends with char 7
// and the row ends with char 13 right after its last cell mark (cells hold no paragraph marks).
// Positions of bookmarks, ranges and the selection move with every edit of the text.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public enum WdUnits
    {
        wdLine = 5,
        wdCell = 12
    }

    public enum WdMovementType
    {
        wdMove = 0
    }

    public enum WdUnderline
    {
        wdUnderlineSingle = 1
    }

    public class Application
    {
        private readonly Documents mDocuments = new Documents();

        public Documents Documents
        {
            get { return mDocuments; }
        }

        public Document ActiveDocument
        {
            get
            {
                if (mDocuments.mActive == null)
                    throw new InvalidOperationException("This command is not available because no document is open.");
                return mDocuments.mActive;
            }
        }

        public Window ActiveWindow
        {
            get { return ActiveDocument.mWindow; }
        }

        public Selection Selection
        {
            get { return ActiveWindow.Selection; }
        }
    }

    public class Documents
    {
        internal Document mActive;

        /// <summary>
        /// A new document holds one empty paragraph and becomes the active one.
        /// </summary>
        public Document Add()
        {
            mActive = new Document();
            return mActive;
        }
    }

    public class Window
    {
        public Selection Selection { get; internal set; }
    }

    public class Document
    {
        internal readonly StringBuilder mText = new StringBuilder("\r");
        // Every range handed out; their positions follow the edits.
        internal readonly List<Range> mRanges = new List<Range>();
        // Character formatting set on ranges: property name, value, the text it covers.
        internal readonly List<Tuple<string, int, Range>> mFormats = new List<Tuple<string, int, Range>>();
        internal readonly Window mWindow = new Window();

        internal Document()
        {
            Bookmarks = new Bookmarks(this);
            Hyperlinks = new Hyperlinks();
            mWindow.Selection = new Selection(new Range(this, 0, 0));
        }

        public Bookmarks Bookmarks { get; private set; }

        public Hyperlinks Hyperlinks { get; private set; }

        public Paragraphs Paragraphs
        {
            get { return new Paragraphs(this); }
        }

        /// <summary>
        /// A missing Start is the document start, a missing End the document end.
        /// </summary>
        public Range Range(ref object Start, ref object End)
        {
            int lStart = isMissing(Start) ? 0 : Math.Min(Math.Max(Convert.ToInt32(Start), 0), mText.Length);
            int lEnd = isMissing(End) ? mText.Length : Math.Min(Math.Max(Convert.ToInt32(End), lStart), mText.Length);
            return new Range(this, lStart, lEnd);
        }

        internal static bool isMissing(object pValue)
        {
            return pValue == null || pValue is Missing;
        }

        /// <summary>
        /// Replaces [pStart, pEnd) with pText and moves every range. Text inserted at a point goes
        /// after a collapsed range there and before a range that starts there; a range that
        /// covered replaced text keeps covering its replacement.
        /// </summary>
        internal void replace(int pStart, int pEnd, string pText)
        {
            mText.Remove(pStart, pEnd - pStart).Insert(pStart, pText);
            int lDelta = pText.Length - (pEnd - pStart);
            foreach (Range lRange in mRanges)
            {
                int lOldStart = lRange.mStart, lOldEnd = lRange.mEnd;
                if (pStart == pEnd)
                {
                    if (lOldStart > pStart || (lOldStart == pStart && lOldEnd > pStart))
                        lRange.mStart += lDelta;
                    if (lOldEnd > pStart)
                        lRange.mEnd += lDelta;
                }
                else
                {
                    lRange.mStart = lOldStart >= pEnd ? lOldStart + lDelta : Math.Min(lOldStart, pStart);
                    lRange.mEnd = lOldEnd >= pEnd ? lOldEnd + lDelta : Math.Min(lOldEnd, pStart);
                }
            }
        }

        internal void setFormat(string pName, Range pRange, int pValue)
        {
            mFormats.Add(Tuple.Create(pName, pValue, new Range(this, pRange.mStart, pRange.mEnd)));
        }

        /// <summary>
        /// Start and end (after its char 13) of the line of text holding position pAt.
        /// </summary>
        internal void rowOf(int pAt, out int pRowStart, out int pRowEnd)
        {
            string lText = mText.ToString();
            pRowStart = pAt == 0 ? 0 : lText.LastIndexOf('\r', pAt - 1) + 1;
            pRowEnd = lText.IndexOf('\r', Math.Min(pAt, lText.Length - 1)) + 1;
            if (pRowEnd == 0)
                pRowEnd = lText.Length;
        }
    }

    public class Range
    {
        internal readonly Document mDoc;
        internal int mStart;
        internal int mEnd;
        private Find mFind;

        internal Range(Document pDoc, int pStart, int pEnd)
        {
            mDoc = pDoc;
            mStart = pStart;
            mEnd = pEnd;
            pDoc.mRanges.Add(this);
        }

        /// <summary>
        /// Setting the text replaces the range's text; the range then covers the new text.
        /// </summary>
        public string Text
        {
            get { return mDoc.mText.ToString(mStart, mEnd - mStart); }
            set
            {
                mDoc.replace(mStart, mEnd, value ?? "");
                mEnd = mStart + (value ?? "").Length;
            }
        }

        public Find Find
        {
            get { return mFind ?? (mFind = new Find(this)); }
        }

        public void Select()
        {
            mDoc.mWindow.Selection.mRange.mStart = mStart;
            mDoc.mWindow.Selection.mRange.mEnd = mEnd;
        }

        public int Bold
        {
            set { mDoc.setFormat("Bold", this, value); }
        }

        public int Italic
        {
            set { mDoc.setFormat("Italic", this, value); }
        }

        public WdUnderline Underline
        {
            set { mDoc.setFormat("Underline", this, (int)value); }
        }

        /// <summary>
        /// Inserts at the end of the range and extends the range over the new text.
        /// </summary>
        internal void insertAfter(string pText)
        {
            mDoc.replace(mEnd, mEnd, pText ?? "");
            mEnd += (pText ?? "").Length;
        }
    }

    public class Selection
    {
        internal readonly Range mRange;

        internal Selection(Range pRange)
        {
            mRange = pRange;
        }

        /// <summary>
        /// The text goes after the selection, which then extends over it, so consecutive calls
        /// write in call order.
        /// </summary>
        public void InsertAfter(string Text)
        {
            mRange.insertAfter(Text);
        }

        /// <summary>
        /// Adds empty rows with as many cells as the selection's row below it and selects them.
        /// </summary>
        public void InsertRowsBelow(ref object NumRows)
        {
            Document lDoc = mRange.mDoc;
            int lRowStart, lRowEnd;
            lDoc.rowOf(mRange.mEnd > mRange.mStart ? mRange.mEnd - 1 : mRange.mEnd, out lRowStart, out lRowEnd);
            string lRow = lDoc.mText.ToString(lRowStart, lRowEnd - lRowStart);
            if (!lRow.EndsWith("\a\r"))
                throw new InvalidOperationException("This command is not available because the selection is not in a table.");
            string lNewRows = string.Concat(Enumerable.Repeat(new string('\a', lRow.Count(C => C == '\a')) + "\r", Convert.ToInt32(NumRows)));
            lDoc.replace(lRowEnd, lRowEnd, lNewRows);
            mRange.mStart = lRowEnd;
            mRange.mEnd = lRowEnd + lNewRows.Length;
        }

        /// <summary>
        /// With wdLine, moves the selection to the start of the line (in a table: of the cell's
        /// line) that holds the selection's start. Returns how many characters it moved.
        /// </summary>
        public int HomeKey(ref object Unit, ref object Extend)
        {
            if (Convert.ToInt32(Unit) != (int)WdUnits.wdLine)
                return 0;
            string lText = mRange.mDoc.mText.ToString();
            int lAt = mRange.mStart;
            while (lAt > 0 && "\r\n\v\a".IndexOf(lText[lAt - 1]) < 0)
                lAt--;
            int lMoved = mRange.mStart - lAt;
            mRange.mStart = lAt;
            mRange.mEnd = lAt;
            return lMoved;
        }

        /// <summary>
        /// With wdCell, moves Count cells on from the cell holding the selection's end, going on
        /// to the next row after a row's last cell, and selects that cell's text. Returns how
        /// many cells it moved (0 outside a table).
        /// </summary>
        public int MoveRight(ref object Unit, ref object Count, ref object Extend)
        {
            if (Convert.ToInt32(Unit) != (int)WdUnits.wdCell)
                return 0;
            string lText = mRange.mDoc.mText.ToString();
            int lMark = lText.IndexOf('\a', mRange.mEnd);
            if (lMark < 0 || lText.IndexOf('\r', mRange.mEnd) < lMark)
                return 0;
            int lMoved = 0;
            for (int i = 0; i < Convert.ToInt32(Count); i++)
            {
                int lNext = lMark + 1;
                if (lNext < lText.Length && lText[lNext] == '\r')
                    lNext++;
                int lNextMark = lNext < lText.Length ? lText.IndexOf('\a', lNext) : -1;
                if (lNextMark < 0 || lText.IndexOf('\r', lNext) < lNextMark)
                    break;
                mRange.mStart = lNext;
                mRange.mEnd = lNextMark;
                lMark = lNextMark;
                lMoved++;
            }
            return lMoved;
        }
    }

    public class Find
    {
        private readonly Range mRange;

        internal Find(Range pRange)
        {
            mRange = pRange;
        }

        /// <summary>
        /// This stand-in keeps no formatting to search for, so there is nothing to clear.
        /// </summary>
        public void ClearFormatting()
        {
        }

        /// <summary>
        /// Searches the range, or from a collapsed range to the document's end (its start when
        /// Forward is false), or the whole document when Wrap is 1 (wdFindContinue). Without a
        /// replace the range moves onto the first match. Replace 1 replaces that match, Replace 2
        /// (wdReplaceAll) every match in the searched part. Missing arguments take Word's
        /// defaults; the matching options after MatchWholeWord and Format are not used here.
        /// </summary>
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards, ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format, ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics, ref object MatchAlefHamza, ref object MatchControl)
        {
            string lFind = Document.isMissing(FindText) ? "" : FindText.ToString();
            if (lFind.Length == 0)
                return false;
            bool lCase = !Document.isMissing(MatchCase) && Convert.ToBoolean(MatchCase);
            bool lWhole = !Document.isMissing(MatchWholeWord) && Convert.ToBoolean(MatchWholeWord);
            bool lForward = Document.isMissing(Forward) || Convert.ToBoolean(Forward);
            int lWrap = Document.isMissing(Wrap) ? 0 : Convert.ToInt32(Wrap);
            string lWith = Document.isMissing(ReplaceWith) ? null : ReplaceWith.ToString();
            int lReplace = Document.isMissing(Replace) || lWith == null ? 0 : Convert.ToInt32(Replace);

            Document lDoc = mRange.mDoc;
            int lFrom = mRange.mStart, lTo = mRange.mEnd;
            if (lWrap == 1)
            {
                lFrom = 0;
                lTo = lDoc.mText.Length;
            }
            else if (lFrom == lTo)
            {
                if (lForward)
                    lTo = lDoc.mText.Length;
                else
                    lFrom = 0;
            }

            if (lReplace == 2)
            {
                bool lFound = false;
                int lAt;
                while ((lAt = match(lFind, lFrom, lTo, true, lCase, lWhole)) >= 0)
                {
                    lDoc.replace(lAt, lAt + lFind.Length, lWith);
                    lTo += lWith.Length - lFind.Length;
                    lFrom = lAt + lWith.Length;
                    lFound = true;
                }
                return lFound;
            }

            int lHit = match(lFind, lFrom, lTo, lForward, lCase, lWhole);
            if (lHit < 0)
                return false;
            mRange.mStart = lHit;
            mRange.mEnd = lHit + lFind.Length;
            if (lReplace == 1)
                mRange.Text = lWith;
            return true;
        }

        private int match(string pFind, int pFrom, int pTo, bool pForward, bool pCase, bool pWhole)
        {
            string lText = mRange.mDoc.mText.ToString();
            StringComparison lComparison = pCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            for (int i = 0; i <= pTo - pFrom - pFind.Length; i++)
            {
                int lAt = pForward ? pFrom + i : pTo - pFind.Length - i;
                if (string.Compare(lText, lAt, pFind, 0, pFind.Length, lComparison) != 0)
                    continue;
                if (pWhole && ((lAt > 0 && char.IsLetterOrDigit(lText[lAt - 1])) ||
                               (lAt + pFind.Length < lText.Length && char.IsLetterOrDigit(lText[lAt + pFind.Length]))))
                    continue;
                return lAt;
            }
            return -1;
        }
    }

    public class Bookmark
    {
        internal readonly Range mRange;

        internal Bookmark(string pName, Range pRange)
        {
            Name = pName;
            mRange = pRange;
        }

        public string Name { get; private set; }

        public void Select()
        {
            mRange.Select();
        }
    }

    /// <summary>
    /// A document's bookmarks, listed in alphabetical order of their names as Word lists them.
    /// </summary>
    public class Bookmarks : IEnumerable
    {
        private readonly Document mDoc;
        private readonly List<Bookmark> mList = new List<Bookmark>();

        internal Bookmarks(Document pDoc)
        {
            mDoc = pDoc;
        }

        /// <summary>
        /// Marks the range's position under the name; an existing bookmark of that name moves.
        /// </summary>
        public Bookmark Add(string Name, ref object Range)
        {
            Range lRange = (Range)Range;
            mList.RemoveAll(B => string.Equals(B.Name, Name, StringComparison.OrdinalIgnoreCase));
            Bookmark lBookmark = new Bookmark(Name, new Range(mDoc, lRange.mStart, lRange.mEnd));
            mList.Add(lBookmark);
            return lBookmark;
        }

        public IEnumerator GetEnumerator()
        {
            return mList.OrderBy(B => B.Name, StringComparer.OrdinalIgnoreCase).ToList().GetEnumerator();
        }
    }

    public class Paragraph
    {
        public Range Range { get; internal set; }
    }

    /// <summary>
    /// The document's paragraphs as they stand when enumerated; each range ends after its char 13.
    /// </summary>
    public class Paragraphs : IEnumerable
    {
        private readonly Document mDoc;

        internal Paragraphs(Document pDoc)
        {
            mDoc = pDoc;
        }

        public IEnumerator GetEnumerator()
        {
            List<Paragraph> lList = new List<Paragraph>();
            string lText = mDoc.mText.ToString();
            int lStart = 0;
            while (lStart < lText.Length)
            {
                int lEnd = lText.IndexOf('\r', lStart) + 1;
                if (lEnd == 0)
                    lEnd = lText.Length;
                lList.Add(new Paragraph { Range = new Range(mDoc, lStart, lEnd) });
                lStart = lEnd;
            }
            return lList.GetEnumerator();
        }
    }

    public class Hyperlinks
    {
        /// <summary>
        /// The link's text (TextToDisplay; else the anchor's text, or Address at a collapsed anchor)
        /// replaces the anchor's text; the anchor then covers it. No list of links is kept.
        /// </summary>
        public void Add(object Anchor, ref object Address, ref object SubAddress, ref object ScreenTip, ref object TextToDisplay, ref object Target)
        {
            Range lAnchor = (Range)Anchor;
            string lAddress = Document.isMissing(Address) ? "" : Address.ToString();
            string lText = Document.isMissing(TextToDisplay) ? "" : TextToDisplay.ToString();
            if (lText.Length == 0)
                lText = lAnchor.mStart == lAnchor.mEnd ? lAddress : lAnchor.Text;
            if (lText != lAnchor.Text)
                lAnchor.Text = lText;
        }
    }
}
