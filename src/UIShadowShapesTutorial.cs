/*
 * Callbacks for the shadow-shapes tutorial that swap the model and outline sprites and the shadow
 * mesh by index, and play or advance the tutorial voice.
 */
using UnityEngine;

public class UIShadowShapesTutorial : MonoBehaviour
{
	public UISprite Modle;
	public UISprite Outline;
	public MeshFilter ShadowsMeshFilter;
	public Mesh[] ShadowsMesh;

	public void OnChangeModleSprite(int index)
	{
		Modle.spriteName = string.Format("pinwheel_{0}", index);
	}

	/// <summary>
	/// Any value other than 1 selects the plain outline.
	/// </summary>
	public void OnChangeOutlineSprite(int isMatch)
	{
		if (isMatch == 1)
		{
			Outline.spriteName = "level1_hover";
		}
		else
		{
			Outline.spriteName = "level1";
		}
	}

	public void OnChangeShadowMesh(int index)
	{
		// index must lie within ShadowsMesh.
		ShadowsMeshFilter.mesh = ShadowsMesh[index];
	}

	public void OnPlayTutorialVoice(int index)
	{
		// Index 0 plays the first tutorial voice, 1 hands over to UIShadowShapes.DoTutorial2, and
		// other values do nothing.
		switch (index)
		{
		case 0:			
			Singleton<AudioMgr>.Get.PlayVoice("tutorial_mobile1", "ShadowShapes/");
			break;
		case 1:
			UIBase<UIShadowShapes>.Get.DoTutorial2();
			break;
		}
	}
}
