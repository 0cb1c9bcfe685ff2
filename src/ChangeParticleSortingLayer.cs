/*
 * Puts this object's renderer, or the first one found in its children, on the "Foreground" sorting
 * layer and derives its sorting order from the object's height, both on Start and on every enable.
 */
using UnityEngine;

public class ChangeParticleSortingLayer : MonoBehaviour {
	
	protected Renderer mRenderer;
	public int sortingOrder = 200;
	public bool useYBasedOrder = true;

	void Awake()
	{
		if( mRenderer == null )
		{
			if( gameObject.GetComponent<Renderer>() != null )
			{
				mRenderer = gameObject.GetComponent<Renderer>();
			}
			else
			{
				mRenderer = base.GetComponentInChildren<Renderer>();
			}
		}
	}

	// Use this for initialization
	void Start () {
		mRenderer.sortingLayerName = "Foreground";
		if( useYBasedOrder )
		{
			// Lower objects draw in front. For example, y 1.5 gives (int)(-150) + 200 = 50 and y
			// -1 gives 300; the int cast truncates toward zero.
			mRenderer.sortingOrder = (int)( transform.position.y * -100 ) + sortingOrder;
		}
		else
		{
			mRenderer.sortingOrder = (int)( transform.position.y ) + sortingOrder;
		}
	}
	
	void OnEnable()
	{
		mRenderer.sortingLayerName = "Foreground";
		if( useYBasedOrder )
		{
			mRenderer.sortingOrder = (int)( transform.position.y * -100 ) + sortingOrder;
		}
		else
		{
			mRenderer.sortingOrder = (int)( transform.position.y ) + sortingOrder;
		}
	}
}
