/*
 * Base for objects that enemies can strike; subclasses decide what TakeHit does.
 */
using UnityEngine;

public abstract class Targetable : MonoBehaviour
{
    public abstract void TakeHit();
}
