// Stand-in for UnityEngine.Handheld (movies recorded in StandIn.Host.PlayedMovies), written from what src/ calls.
namespace UnityEngine
{
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            StandIn.Host.PlayedMovies.Add(path);
            Debug.Log("PlayFullScreenMovie: " + path);
            return true;
        }
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }
}
