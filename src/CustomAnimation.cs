/*
 * Tweens one axis of this object's position, rotation or scale with DOTween, between the value it
 * had at Start and finalValue. Start records that starting value for the chosen axis and, if
 * playOnStart is set, begins the forward leg. PlayAnimation and PlayReverse set the reversing flag
 * and pass their target to Play. Play starts the matching tween, and when the tween completes it
 * raises onCompleteAction and then calls CheckLooping. With looping on, CheckLooping starts the
 * opposite leg each time, so the object moves back and forth with no end.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// Only one instance is allowed per GameObject, so each object animates a single axis through this
/// component.
/// </summary>
[DisallowMultipleComponent]
public class CustomAnimation : MonoBehaviour
{

    [Header("Need Any Version of DoTween ")]
    public AnimationType animType;
    public Ease easeType = Ease.Linear;
    /// <summary>
    /// finalValue uses the units of the chosen property: units for moves, degrees for rotations and
    /// a scale factor for scales. duration is the length of one leg, so a full looping cycle takes
    /// twice as long.
    /// </summary>
    public float finalValue, duration;
    public bool playOnStart;
    public bool looping;
    /// <summary>
    /// This is true while the tween toward initialValue runs. CheckLooping reads it to decide which
    /// leg comes next.
    /// </summary>
    bool reversing;
    /// <summary>
    /// Raised at the end of every leg, both forward and reverse, before the next looping leg
    /// starts.
    /// </summary>
    public UnityEvent onCompleteAction;
    /// <summary>
    /// Captured once in Start. Until then it holds the float default of 0, so a PlayReverse called
    /// before Start tweens toward 0.
    /// </summary>
    float initialValue;
    void Start()
    {
        // Clears the static flag on this object so it is not treated as static while its transform
        // is animated.
        gameObject.isStatic = false;
        // Each case stores the current value of the chosen axis before any tween runs, so a
        // reverse leg returns to the pose placed in the scene. Rotation cases read Euler angles as
        // Unity reports them, in the 0 to 360 range: an angle authored as -30 is stored as 330.
        switch (animType)
        {
            // With None, nothing plays even when playOnStart is set.
            case AnimationType.None:
                Debug.Log("Animation Not Assigned");
                break;
            case AnimationType.LocalMoveX:
                initialValue = transform.localPosition.x;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.LocalMoveY:
                initialValue = transform.localPosition.y;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.LocalMoveZ:
                initialValue = transform.localPosition.z;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.MoveX:
                initialValue = transform.position.x;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.MoveY:
                initialValue = transform.position.y;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.MoveZ:
                initialValue = transform.position.z;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.LocalRotateX:
                initialValue = transform.localEulerAngles.x;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.LocalRotateY:
                initialValue = transform.localEulerAngles.y;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.LocalRotateZ:
                initialValue = transform.localEulerAngles.z;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.RotateX:
                initialValue = transform.eulerAngles.x;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.RotateY:
                initialValue = transform.eulerAngles.y;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.RotateZ:
                initialValue = transform.eulerAngles.z;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.ScaleX:
                initialValue = transform.localScale.x;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.ScaleY:
                initialValue = transform.localScale.y;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            case AnimationType.ScaleZ:
                initialValue = transform.localScale.z;
                if (playOnStart)
                {
                    PlayAnimation();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Starts the forward leg toward finalValue. It is public so UI events or other scripts can
    /// trigger it, and it is what playOnStart calls.
    /// </summary>
    public void PlayAnimation()
    {
        reversing = false;
        Play(finalValue, duration);
    }

    /// <summary>
    /// Starts the reverse leg back toward the value recorded in Start.
    /// </summary>
    public void PlayReverse()
    {
        reversing = true;
        Play(initialValue, duration);
    }

    /// <summary>
    /// Every case chains the same ease and the same completion callback, so adding a new axis means
    /// repeating that chain.
    /// </summary>
    void Play(float value, float timeDuration)
    {
        switch (animType)
        {
            case AnimationType.None:
                Debug.Log("Animation Type Not Set");
                break;
            case AnimationType.LocalMoveX:
                // Snapping is off, so positions pass through fractional values instead of jumping
                // to whole units.
                transform.DOLocalMoveX(value, timeDuration, false).SetEase(easeType).OnComplete(() =>
                {
                    // The event runs before CheckLooping, so listeners see this leg finish before
                    // the next leg begins.
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            case AnimationType.LocalMoveY:
                transform.DOLocalMoveY(value, timeDuration, false).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            case AnimationType.LocalMoveZ:
                transform.DOLocalMoveZ(value, timeDuration, false).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            case AnimationType.MoveX:
                transform.DOMoveX(value, timeDuration, false).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            case AnimationType.MoveY:
                transform.DOMoveY(value, timeDuration, false).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            case AnimationType.MoveZ:
                transform.DOMoveZ(value, timeDuration, false).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            case AnimationType.LocalRotateX:
                // Only the chosen axis is replaced; the other two Euler components keep their
                // current local values. RotateMode.Fast takes the shortest path, so going from 0
                // to 270 turns through -90 instead of +270.
                transform.DOLocalRotate(new Vector3(value, transform.localEulerAngles.y, transform.localEulerAngles.z), timeDuration, RotateMode.Fast).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            case AnimationType.LocalRotateY:
                transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, value, transform.localEulerAngles.z), timeDuration, RotateMode.Fast).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            case AnimationType.LocalRotateZ:
                transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, value), timeDuration, RotateMode.Fast).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            // This is the world-space version, built from eulerAngles instead of localEulerAngles.
            case AnimationType.RotateX:
                transform.DORotate(new Vector3(value, transform.eulerAngles.y, transform.eulerAngles.z), timeDuration, RotateMode.Fast).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            case AnimationType.RotateY:

                transform.DORotate(new Vector3(transform.eulerAngles.x, value, transform.eulerAngles.z), timeDuration, RotateMode.Fast).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            case AnimationType.RotateZ:
                transform.DORotate(new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, value), timeDuration, RotateMode.Fast).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            case AnimationType.ScaleX:
                // Scale tweens take no snapping argument. They change only the named axis of
                // localScale.
                transform.DOScaleX(value, timeDuration).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            case AnimationType.ScaleY:
                transform.DOScaleY(value, timeDuration).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            case AnimationType.ScaleZ:
                transform.DOScaleZ(value, timeDuration).SetEase(easeType).OnComplete(() =>
                {
                    if (onCompleteAction != null)
                        onCompleteAction.Invoke();

                    CheckLooping();
                });
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Alternates the legs while looping is true. Example: start value 0, finalValue 5, duration 2
    /// gives 0→5 over 2 s, then 5→0 over 2 s, then repeats. Clearing looping lets the current leg
    /// finish and then stops.
    /// </summary>
    void CheckLooping()
    {
        if (looping)
        {
            if (reversing)
            {
                PlayAnimation();
            }
            else
            {
                PlayReverse();
            }
        }
    }

}
