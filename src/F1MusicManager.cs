/*
 * Drives a two-row options screen for music and effects volume. Up and down move index between row
 * 0 (music) and row 1 (effects). Left and right step the selected slider by sliderIncrement. Each
 * frame the slider values are pushed into GameMaster, and the selected row's labels and sprites
 * fade up to alpha 1 while the other row fades down toward minAlpha. Settings are saved when the
 * screen is disabled.
 */
using UnityEngine;

public class F1MusicManager : MonoBehaviour
{
	/// <summary>
	/// Step per left or right press, e.g. 0.1 takes a slider from 0 to 1 in ten presses.
	/// </summary>
	public float sliderIncrement = 0.1F;
	public float minAlpha;
	public float speed;
	/// <summary>
	/// Gates all of Update; OnEnable sets it only after the sliders have been loaded from
	/// GameMaster.
	/// </summary>
	private bool canWork;
	/// <summary>
	/// Selected row, kept in 0..1 by the clamps after each up or down press.
	/// </summary>
	private int index;
	
	public UISlider musicSlider;
	public UISlider effectsSlider;
	
	public UILabel[] musicLabels;
	public UISprite[] musicSprites;
	
	public UILabel[] effectsLabels;
	public UISprite[] effectsSprites;
	
	private Color auxColor;

    private MenuManager menuManager;

	void OnEnable()
	{
        // The MenuManager on the root object provides input, sounds and screen changes.
        menuManager = (MenuManager)transform.root.GetComponent<MenuManager>();

		canWork = false;
		musicSlider.value = GameMaster.Instance.musicVolume;
		effectsSlider.value = GameMaster.Instance.effectsVolume;
		canWork = true;
		canSound = true;
	}
	
	/// <summary>
	/// Throttles the cursor sound. ResetSound re-arms it 0.4 s after an up or down sound, or 0.1 s
	/// after a left or right sound.
	/// </summary>
	private bool canSound;
	void ResetSound()
	{
		canSound = true;
	}
	
	void Update () 
	{
		if (canWork)
		{
			GameMaster.Instance.SetVolume(musicSlider.value);
			GameMaster.Instance.SetEffects(effectsSlider.value);
			
			// Input is read only while key slot 1 is open. Each handled press closes it with
			// SetCanUpdateKeys(1, false) and hands Manager_Input._moveButtonTransition to
			// updateKeysAgain.
			if(menuManager.GetCanUpdateKeys(1))
	        {
				if (menuManager.Cancel())
				{
					// Leaves the menu only when the previous screen is a different object from
					// this one.
					if(this.gameObject != menuManager.PrevScreen)
						menuManager.ChangeMenu(menuManager.PrevScreen, true);
	                menuManager.SetCanUpdateKeys(1, false);
	                menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, 1);
	            }
				
				if(menuManager.Down(true))
				{
					if(canSound)
					{
						NGUITools.PlaySound(menuManager.cursorSound, 0.5f);
						canSound = false;
						Invoke("ResetSound", 0.4f);
					}
					
					index++;
					
					if(index > 1)
						index = 1;
					
					menuManager.SetCanUpdateKeys(1, false);
	                menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, 1);
				}
				
				if(menuManager.Up(true))
				{
					if(canSound)
					{
						NGUITools.PlaySound(menuManager.cursorSound, 0.5f);
						canSound = false;
						Invoke("ResetSound", 0.4f);
					}
					
					index--;
					
					if(index < 0)
						index = 0;
					
					menuManager.SetCanUpdateKeys(1, false);
	                menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, 1);
				}
				
