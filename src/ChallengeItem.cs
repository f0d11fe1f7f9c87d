using UnityEngine;

/// <summary>
/// One row of the challenge list. ChallengeMenuUIRoot fills the labels and sprites, binds the
/// start button to ChooseChallengeWithIndex(ID) and sets the finish toggle from the saved state.
/// </summary>
public class ChallengeItem : MonoBehaviour
{
    [HideInInspector]
    public int ID;

    public UILabel ChallengeIndex;
    public UILabel ChallengeName;
    public UILabel ModeLabel;
    public UILabel ModeDivideLabel;

    public UISprite ModeSprite;
    public UISprite FinishSprite;
    public UISprite UnFinishSprite;

    public UIToggle ChallengeFinishToggle;

    public UIButton ChallengeStart;
}
