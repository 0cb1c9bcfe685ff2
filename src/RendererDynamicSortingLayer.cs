/*
 * Sets the mesh renderer's sorting order from its world y: at start, on becoming visible, and
 * every frame while visible and movable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RendererDynamicSortingLayer : MonoBehaviour {
	public float yPositionMultiplyValue = -10.0f;
	public SortingLayer sortingLayer;

	protected MeshRenderer mRenderer;
	protected bool mUpdateSortingLayerOn = false;

	public bool isMovable = true;

	// Use this for initialization
	void Awake () {
		
	}
	
	void Start () 
	{
		saveRenderer();

		updateSortingLayer();
	}

	void OnBecameVisible()
	{
		mUpdateSortingLayerOn = isMovable;
		updateSortingLayer();
	}

	void OnBecameInvisible() 
	{
		mUpdateSortingLayerOn = false;
	}

	void LateUpdate()
	{
		if (mUpdateSortingLayerOn)
			updateSortingLayer();
	}


	public void saveRenderer()
	{
		mRenderer = gameObject.GetComponent<MeshRenderer>();
	}

	protected void updateSortingLayer()
	{
		// Example: y 1.25 times -10 gives -12.5, truncated to -12, so objects lower on screen get
		// higher orders and draw on top.
		mRenderer.sortingOrder = (int)(transform.position.y * yPositionMultiplyValue);
	}
}
