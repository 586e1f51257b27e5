/*
 * Animates an exSpriteFont label so its integer counts toward a target. setText sets the target,
 * FixedUpdate moves the shown value one step each delay seconds and rewrites the label, and
 * setTextDirect jumps to a value at once.
 */
using UnityEngine;

public class IncrementalText : MonoBehaviour
{

    private exSpriteFont ex2dText;
    private float timer;

    public float delay = 0.01f; 

    private int currentValue;
    private int valueToReach;
    private int valueToAdd = 1;

    public AudioSource sound;
    // Use this for initialization
    void Start()
    {
        ex2dText = GetComponent<exSpriteFont>();
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    void FixedUpdate()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else 
        {
            if (valueToReach != currentValue)
            {
                if (Mathf.Abs(currentValue-valueToReach)>10)
                {
                    // Integer division makes each step a tenth of the gap, so it never passes the
                    // target. From 0 toward 250 the steps are 25, 22 and 20, and a gap of 10 or
                    // less moves by 1.
                    valueToAdd = Mathf.Abs(currentValue - valueToReach) / 10;

                }
                else
                {
                    valueToAdd = 1;
                }


                if (valueToReach > currentValue)
                {
                    currentValue += valueToAdd;
                    ex2dText.text = currentValue.ToString();
                    if (sound != null)
                    {
                        // Only increases play the sound.
                        sound.Play();
                    }
                }
                else if (valueToReach < currentValue)
                {
                    currentValue -= valueToAdd;
                    ex2dText.text = currentValue.ToString();
                }
                timer = delay;
            }

        }

    }

    public void setText(int pValue)
    {
        valueToReach = pValue;
    }

    public void setTextDirect(int pValue)
    {
        currentValue = pValue;
        valueToReach = pValue;

        // Start may not have run yet when this is called, so the component is fetched here.
        if(ex2dText == null)
        {
            ex2dText = this.GetComponent<exSpriteFont>();
        }
        ex2dText.text = currentValue.ToString();
    }
} 
