/*
 * Contract for a puzzle that MGPuzzleState drives with the accept, direction and shoulder buttons.
 */

namespace PuzzleState
{
    interface IPuzzle
    {
        void Accept();
        void Up();
        void Down();
        void Right();
        void Left();
        void R1();
        void L1();
    }
}
