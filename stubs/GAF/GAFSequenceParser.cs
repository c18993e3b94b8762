// Stand-in for GAF's parsers namespace, which src/ imports without using a member; this one type lets the using resolve.
namespace GAFInternal.Parsers
{
    public static class GAFSequenceParser
    {
    }
}