				if(menuManager.Left(true))
				{
					switch(index)
					{
						case 0:
							// The click plays at the slider's pre-change volume and is skipped
							// once the slider is already at 0.
							if(musicSlider.value > 0 && canSound)
							{
								NGUITools.PlaySound(menuManager.cursorSound, musicSlider.value);
								canSound = false;
								Invoke("ResetSound", 0.1f);
							}
							
							// Clamps at 0 instead of going negative, e.g. 0.05 with a 0.1 step
							// becomes 0.
							if(musicSlider.value - sliderIncrement >= 0)
								musicSlider.value -= sliderIncrement;
							else
								musicSlider.value = 0;
						
							// The menu's background music follows the slider at once, scaled from
							// its initial volume; the effects row has no such live update.
							menuManager.bgmMainAudioSource.volume = menuManager.initial_bgmMainAudioSourceVolume * musicSlider.value;
						break;
						
						case 1:
							if(effectsSlider.value > 0 && canSound)
							{
								NGUITools.PlaySound(menuManager.cursorSound, effectsSlider.value);
								canSound = false;
								Invoke("ResetSound", 0.1f);
							}
							
							if(effectsSlider.value - sliderIncrement >= 0)
								effectsSlider.value -= sliderIncrement;
							else
								effectsSlider.value = 0;
						break;
					}
					menuManager.SetCanUpdateKeys(1, false);
	                menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, 1);
				}
				
				if(menuManager.Right(true))
				{
					switch(index)
					{
						case 0:
							// The click is skipped once the slider reaches 1.
							if(musicSlider.value < 1 && canSound)
							{
								NGUITools.PlaySound(menuManager.cursorSound, musicSlider.value);
								canSound = false;
								Invoke("ResetSound", 0.1f);
							}
							
							if(musicSlider.value + sliderIncrement >= 0)
								musicSlider.value += sliderIncrement;
							else
								musicSlider.value = 0;
							
							menuManager.bgmMainAudioSource.volume = menuManager.initial_bgmMainAudioSourceVolume * musicSlider.value;
						break;
						
						case 1:
							if(effectsSlider.value < 1 && canSound)
							{
								NGUITools.PlaySound(menuManager.cursorSound, effectsSlider.value);
								canSound = false;
								Invoke("ResetSound", 0.1f);
							}
							
							if(effectsSlider.value + sliderIncrement >= 0)
								effectsSlider.value += sliderIncrement;
							else
								effectsSlider.value = 0;
						break;
					}
					menuManager.SetCanUpdateKeys(1, false);
	                menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, 1);
				}
			}
			
			switch(index)
			{
				case 0:
					for(int i = 0; i < musicLabels.Length; i++)
					{
						if (musicLabels[i].color.a < 1)
						{
							auxColor = musicLabels[i].color;
							// Alpha moves by speed × deltaTime per frame, e.g. speed 2 takes about
							// 0.5 s to go from 0 to 1. The check runs before the step, so alpha
							// can end slightly past 1 or below minAlpha.
							auxColor.a += Time.deltaTime * speed;
							musicLabels[i].color = auxColor;
						}
					}
					
					for(int i = 0; i < musicSprites.Length; i++)
					{
						if (musicSprites[i].color.a < 1)
						{
							auxColor = musicSprites[i].color;
							auxColor.a += Time.deltaTime * speed;
							musicSprites[i].color = auxColor;
						}
					}
					
					// The unselected row fades down, but only while it is still above minAlpha.
					for(int i = 0; i < effectsLabels.Length; i++)
					{
						if (effectsLabels[i].color.a > minAlpha)
						{
							auxColor = effectsLabels[i].color;
							auxColor.a -= Time.deltaTime * speed;
							effectsLabels[i].color = auxColor;
						}
					}
					
					for(int i = 0; i < effectsSprites.Length; i++)
					{
						if (effectsSprites[i].color.a > minAlpha)
						{
							auxColor = effectsSprites[i].color;
							auxColor.a -= Time.deltaTime * speed;
							effectsSprites[i].color = auxColor;
						}
					}
				break;
			
				case 1:
					for(int i = 0; i < effectsLabels.Length; i++)
					{
						if (effectsLabels[i].color.a < 1)
						{
							auxColor = effectsLabels[i].color;
							auxColor.a += Time.deltaTime * speed;
							effectsLabels[i].color = auxColor;
						}
					}
					
					for(int i = 0; i < effectsSprites.Length; i++)
					{
						if (effectsSprites[i].color.a < 1)
						{
							auxColor = effectsSprites[i].color;
							auxColor.a += Time.deltaTime * speed;
							effectsSprites[i].color = auxColor;
						}
					}
					
					for(int i = 0; i < musicSprites.Length; i++)
					{
						if (musicSprites[i].color.a > minAlpha)
						{
							auxColor = musicSprites[i].color;
							auxColor.a -= Time.deltaTime * speed;
							musicSprites[i].color = auxColor;
						}
					}
					
					for(int i = 0; i < musicLabels.Length; i++)
					{
						if (musicLabels[i].color.a > minAlpha)
						{
							auxColor = musicLabels[i].color;
							auxColor.a -= Time.deltaTime * speed;
							musicLabels[i].color = auxColor;
						}
					}
				break;
			}
		}
	}
	
	void OnDisable()
	{
		// Looks for a live GameMaster object first, so SaveData is only called while one exists in
		// the scene.
		if (FindObjectOfType(typeof(GameMaster)) != null)
		{
			GameMaster.Instance.SaveData();
		}
	}
}
