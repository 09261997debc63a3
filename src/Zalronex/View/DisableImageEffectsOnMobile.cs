/*
 * On Awake, switches off the camera's bloom and antialiasing image effects according to two
 * inspector flags.
 */
using UnityEngine;

namespace Zalronex.View {
[RequireComponent (typeof(Camera))]
public class DisableImageEffectsOnMobile : MonoBehaviour {
	/// <summary>
	/// By default bloom is left on and antialiasing is turned off.
	/// </summary>
	[SerializeField]	private bool	m_DisableBloom=false;
	[SerializeField]	private bool	m_DisableAA=true;
	
	void Awake() {
		
		UnityStandardAssets.ImageEffects.Bloom bloom = GetComponent<UnityStandardAssets.ImageEffects.Bloom> ();
		UnityStandardAssets.ImageEffects.BloomOptimized bloomOptimized = GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized> ();

		// Each effect is changed only when its component is present on the camera. Missing
		// components are ignored.
		if ((m_DisableBloom) && bloom!=null) {
			bloom.enabled = false;
		}
		if ((m_DisableBloom) && bloomOptimized!=null) {
			bloomOptimized.enabled = false;
		}
		UnityStandardAssets.ImageEffects.Antialiasing aa = GetComponent<UnityStandardAssets.ImageEffects.Antialiasing> ();
		if ((m_DisableAA) && aa!=null) {
			aa.enabled = false;
		}

	}

}
}
