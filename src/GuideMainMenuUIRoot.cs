using Audio;
using DG.Tweening;
using UnityEngine;

public class GuideMainMenuUIRoot : BaseView 
{
	public Sequence handSeq = null;
	public UIProgressBar HandTween;

	public GameObject TouchStartButton;

	public override void OnEnter(object parm,System.Action enterFinish = null)
	{
		base.OnEnter(parm,enterFinish);

        UIEventListener.Get(TouchStartButton).onPress += StartLevelGame;

		PlayHandTween();
	}

	public override void OnExit(object parm, System.Action exitFinish = null)
	{
		base.OnExit(parm, exitFinish);

		if (handSeq != null) {
			handSeq.Kill ();
			handSeq = null;
		}
	}

	private void PlayHandTween()
	{
		float min = 0.2f;
		float middle = 0.8f;
		float duration = 1.0f;

		// The old sequence is killed first so that restarting does not run two loops.
		if (handSeq != null) {
			handSeq.Kill ();
			handSeq = null;
		}
		
		// The bar goes to 0.2 in 1 s, then to 0.8 in 1 s, and OnComplete restarts the loop
		// forever.
		handSeq = DOTween.Sequence ().
			Append( DOTween.To(()=>HandTween.value,x=>HandTween.value = x,min,duration)).
			Append (DOTween.To(()=>HandTween.value,x=>HandTween.value = x,middle,duration)).
				OnComplete(()=>
				{
				    PlayHandTween();
				});
	}

	public void StartLevelGame(GameObject go,bool isPress)
	{
		if (!isPress)
			return;
        // The tutorial starts before this screen closes and the game HUD opens.
        SingletonUnity<GuideManager>.Instance.StartGuide();
        CloseUI(()=>{
			SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GameMenuUIRoot, null, null);
		});
	}

	/// <summary>
	/// Ignored: the run starts only from the tap, so closing the guide would leave no run.
	/// </summary>
	public override void Back(object parm = null, System.Action closeFinish = null)
	{
	}
}
