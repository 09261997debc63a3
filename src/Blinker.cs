/*
 * Cycles the attached Text's color through a serialized gradient, sampled by a timer that keeps
 * looping over the blink time.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class Blinker : MonoBehaviour 
{
    private Text m_Text;

    private float m_Timer = 0f;

    [SerializeField]
    private Gradient m_BlinkGradient;

    [SerializeField]
    private float m_BlinkTime = 1f;

	 private void Start () 
    {
        m_Text = this.GetComponent<Text>();
	}

     private void Update () 
     {
         var color = m_BlinkGradient.Evaluate(m_Timer / m_BlinkTime);
         m_Text.color = color;

         // The timer can overshoot the blink time by one frame before it wraps back to zero.
         m_Timer = m_Timer > m_BlinkTime ? 0f : m_Timer + Time.deltaTime;
    }
}
