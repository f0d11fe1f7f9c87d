/*
 * Attack plays the assigned particle system each time it is called.
 */
using UnityEngine;
using MonsterLove.StateMachine;

public class SVB_Effect_SausageSquashAttack : MonoBehaviour
{

    public ParticleSystem ps;

    public void Attack()
    {
        ps.Play();
    }
}
