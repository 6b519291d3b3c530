/*
 * Fades in a minimap overlay: an NGUI panel, a map renderer and every object tagged "Minimap". For
 * game types other than rally, NASCAR and F1, Start makes them all transparent, and after a
 * half-second delay Update raises their alpha by 0.05 each frame until the panel reaches 1, then
 * holds everything at full opacity. For those three types, Update waits the same delay, then
 * repeats the tag lookup each frame until objects exist, switches them on and makes them and the
 * map opaque. Start fills the shared playersMaterials array that Update then reads.
 */
using UnityEngine;

public class F1TweenFade : MonoBehaviour {

	public GameObject mapMaterial;
	public GameObject[] playersMaterials;
	/// <summary>
	/// Counts seconds since Start and is never reset, so once it passes delaySeconds the fade steps
	/// run on every later frame.
	/// </summary>
	private float timer;
	private float delaySeconds = 0.5f;
	private Color auxColor;

	void Start () 
	{
		timer = 0;
		if(GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR && GameMaster.Instance.gameType != GameType.F1){
			GetComponent<UIPanel>().alpha = 0;
			if(mapMaterial.activeSelf)
			{
				auxColor = mapMaterial.GetComponent<Renderer>().material.color;
				auxColor.a = 0;
				mapMaterial.GetComponent<Renderer>().material.color = auxColor;
			}
			
			// Overwrites any array assigned in the inspector, and Update reuses this snapshot, so
			// tagged objects that appear after Start are not faded.
			playersMaterials = GameObject.FindGameObjectsWithTag("Minimap");
			for (int i = 0; i < playersMaterials.Length; i++) 
			{
					auxColor = playersMaterials[i].GetComponent<Renderer>().material.color;
					auxColor.a = 0;
					playersMaterials[i].GetComponent<Renderer>().material.color = auxColor;
			}


		}else{
			// Null marks the lookup as still pending; Update fills the array once tagged objects
			// can be found.
			playersMaterials = null;
		}
	}
	
	void Update () 
	{
		timer += Time.deltaTime;

		if(GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR && GameMaster.Instance.gameType != GameType.F1){
			if(timer >= delaySeconds)
			{
				// The panel's alpha drives the fade; at 0.05 per frame it goes from 0 to 1 in
				// about 20 frames, with the materials stepped alongside it.
				if(GetComponent<UIPanel>().alpha < 1)
				{
					if(mapMaterial.activeSelf)
					{
						auxColor = mapMaterial.GetComponent<Renderer>().material.color;
						auxColor.a += 0.05f;
						mapMaterial.GetComponent<Renderer>().material.color = auxColor;
					}
					for (int i = 0; i < playersMaterials.Length; i++) 
					{
							auxColor = playersMaterials[i].GetComponent<Renderer>().material.color;
							auxColor.a += 0.05f;
							playersMaterials[i].GetComponent<Renderer>().material.color = auxColor;
					}
					GetComponent<UIPanel>().alpha += 0.05f;

				}else{
					if(mapMaterial.activeSelf)
					{
						auxColor = mapMaterial.GetComponent<Renderer>().material.color;
						auxColor.a = 1.0f;
						mapMaterial.GetComponent<Renderer>().material.color = auxColor;
					}
					for (int i = 0; i < playersMaterials.Length; i++) {
						if(playersMaterials[i].gameObject != null)
						{
							auxColor = playersMaterials[i].GetComponent<Renderer>().material.color;
							auxColor.a = 1.0f;
							playersMaterials[i].GetComponent<Renderer>().material.color = auxColor;
						}
					}
					GetComponent<UIPanel>().alpha = 1.0f;
				}
			}

		}else{

			if(timer >= delaySeconds)
			{
				
				// Retries each frame until at least one tagged object is found, then keeps that
				// array.
				if(playersMaterials == null || playersMaterials.Length == 0)
				{
					playersMaterials = GameObject.FindGameObjectsWithTag("Minimap");

					if(playersMaterials != null && playersMaterials.Length > 0)
					{
						for (int i = 0; i < playersMaterials.Length; i++) 
						{
							
								Renderer chechpointrenderer = playersMaterials[i].GetComponent<Renderer>();
								if(chechpointrenderer != null)
								{
									if(chechpointrenderer.gameObject.activeSelf == false)
									{
										chechpointrenderer.gameObject.SetActive(true);
									}
									if(chechpointrenderer.gameObject.GetComponent<MeshRenderer>() != null)
									{
										if(chechpointrenderer.gameObject.GetComponent<MeshRenderer>().enabled == false)
										{
											chechpointrenderer.gameObject.GetComponent<MeshRenderer>().enabled = true;
										}
									}
								}
								
						}
					}
				}

				if(playersMaterials != null && playersMaterials.Length > 0)
				{
				// The tagged objects are only made opaque inside this check, so while the map is
				// missing or inactive they keep their current alpha.
				if(mapMaterial != null && mapMaterial.activeSelf)
				{
					auxColor = mapMaterial.GetComponent<Renderer>().material.color;
					auxColor.a = 1.0f;
					mapMaterial.GetComponent<Renderer>().material.color = auxColor;
					for (int i = 0; i < playersMaterials.Length; i++) 
					{
							auxColor = playersMaterials[i].GetComponent<Renderer>().material.color;
							auxColor.a = 1.0f;
							playersMaterials[i].GetComponent<Renderer>().material.color = auxColor;
					}
				}
			}
			}


		}

	}
}
