/*
 * Keeps a row of actor-selection buttons in step with the scene's active actor. Start maps child
 * Buttons to actors by matching each button's GameObject name to an Actor.Name, subscribes to
 * SceneManager.ActorChanged, then announces itself through SetupCompleteEvent. A click goes
 * through SelectActorButton, which plays a sound and raises ActorChangeEvent. When the scene
 * reports the change back, MarkActorButtonActive restyles every mapped button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActorMenuController : MonoBehaviour, IActorMenu
{
    public UISoundManager soundManager;
    /// <summary>
    /// A button is added only if its name exactly equals an actor name. Two buttons with the same
    /// name would make Add throw.
    /// </summary>
    private Dictionary<Actor.Name, Button> actorButtons;

    // event handling
    public static event Action<IActorMenu> SetupCompleteEvent;
    public static event Action<Actor.Name> ActorChangeEvent;

    void Start()
    {
        actorButtons = new Dictionary<Actor.Name, Button>();

        Button[] buttons = GetComponentsInChildren<Button>();

        foreach (Actor.Name a in Actor.allActors)
        {
            foreach (Button b in buttons)
            {
                if (a.ToString() == b.name)
                {
                    actorButtons.Add(a, b);
                }
            }
        }

        // This subscription comes before SetupCompleteEvent is raised. The scene's handler
        // activates the first actor at once, and that ActorChanged call is what sets the first
        // highlight.
        SceneManager.ActorChanged += HandleActorChanged;

        if (SetupCompleteEvent != null)
        {
            SetupCompleteEvent(this);
        }
    }

    public void SetActorButtonsVisibility(bool visible)
    {
        gameObject.SetActive(visible);
    }

    public void SelectAchim()
    {
        SelectActorButton(Actor.Name.Achim);
    }

    public void SelectJan()
    {
        SelectActorButton(Actor.Name.Jan);
    }

    public void SelectMai()
    {
        SelectActorButton(Actor.Name.Mai);
    }

    public void SelectMelissa()
    {
        SelectActorButton(Actor.Name.Melissa);
    }

    private void SelectActorButton(Actor.Name name)
    {
        if (soundManager != null)
        {
            soundManager.PlayButtonSound();
        }

        ActivateActorButton(name);
    }

    private void ActivateActorButton(Actor.Name name)
    {
        if (ActorChangeEvent != null)
        {
            ActorChangeEvent(name);
        }
    }

    private void HandleActorChanged(Actor actor)
    {
        MarkActorButtonActive(actor.actorName);
    }

    /// <summary>
    /// Example with Jan and Mai in the scene and Jan active: Jan gets opacity 1 and a disabled
    /// button, Mai gets 0.5 and an enabled one, and an absent actor gets 0 and is disabled. With
    /// only one actor present, every button ends at opacity 0.
    /// </summary>
    private void MarkActorButtonActive(Actor.Name name, float opacityActive = 1f, float opacityInactive = 0.5f)
    {
        bool enabled;
        float targetOpacity;

        foreach (KeyValuePair<Actor.Name, Button> a in actorButtons)
        {
			enabled = (SceneManager.availableActors.Count > 1) && SceneManager.availableActors.Contains(a.Key) ? true : false;
            targetOpacity = a.Key == name ? opacityActive : opacityInactive;
            targetOpacity = enabled ? targetOpacity : 0f;

            SetImageOpacity(a.Value.image, targetOpacity);

            a.Value.enabled = enabled && (targetOpacity != opacityActive);
        }
    }

    private void SetImageOpacity(Image img, float opacity = 0.5f)
    {
        if (img != null)
        {
            Color col = img.color;
            col.a = opacity;

            img.color = col;
        }
    }

    void OnDestroy()
    {
        // The event is static, so the handler must be removed here or it keeps calling into this
        // destroyed menu.
        SceneManager.ActorChanged -= HandleActorChanged;
        actorButtons.Clear();
    }
}
