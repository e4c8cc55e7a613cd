/*
 * A usable switch that runs the inherited exit check when it is used rather than when actors
 * enter, because both trigger callbacks are overridden with empty bodies. If the check fails and a
 * deny conversation is set, that conversation is activated 0.1 seconds later through a coroutine.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// EXPERIMENTAL: A switch which leads to level exit.
/// </summary>
public class ExitSwitch : Trigger, ISwitch
{
    #region Public properties
    public SwitchTriggeredConversation denyConversation;
    #endregion

    #region private members
    private ISwitchListener _denyConversation;
    #endregion

    #region Unity callbacks
    protected override void Awake()
    {
        base.Awake();

        if (denyConversation != null)
        {
            _denyConversation = denyConversation;
        }
    }
    #endregion

    #region implementation of ISwitch
    public void Use(Actor actor)
    {
        Debug.Log("attempt to use");
        // ExecuteAction returns false when keys are missing, which is the only case that starts
        // the deny conversation.
        if (!ExecuteAction() && _denyConversation != null)
        {
            StartCoroutine(StartConversation());
        }
    }

    IEnumerator StartConversation()
    {
        yield return new WaitForSeconds(.1f);
        _denyConversation.Activate();
    }
    #endregion

    #region inheritance
    protected override void OnTriggerEnter2D(Collider2D other){ 
    }

    protected override void OnTriggerExit2D(Collider2D other){
    }
    #endregion
}
