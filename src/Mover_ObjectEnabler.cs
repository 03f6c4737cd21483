/*
 * Calls SetActive(gameObjectState) on a target object each time the linked Mover reaches the
 * chosen extreme, by adding SetObjectState to the Mover's OnBeginningReached list, its
 * OnEndReached list, or both, in Start.
 */
using UnityEngine;

public class Mover_ObjectEnabler : MonoBehaviour
{
    public enum TriggerEvents { OnEndReached, OnBeginningReached, Both };
    public TriggerEvents triggerWhen;
    public Mover moverScript;
    public GameObject gameObjectToEnable;
    public bool gameObjectState;

    void Start()
    {
        if (gameObjectToEnable == null)
        {
            // With no target assigned, this object itself is toggled; the Mover keeps the callback
            // even after this object is deactivated.
            gameObjectToEnable = this.gameObject;
            if (gameObjectToEnable == null)
            {
                return;
            }
        }

        if (moverScript == null)
        {
            // Without a Mover there is nothing to subscribe to, so the component switches itself
            // off.
            this.enabled = false;
            return;
        }

        switch (triggerWhen)
        {
            case TriggerEvents.OnBeginningReached:
                moverScript.OnBeginningReached.Add(SetObjectState);
                break;
            case TriggerEvents.OnEndReached:
                moverScript.OnEndReached.Add(SetObjectState);
                break;
            case TriggerEvents.Both:
                moverScript.OnBeginningReached.Add(SetObjectState);
                moverScript.OnEndReached.Add(SetObjectState);
                break;
        }
    }

    void SetObjectState()
    {
        gameObjectToEnable.SetActive(gameObjectState);
    }
}
