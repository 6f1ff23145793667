using UnityEngine;

public class ArrowPanelAnimation : MonoBehaviour
{
	public bool StartAnimation = true;

	public float AnimationSpeed= 1.0f;

	public bool ToLeft = false;
	public float offset;

	public bool backward;

	public bool front;

	public int indexValue;

	// Update is called once per frame
	void Update () 
	{

		{
			
		// indexValue must be a valid material slot. The axis that is not scrolled is taken from
		// the first material. front scrolls V and otherwise U. backward and ToLeft reverse the
		// direction. The offset wraps at 10, as a repeating texture shows the same there.
		offset = Time.time * AnimationSpeed % 10;
			if (front) 
			{
				if (backward)
					offset*=-1;
				GetComponent<Renderer> ().materials[indexValue].mainTextureOffset = new Vector2 (GetComponent<Renderer> ().material.mainTextureOffset.x, offset);
				if(offset>=10 || offset<=-10)
				{
					offset=0;
				}

			}else
			{
				if (ToLeft)
					offset*=-1;
				GetComponent<Renderer> ().materials[indexValue].mainTextureOffset = new Vector2 (offset, GetComponent<Renderer> ().material.mainTextureOffset.y);

				if(offset>=10 || offset<=-10)
				{
					offset=0;
				}

			}

		}
	}
}
