/*
 * Runs the tutorial as a chain of timed steps. StartGuide switches to Guide mode, starts the game,
 * takes player control off the main snake and stops random spawning. After 1 second the move hint
 * is shown and the game paused; confirming it resumes play, gives the snake input back and, 3
 * seconds later, shows the eat-food hint with another pause until it is confirmed.
 */
using UnityEngine;
using System.Collections;

public class GuideManager : SingletonUnity<GuideManager> {

    private bool mIsInGuide;
    private bool mIsGuideMove;
    private bool mIsGuideEatFood;

    protected override void Awake() {
        base.Awake();
        mIsInGuide = false;
        mIsGuideMove = false;
        mIsGuideEatFood = false;
    }

    /// <summary>
    /// 开始新手引导
    /// </summary>
    public void StartGuide() {
        Game.Instance.SetGameMode(GameMode.Guide);
        GameController.Instance.StartGame(GameState.Running);

        // 暂停用户控制
        Destroy(Pool<Snake, SnakeManager>.Instance.MainSnake.GetComponent<PlayerInput>());

        // 暂停随机生成
        Spawner.Instance.enabled = false;

        mIsInGuide = true;
        StartCoroutine(GuideMove());
    }

    void Update() {
        if (mIsGuideEatFood) {
        }
    }

    IEnumerator GuideMove() {
        // WaitForSeconds follows scaled time, so this delay stretches if the time scale is
        // lowered.
        yield return new WaitForSeconds(1);
        // The confirm handler is attached in the show callback, once the view exists, which keeps
        // the chain moving.
        UIManager.Instance.ShowUIWithEnter(UIInfo.GuideMove, (view, param) => {
            GuideMove guideMoveView = view as GuideMove;
            guideMoveView.OnConfirm += OnGuideMoveConfirm;
        });
        Game.Instance.SetGameState(GameState.Pause);
        mIsGuideMove = true;
    }

    void OnGuideMoveConfirm() {
        Game.Instance.SetGameState(GameState.Running);
        Pool<Snake, SnakeManager>.Instance.MainSnake.AddInput();
        mIsGuideMove = false;
        StartCoroutine(GuideEatFood());
    }

    IEnumerator GuideEatFood() {
        yield return new WaitForSeconds(3);
        UIManager.Instance.ShowUIWithEnter(UIInfo.GuideEatFood, (view, param) => {
            GuideEatFood guideEatFoodView = view as GuideEatFood;
            guideEatFoodView.OnConfirm += OnGuideEatFoodConfirm;
        });
        Game.Instance.SetGameState(GameState.Pause);
        mIsGuideEatFood = true;
    }

    void OnGuideEatFoodConfirm() {
        Game.Instance.SetGameState(GameState.Running);
        mIsGuideEatFood = false;
    }
}
