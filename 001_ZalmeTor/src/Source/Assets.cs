/*
 * Game run states and resolution kinds. GameState defaults to Start, not None.
 */
using ZalmeTor.Source;

namespace ZalmeTor.Source
{
    public enum GameState
    {
        Start,
        Pause,
        Stop,
        None
    }

    public enum ResolutionType
    {
        Desktop,
        Mobile
    }
  }
