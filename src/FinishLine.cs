/*
 * A pooled finish-line trigger. On each enable it reactivates its listed objects. When a collider
 * tagged SnakeHead enters, it hides them, plays the level-win sound at half volume and finishes
 * the level.
 */
using UnityEngine;

public class FinishLine : PoolInstance
{
    public GameObject[] needDisableGO;

    private void OnEnable()
    {
        for (int i = 0; i < needDisableGO.Length; i++)
        {
            needDisableGO[i].SetActive(true);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("SnakeHead"))
        {
            for (int i = 0; i < needDisableGO.Length; i++)
            {
                needDisableGO[i].SetActive(false);
            }
            SingletonUnity<Audio.AudioManager>.Instance.PlaySoundEffect(Audio.SoundType.LevelWin, 0.5f);
            SingletonUnity<LevelManager>.Instance.FinishLevel();
        }
    }
}
