/*
 * Displays tutorial text delivered by game events and hides the Text's object when the text is
 * empty. Init binds the text-changed event on every GameEvent, empties the text and hides the
 * object. SetText decides visibility by comparing the new text with String.Empty, then copies the
 * text in.
 */
using UnityEngine;
using UnityEngine.UI;

using Zalronex.HexTactics.Core;
using Zalronex.Core;
using Zalronex.HexTactics.Visuals;
using Zalronex.HexTactics.View;

using System;

public class TutorialText : MonoBehaviour
{
    Text myText;

    private EventBinder m_EventBinder = new EventBinder();

    public void Init(Game game)
    {
        GameRunner gameRunner = Singleton<GameRunner>.GetInstance();

        foreach(GameEvent gameEvent in gameRunner.gameEvents)
        {
            m_EventBinder.Bind(gameEvent.OnTutorialTextChanged, delegate (GameEvent pl) {
                SetText(gameEvent);
            });
        }

        FindMyText();
        myText.text = String.Empty;
        Refresh();
    }

    public void SetText(GameEvent newTextEvent)
    {
        FindMyText();
        // A null text does not equal String.Empty, so it leaves the object active.
        if (newTextEvent.MyTutorialText == String.Empty)
        {
            myText.gameObject.SetActive(false);
        }
        else
        {
            myText.gameObject.SetActive(true);
        }

        myText.text = newTextEvent.MyTutorialText;
    }

    private void FindMyText()
    {
        if(myText == null)
        {
            myText = GetComponent<Text>();
        }
    }

    private void Refresh()
    {
        FindMyText();
        this.gameObject.SetActive(myText.text != String.Empty);
    }

}
