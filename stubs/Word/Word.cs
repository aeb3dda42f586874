// Stand-in for Word's interop assembly (Microsoft.Office.Interop.Word). Word is a host program that
// cannot run here, so this is a plain in-memory document: its text, named bookmark positions and
// one selection. It has only the members ShMSOffice calls, plus Documents.Add, Range.Text and
// Bookmarks.Add to build a document and read its text back.
// Range.Find (with Find.ClearFormatting and Find.Execute), Range.Bold, Range.Italic,
// Range.Underline, Document.Hyperlinks (Hyperlinks.Add), Document.Paragraphs (its enumerator and
// Paragraph.Range) and Selection.InsertRowsBelow, HomeKey and MoveRight are called only from
// BookmarkClass's private addHyperlinks, fillBookmark and findAndFormatText, which nothing calls.
// They are here only so ShMSOffice compiles, and throw NotSupportedException.
// The text follows Word's marks: char 13 ends a paragraph.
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

    public enum WdFindWrap
    {
        wdFindAsk = 2
    }

    public enum WdReplace
    {
        wdReplaceAll = 2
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
        internal readonly Window mWindow = new Window();

        internal Document()
        {
            Bookmarks = new Bookmarks(this);
            mWindow.Selection = new Selection(new Range(this, 0, 0));
        }

        public Bookmarks Bookmarks { get; private set; }

        public Hyperlinks Hyperlinks
        {
            get { throw new NotSupportedException(); }
        }

        public Paragraphs Paragraphs
        {
            get { throw new NotSupportedException(); }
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
    }

    public class Range
    {
        internal readonly Document mDoc;
        internal int mStart;
        internal int mEnd;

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
            get { throw new NotSupportedException(); }
        }

        public void Select()
        {
            mDoc.mWindow.Selection.mRange.mStart = mStart;
            mDoc.mWindow.Selection.mRange.mEnd = mEnd;
        }

        public int Bold
        {
            set { throw new NotSupportedException(); }
        }

        public int Italic
        {
            set { throw new NotSupportedException(); }
        }

        public WdUnderline Underline
        {
            set { throw new NotSupportedException(); }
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

        public void InsertRowsBelow(ref object NumRows)
        {
            throw new NotSupportedException();
        }

        public int HomeKey(ref object Unit, ref object Extend)
        {
            throw new NotSupportedException();
        }

        public int MoveRight(ref object Unit, ref object Count, ref object Extend)
        {
            throw new NotSupportedException();
        }
    }

    public class Find
    {
        public void ClearFormatting()
        {
            throw new NotSupportedException();
        }

        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards, ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format, ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics, ref object MatchAlefHamza, ref object MatchControl)
        {
            throw new NotSupportedException();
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
        public Range Range
        {
            get { throw new NotSupportedException(); }
        }
    }

    public class Paragraphs : IEnumerable
    {
        public IEnumerator GetEnumerator()
        {
            throw new NotSupportedException();
        }
    }

    public class Hyperlinks
    {
        public void Add(object Anchor, ref object Address, ref object SubAddress, ref object ScreenTip, ref object TextToDisplay, ref object Target)
        {
            throw new NotSupportedException();
        }
    }
}
