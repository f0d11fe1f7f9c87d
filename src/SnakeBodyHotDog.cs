/*
 * A snake body whose expedite and normal display switches do nothing.
 */
using UnityEngine;
using DG.Tweening;

public class SnakeBodyHotDog : SnakeBody
{
    public override void ShowExpedite()
    {

    }

    public override void ShowNormal()
    {

    }
}
