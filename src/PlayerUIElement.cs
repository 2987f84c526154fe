/*
 * A player icon built on TileUIElement that adds a team value and eye expressions. Each emote
 * swaps the eyes to one entry of the assigned emotion list. Leaning moves the icon slightly toward
 * a point, measured from its stored rest position.
 */
using UnityEngine;

using DG.Tweening;

public class PlayerUIElement : TileUIElement
{
    PlayerType playerType = PlayerType.NULL;

    public Eyes eyes;
    public EyeEmotionList eyeEmotionList;
    // Start is called before the first frame update
    void Start()
    {
        // The trail starts disabled.
        this.GetComponent<TrailRenderer>().enabled = false;
    }
    public PlayerType GetPlayerType()
    {
        return playerType;
    }
    public void SetPlayerType(PlayerMove player)
    {
        playerType = player.playerType;
    }

    public Eyes GetEyes()
    {
        return eyes;
    }
    /// <summary>
    /// Moves 0.15 units from originalPos toward the target over a random 0.1 to 0.75 seconds.
    /// </summary>
    public void LeanTowardsTarget(Vector2 target)
    {
        Vector2 difference = target - (Vector2)originalPos;
        difference.Normalize();
        this.transform.DOLocalMove((Vector2)originalPos + difference * 0.15f, Random.Range(0.1f, 0.75f));
    }

    public void ResetLean()
    {
        // Target and origin are equal here, so the normalized difference is zero and the icon
        // tweens back to originalPos.
        LeanTowardsTarget(originalPos);
    }
    public void NeutralEmote()
    {
        eyes.SwitchEyeType(eyeEmotionList.Neutral);
    }
    public void AngryEmote()
    {
        eyes.SwitchEyeType(eyeEmotionList.Angry);
    }
    public void HappyEmote()
    {
        eyes.SwitchEyeType(eyeEmotionList.Happy);
    }
    public void VictoryEmote()
    {
        eyes.SwitchEyeType(eyeEmotionList.Happy);
        // Victory adds one full spin over half a second.
        this.transform.DORotate(new Vector3(0,0,360), 0.5f, RotateMode.FastBeyond360);
    }
    public void SadEmote()
    {
        eyes.SwitchEyeType(eyeEmotionList.Sad);
    }
}
