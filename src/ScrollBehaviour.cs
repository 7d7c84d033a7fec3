/*
 * Scrolls the texture of one of the renderer's materials by moving its UV offset at a constant
 * rate each frame.
 */
using UnityEngine;

public class ScrollBehaviour : MonoBehaviour
{
	public int materialIndex;
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string textureName = "_MainTex";
	
	Vector2 uvOffset = Vector2.zero;
	
	void LateUpdate() 
	{
		// The offset keeps accumulating while the renderer is disabled, so scrolling resumes where
		// it would have reached.
		uvOffset += (uvAnimationRate * Time.deltaTime);
		if( renderer.enabled ) 
		{
			renderer.materials[materialIndex].SetTextureOffset( textureName, uvOffset );
		}
	}
}
