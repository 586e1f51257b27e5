/*
 * Arranges a row of Transforms as a carousel: the selected element slides to x 0 at full size and
 * z -1, and the others shrink to half size and line up on either side at z 0.
 * setCurrentElementIndex must run first, because it is the only place elementsSize is read from
 * elements. After that, gotoNext, gotoPrev and gotoThisElement change the index and call display,
 * which starts the iTween moves. canMove is cleared whenever an animation starts and is restored
 * by the hasMoved callback; it only stops the edge bounce from replaying while a move is still
 * running.
 */
using UnityEngine;

public class Carroussel : MonoBehaviour 
{
	public Transform[] elements;
	private int elementsSize;
	private int currentElement;
	private int currentElementOld;
	/// <summary>
	/// Distance from the centre to the nearest side element; each element further out adds 0.6 of
	/// this.
	/// </summary>
	public float marginRight = 250.0f;
	private bool canMove		= true;
	private float speed 		= 0.4f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void setCurrentElementIndex(int pIndex)
	{
		// Resetting currentElementOld to 0 makes display shrink element 0 whenever pIndex is not
		// 0. pIndex must lie within 0..elements.Length-1, or display indexes out of range.
		elementsSize		= elements.Length;
		currentElement		= 0;
		currentElementOld 	= currentElement;
		currentElement		= pIndex;
		display();
		
		Transform tmpElement;
		
		for(int i = 0; i < elementsSize; i++)
		{
			if(i != currentElement)
			{
				tmpElement 	= elements[i];
				iTween.ScaleTo(tmpElement.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", speed));
			}
		}
	}
	
	public void gotoNext()
	{
		if(currentElement < (elementsSize - 1))
		{
			currentElementOld = currentElement;
			currentElement++;
			display();
		}
		else if(canMove)
		{
			displayCantGoNext();
		}
	}
	
	public void gotoPrev()
	{
		if(currentElement >= 1)
		{
			currentElementOld = currentElement;
			currentElement--;
			display();
		}
		else if(canMove)
		{
			displayCantGoPrev();
		}
	}
	
	public void gotoThisElement(Transform pElement)
	{
		currentElementOld = currentElement;
		// If pElement is not in the array, the index stays unchanged and display replays the
		// current element without shrinking anything.
		for(int i = 0; i < elementsSize; i++)
		{
			if(elements[i] == pElement)
			{
				currentElement = i;
				break;
			}
		}
		display();
	}
	
	public int getCurrentElementIndex()
	{
		return currentElement;
	}
	
	public Transform getCurrentElement()
	{
		return elements[currentElement];
	}
	
	public Transform[] getElements()
	{
		return elements;
	}
	
	/// <summary>
	/// elementsSize is not updated here, so call setCurrentElementIndex afterwards.
	/// </summary>
	public void setElements(Transform[] pElements)
	{
		elements = pElements;
	}
	
	/// <summary>
	/// iTween calls this by its name string through "oncomplete", so renaming it silently breaks
	/// the unlock.
	/// </summary>
	public void hasMoved()
	{
		canMove = true;
	}
	
	public void display()
	{
		canMove = false;
		
		Transform tmpElement = elements[currentElement];
		iTween.MoveTo(tmpElement.gameObject, iTween.Hash("x", 0, "z", -1, "time", speed, "oncomplete", "hasMoved", "onCompleteTarget", gameObject, "easetype", "EaseOutBack"));
		iTween.ScaleTo(tmpElement.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f , "time", speed, "easetype", "EaseOutBack"));

		if(currentElement != currentElementOld)
		{
			Transform tmpElementOld = elements[currentElementOld];
			iTween.ScaleTo(tmpElementOld.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f,"time", speed));
		}
		
		Transform elementT;
		float newX;
		float incX = marginRight * 0.6f;
		
		for(int i = 0; i < elementsSize; i++)
		{
			if(i != currentElement)
			{
				newX = 0;
				if(i < currentElement)
				{
					// With marginRight 250 (incX 150) and currentElement 2, element 1 goes to -250
					// and element 0 to -400. On the other side, element 3 goes to 250 and element
					// 4 to 400.
					newX = -marginRight + (i + 1 - currentElement) * incX;
				}
				else
				{
					newX = marginRight + (i - 1 - currentElement) * incX;
				}
				
				elementT 	= elements[i];
				iTween.MoveTo(elementT.gameObject, iTween.Hash("x", newX, "z", 0, "time", speed, "easetype", "EaseOutBack"));
			}
		}
	}
	
	public void displayCantGoNext()
	{
		canMove = false;
		
		for(int i = 0; i < elementsSize; i++)
		{
			// MoveFrom starts each element 100 units to the left and eases it back to where it is,
			// giving a short nudge at the end of the list.
			iTween.MoveFrom(elements[i].gameObject, iTween.Hash("x", elements[i].position.x - 100.0f, "time", 0.5f, "easetype", "EaseOutBack", "oncomplete", "hasMoved", "onCompleteTarget", gameObject));
		}
	}
	
	public void displayCantGoPrev()
	{
		canMove = false;
		
		for(int i = 0; i < elementsSize; i++)
		{
			iTween.MoveFrom(elements[i].gameObject, iTween.Hash("x", elements[i].position.x + 100.0f, "time", 0.5f, "easetype", "EaseOutBack", "oncomplete", "hasMoved", "onCompleteTarget", gameObject));
		}
	}	
}
