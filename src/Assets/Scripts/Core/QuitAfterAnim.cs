/*
 * Disables this GameObject's Animator when AnimationEnd is called, which stops it updating.
 */
using UnityEngine;

public class QuitAfterAnim : MonoBehaviour
{
    private Animator _animator;

    private void Start()
    {
        _animator = GetComponent<Animator>();
    }

    public void AnimationEnd()
    {
        _animator.enabled = false;
    }
}
