/*
 * Runs a puzzle screen. The SetPuzzle overload for the puzzle kind builds the puzzle object and
 * stores the solved message and callback. StateIn then shows the UI, and each update forwards
 * directions, Accept and the shoulder buttons to the puzzle until it reports solved. Solving shows
 * the message, blocks input for buttonWaitTime seconds and then runs the callback once; Cancel
 * instead returns to player movement without it. SetPuzzle must be called before entering, because
 * updates use currentPuzzle.
 */
using UnityEngine;
using System;
using MultiLang;
using StageObject;
using System.Collections.Generic;

namespace MainGameState
{
    public class MGPuzzleState : MGStateBase, IMainGameState
    {
        /// <summary>
        /// Container is handled only by the camera and object-list overload and NumberLock only by
        /// the number overload; any other pairing leaves currentPuzzle unchanged.
        /// </summary>
        public enum PuzzleType
        {
            NumberLock = 0,
            Container,
        }

        /// <summary>
        /// Static, so the puzzle object is shared across the class rather than held by the
        /// instance.
        /// </summary>
        static PuzzleState.IPuzzle currentPuzzle;
        UI_Puzzle ui_Puzzle;

        public bool isSolved;
        public Action callbackWhenSolvePuzzle;
        /// <summary>
        /// Counts up from zero after solving and is reset to zero when the wait ends.
        /// </summary>
        float buttonWaitTimer;
        float buttonWaitTime = 2f;

        MultiLang.OneLineScenario messageWhenSolved;

        MGPuzzleState()
        {
            ui_Puzzle = UIBase<UI_Puzzle>.Instance;
        }

        static MGPuzzleState _singleInstance = new MGPuzzleState(); 
        public static MGPuzzleState Instance { get { return _singleInstance; } }

        PuzzleType currentKind;
        public void SetPuzzle(PuzzleType puzzleType, string cameraName, List<MovableStageObject> objectList, ContainerPuzzleClearTrigger clearTrigger, MultiLang.OneLineScenario message, Action callback)
        {
            callbackWhenSolvePuzzle = callback;
            messageWhenSolved = message;
            Camera cam = StageParent.CurrentInstance.GetPuzzleCamera(cameraName);
            if (cam == null)
            {
                Debug.LogError("not found camer named " + cameraName);
            }
            // The named puzzle camera becomes the current camera in Puzzle mode.
            ScreenManager.Instance.SetCurrentCamera(cam, ScreenManager.Mode.Puzzle);
            switch (puzzleType)
            {
                case PuzzleType.Container:
                    // Soloved is passed in so the puzzle can report completion back to this state.
                    currentPuzzle = new PuzzleState.PZContainerState(objectList, clearTrigger, Soloved);
                    break;
                default:
                    break;
            }
        }

        public void SetPuzzle(PuzzleType puzzleType, int number, MultiLang.OneLineScenario message, Action callback)
        {
            callbackWhenSolvePuzzle = callback;
            messageWhenSolved = message;
            switch (puzzleType)
            {
                case PuzzleType.NumberLock:
                    currentPuzzle = new PuzzleState.PZNumberLockState(number, Soloved);
                    break;
                default:
                    break;
            }
        }

        public override void StateIn()
        {
            ui_Puzzle.Show();
        }

        public override void StateOut()
        {
            ui_Puzzle.DisableAllPuzzle();
            ui_Puzzle.Hide();
        }

        /// <summary>
        /// Sets the flag the update loop checks and shows the stored solved message.
        /// </summary>
        public void Soloved()
        {
            isSolved = true;
            ui_Puzzle.EnableSubtitle(messageWhenSolved);
        }

        public override void StateUpdate()
        {
            // With buttonWaitTime at 2 and 60 frames per second, the callback runs after about 120
            // frames, and all puzzle input is ignored meanwhile.
            if (isSolved)
            {
                buttonWaitTimer += Time.deltaTime;
                if (buttonWaitTimer >= buttonWaitTime)
                {
                    buttonWaitTimer = 0f;
                    isSolved = false;
                    if(callbackWhenSolvePuzzle != null)
                    {
                        callbackWhenSolvePuzzle();
                        callbackWhenSolvePuzzle = null;
                    }
                }
            }
            else
            {
                if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Accept))
                {
                    currentPuzzle.Accept();
                }

                if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Cancel))
                {
                    // Cancel leaves without running the callback; the stored callback stays until
                    // the next SetPuzzle replaces it.
                    MainGameStateController.ChangeStateToPlayerMove(string.Empty, 0f);
                }

                if (GameController.Instance.GetDAxisRawDown(GameController.Direction.Up))
                {
                    currentPuzzle.Up();
                }

                if (GameController.Instance.GetDAxisRawDown(GameController.Direction.Down))
                {
                    currentPuzzle.Down();
                }

                if (GameController.Instance.GetDAxisRawDown(GameController.Direction.Right))
                {
                    currentPuzzle.Right();
                }

                if (GameController.Instance.GetDAxisRawDown(GameController.Direction.Left))
                {
                    currentPuzzle.Left();
                }

                // MenuRight and MenuLeft map to the puzzle's R1 and L1.
                if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.MenuRight))
                {
                    currentPuzzle.R1();
                }

                if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.MenuLeft))
                {
                    currentPuzzle.L1();
                }

            }
        }
    }
}
