// Stand-in for GAF's movie clip component (GAF.Core): the clip type the game's screens hold; it plays as GAFMovieClipInternal does.
using GAFInternal.Core;

namespace GAF.Core
{
    public class GAFMovieClip : GAFMovieClipInternal
    {
    }
}
