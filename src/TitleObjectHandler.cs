using UnityEngine;

/// <summary>
/// Shows or hides the objects of the title screen.
/// </summary>
public class TitleObjectHandler : MonoBehaviour
{
	public GameObject[] titleObjects;

	public void showTitleObjects(bool show_)
	{
		for (int i = 0; i < titleObjects.Length; i++)
		{
			titleObjects[i].SetActive(show_);
		}
	}
}
