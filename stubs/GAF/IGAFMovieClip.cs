// Stand-in for GAF's movie clip interface, written from what src/ calls.
namespace GAFInternal.Core
{
    public interface IGAFMovieClip
    {
        void setSequence(string name, bool autoPlay);
        void gotoAndPlay(uint frame);
        void play();
        void stop();
        uint getCurrentFrameNumber();
        void setAnimationWrapMode(GAFWrapMode mode);
        GAFWrapMode getAnimationWrapMode();
    }
}
