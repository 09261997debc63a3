/*
 * Fades a tutorial overlay image in from fully transparent when a fade-start event arrives. Init
 * binds that event on every GameEvent, clears the sprite and hides the object. StartFade
 * reactivates the object and runs the FadeTo coroutine with the event's target opacity and
 * duration. The image keeps its final alpha when the coroutine ends.
 */
using UnityEngine;
using UnityEngine.UI;

using Zalronex.HexTactics.Core;
using Zalronex.Core;
using Zalronex.HexTactics.Visuals;
using Zalronex.HexTactics.View;

using System.Collections;
using System.Collections.Generic;

public class TutorialInfoFade : MonoBehaviour
{
    Image myImage;

    private EventBinder m_EventBinder = new EventBinder();

    public void Init(Game game)
    {
        GameRunner gameRunner = Singleton<GameRunner>.GetInstance();

        foreach (GameEvent gameEvent in gameRunner.gameEvents)
        {
            m_EventBinder.Bind(gameEvent.OnTutorialInfoFadeStart, delegate (GameEvent pl) {
                StartFade(gameEvent);
            });
        }

        FindMyImage();
        myImage.sprite = null;
        this.gameObject.SetActive(false);
    }

    public void StartFade(GameEvent gameEvent)
    {
        FindMyImage();
        // The object is activated before StartCoroutine because Unity cannot start a coroutine on
        // an inactive GameObject.
        this.gameObject.SetActive(true);

        StartCoroutine(FadeTo(gameEvent.TutorialInfoFadeOpacity, gameEvent.TutorialInfoFadeDuration));
    }

    private void FindMyImage()
    {
        if (myImage == null)
        {
            myImage = GetComponent<Image>();
        }
    }

    private IEnumerator FadeTo(float opacity, float duration)
    {
        // Color is a struct, so the local copy is edited and then written back for each change to
        // take effect.
        var myImageColor = myImage.color;
        myImageColor.a = 0.0f;
        myImage.color = myImageColor;

        var tm = 0.0f;
        while (tm < duration)
        {
            // With opacity 0.8 and duration 2 s, at 1 s the ratio is 0.5 and alpha is 0.4. With a
            // zero duration the loop is skipped and alpha is set to the opacity at once.
            var ratio = tm / duration;
            myImageColor.a = opacity * ratio;
            myImage.color = myImageColor;
            // Time advances only after the alpha is applied, so the first frame of a fade always
            // shows alpha 0.
            tm += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        myImageColor.a = opacity;
        myImage.color = myImageColor;
        yield return null;
    }
}
