namespace ShMSOffice
{
    /// <summary>
    /// Word helpers for the document classes; BookmarkClass imports it with using static and
    /// uses none of it yet.
    /// </summary>
    public static class WordClass
    {
    }
}

// BookmarkClass imports this namespace; nothing in it is used yet.
namespace SemperFunctions
{
}
