// Stand-in for GAF's wrap mode of a movie clip, written from what src/ calls.
namespace GAFInternal.Core
{
    public enum GAFWrapMode
    {
        Once,
        Loop
    }
}
