/*
 * Puts the run into puzzle mode when the action fires. It plays an opening sound, slows the
 * player, brings a flying player down, blocks swipes, pauses the flight bar, enables the puzzle
 * camera and shows the puzzle object. In tutorial levels, Start adds the puzzle's ResetForTutorial
 * to the puzzle wall's actionForTutorial. OnDestroy removes it under the same checks, so the two
 * must stay paired.
 */
using UnityEngine;
using CytaVan;
using PathologicalGames;

public class ActionActivatePuzzle : MonoBehaviour, IAction
{
    [SerializeField] GameObject puzzleObject;
    [SerializeField] PuzzleWall puzzleWall;

    private PlayerController _player;

    void Start()
    {
        if(LevelSettings.Instance.isTutorial && puzzleObject != null)
        {
            var puzz_comp = puzzleObject.GetComponent<Puzzle>();
            if(puzz_comp != null)
                puzzleWall.actionForTutorial += puzz_comp.ResetForTutorial;
        }
        _player = CommonFacade.Instance.View.PlayerController;
    }

    public void ActionLogic()
    {
        AudioSource audioSrc = SoundManager.PlaySFX("PuzzleOpen",
                                                    false,
                                                    0f,
                                                    float.MaxValue,
                                                    float.MaxValue,
                                                    new Vector3(0,0,0),
                                                    null,
                                                    SoundDuckingSetting.DoNotDuck, 0);

        // A spatialBlend of 0 plays the clip fully 2D, so the zero position passed above does not
        // change its volume.
        if (audioSrc != null)
            audioSrc.spatialBlend = 0;

        _player.Model.IsPuzzleMode = true;

        // The speed is set from the level value, not from the current speed: an initial speed of
        // 10 becomes 8.
        _player.View.PlayerSplineAnimator.Speed = LevelSettings.Instance.PLAYER_INITIAL_SPEED * 0.8f;
        if (_player.Model.IsFlight)
        {
            _player.PausePlayerLanding(true);
            _player.MoveDown(0.1f);
        }

        CommonFacade.Instance.View.InputController.SwipeBlocked = true;

        GameFacade.Instance.Controller.FlightBarPause(true);

        GameFacade.Instance.View.PuzzleCamera.enabled = true;

        puzzleObject.SetActive(true);
    }

    void OnDestroy()
    {
        if(LevelSettings.Instance.isTutorial && puzzleObject != null)
        {
            var puzz_comp = puzzleObject.GetComponent<Puzzle>();
            if(puzz_comp != null)
                puzzleWall.actionForTutorial -= puzz_comp.ResetForTutorial;
        }
    }

}
