namespace ShMSOffice
{
    /// <summary>
    /// Word helpers for the document classes; BookmarkClass imports it with using static; it has
    /// no members.
    /// </summary>
    public static class WordClass
    {
    }
}

// BookmarkClass imports this namespace; it is empty.
namespace SemperFunctions
{
}
