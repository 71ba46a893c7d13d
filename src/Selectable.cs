/*
 * Base component whose Select method does nothing unless a subclass overrides it.
 */
using UnityEngine;

public abstract class Selectable : MonoBehaviour
{
    public virtual void Select() {}
}
