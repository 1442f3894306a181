/*
 * Runs a combination-padlock puzzle in the 3D puzzle UI. Up and Down rotate the focused cylinder,
 * and the UI returns the number now shown across the cylinders, which is compared with the correct
 * number. Left and Right move the focus between cylinders. A match plays the open sound and calls
 * the solved callback.
 */
using RENTELIO;
using UnityEngine;

namespace PuzzleState
{
    class PZNumberLockState : IPuzzle
    {
        int correctNumber;

        UI_Puzzle ui_Puzzle;

        SoundManager sm;

        System.Action doWhenSoloved;

        public PZNumberLockState(int number,System.Action solved)
        {
            correctNumber = number;
            doWhenSoloved = solved;
            ui_Puzzle = UIBase<UI_Puzzle>.Instance;
            sm = SoundManager.Instance;

            ui_Puzzle.Initialize();
            ui_Puzzle.ResetCylinder();
            ui_Puzzle.Show3DUIPuzzle("NumberLock");
        }

        public void Accept()
        {
        }

        public void Up()
        {
            CheckNumberLock(ui_Puzzle.RotateSelectedCylinderUp());
            sm.PlaySE("Padlock_Turn");
        }
        public void Down()
        {
            CheckNumberLock(ui_Puzzle.RotateSelectedCylinderDown());
            sm.PlaySE("Padlock_Turn");
        }
        public void Right()
        {
            ui_Puzzle.ChangeNumberLockAnchorFocus("Right");
            sm.PlaySE("ClickSound");
        }
        public void Left()
        {
            ui_Puzzle.ChangeNumberLockAnchorFocus("Left");
            sm.PlaySE("ClickSound");
        }

        void CheckNumberLock(int currentNumber)
        {
            Debug.Log("now " + currentNumber);
            // Exact integer match between the UI's current reading and the number given to the
            // constructor.
            if (currentNumber == correctNumber)
            {
                sm.PlaySE("Padlock_Open");
                // The stored number is overwritten with 0 before the callback runs.
                correctNumber = 0;
                doWhenSoloved();
            }
        }

        public void R1()
        {
        }
        public void L1()
        {
        }
    }
}
