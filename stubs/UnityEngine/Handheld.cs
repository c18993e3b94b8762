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

    public enum FullScreenMovieControlMode { Full = 0, CancelOnInput = 2 }

    public enum FullScreenMovieScalingMode { None = 0, AspectFill = 2 }
}
