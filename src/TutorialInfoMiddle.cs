/*
 * Shows a tutorial image in the middle of the screen whenever a game event supplies a new sprite,
 * and hides it when the sprite is null. Init binds the middle sprite-changed event on every
 * GameEvent from the GameRunner, then clears the image and hides the object. SetSprite later
 * installs the event's sprite and switches the image's object on or off. The Image is found lazily
 * by FindMyImage.
 */
using UnityEngine;
using UnityEngine.UI;

using Zalronex.HexTactics.Core;
using Zalronex.Core;
using Zalronex.HexTactics.Visuals;
using Zalronex.HexTactics.View;


public class TutorialInfoMiddle : MonoBehaviour
{
    Image myImage;

    private EventBinder m_EventBinder = new EventBinder();

    public void Init(Game game)
    {
        GameRunner gameRunner = Singleton<GameRunner>.GetInstance();

        foreach (GameEvent gameEvent in gameRunner.gameEvents)
        {
            // The handler uses the captured loop variable gameEvent rather than its pl argument.
            m_EventBinder.Bind(gameEvent.OnTutorialInfoMiddleSpriteChanged, delegate (GameEvent pl) {
                SetSprite(gameEvent);
            });
        }

        FindMyImage();
        myImage.sprite = null;
        // The sprite is null at this point, so Refresh hides the object.
        Refresh();
    }

    public void SetSprite(GameEvent gameEvent)
    {
        FindMyImage();
        if(gameEvent.MyTutorialInfoMiddleSprite == null)
        {
            myImage.gameObject.SetActive(false);
        }
        else
        {
            myImage.gameObject.SetActive(true);
        }

        myImage.sprite = gameEvent.MyTutorialInfoMiddleSprite;
    }

    private void FindMyImage()
    {
        if(myImage == null)
        {
            myImage = GetComponent<Image>();
        }
    }

    private void Refresh()
    {
        FindMyImage();
        this.gameObject.SetActive(myImage.sprite != null);
    }

}
