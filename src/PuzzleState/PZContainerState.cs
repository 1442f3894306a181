/*
 * Runs the crate-pushing puzzle over a list of movable objects. Solving is detected by the
 * ContainerPuzzleClearTrigger, which receives the solved callback; this class never calls that
 * callback itself. R1 and L1 cycle the selection with wraparound and toggle each object's
 * selection marker. The direction buttons push the selected object with an impulse along one axis,
 * chosen by its vertical flag. Accept puts every object back at its recorded start position.
 */
using RENTELIO;
using UnityEngine;
using System.Collections.Generic;
using StageObject;

namespace PuzzleState
{
    class PZContainerState : IPuzzle
    {
        UI_Puzzle ui_Puzzle;

        SoundManager sm;

        MovableStageObject selectedMovableStageObject;

        System.Action doWhenSoloved;

        List<MovableStageObject> movableStageObjectList = new List<MovableStageObject>();
        int currentObjectNum = 0;
        int objectMaxNum;

        /// <summary>
        /// Impulse size for each button press, handed to MovableStageObject.AddImpulseForce.
        /// </summary>
        const float movePower = 10f;

        public PZContainerState(List<StageObject.MovableStageObject> objectList, ContainerPuzzleClearTrigger clearTrigger, System.Action solved)
        {
            ui_Puzzle = UIBase<UI_Puzzle>.Instance;
            sm = SoundManager.Instance;

            clearTrigger.SetCallback(solved);

            ui_Puzzle.Initialize();
            ui_Puzzle.ShowContainerPuzzle();
            // The caller's list is stored by reference, not copied.
            movableStageObjectList = objectList;
            // Highest valid index: 3 objects give 2.
            objectMaxNum = movableStageObjectList.Count-1;

            // The list must hold at least one object, or indexing 0 throws.
            selectedMovableStageObject = movableStageObjectList[0];
            selectedMovableStageObject.OnSelect(true);
        }

        public void Accept()
        {
            movableStageObjectList.ForEach(m => m.SetOrginalPosition());
        }

        public void Up()
        {
            // Objects whose vertical flag is false move on the Z axis only: Up pushes toward -Z
            // and Down toward +Z.
            if (!selectedMovableStageObject.IsVerticalMovable())
            {
                selectedMovableStageObject.AddImpulseForce(-Vector3.forward * movePower);
            }
        }
        public void Down()
        {
            if (!selectedMovableStageObject.IsVerticalMovable())
            {
                selectedMovableStageObject.AddImpulseForce(Vector3.forward * movePower);
            }
        }
        public void Right()
        {
            // Objects whose vertical flag is true move on the X axis only: Right pushes toward -X
            // and Left toward +X.
            if (selectedMovableStageObject.IsVerticalMovable())
            {
                selectedMovableStageObject.AddImpulseForce(-Vector3.right * movePower);
            }

        }
        public void Left()
        {
            if (selectedMovableStageObject.IsVerticalMovable())
            {
                selectedMovableStageObject.AddImpulseForce(Vector3.right * movePower);
            }

        }
        public void R1()
        {
            selectedMovableStageObject.OnSelect(false);
            // Wraps forward: with 3 objects, index 2 goes to 0.
            if (currentObjectNum < objectMaxNum)
            {
                currentObjectNum++;
            }
            else
            {
                currentObjectNum = 0;
            }

            selectedMovableStageObject = movableStageObjectList[currentObjectNum];
            selectedMovableStageObject.OnSelect(true);
        }
        public void L1()
        {
            selectedMovableStageObject.OnSelect(false);
            // Wraps backward: with 3 objects, index 0 goes to objectMaxNum, 2.
            if (currentObjectNum > 0)
            {
                currentObjectNum--;
            }
            else
            {
                currentObjectNum = objectMaxNum;
            }

            selectedMovableStageObject = movableStageObjectList[currentObjectNum];
            selectedMovableStageObject.OnSelect(true);

        }

    }
}
