/*
 * Marker for a title screen state that TitleStateController holds as its current state.
 */

namespace TitleState
{
    public interface ITitleState
    {
    }
}
