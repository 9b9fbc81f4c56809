/*
 * Declares ad network identifiers with explicit integer values, where None is 0.
 */
using UnityEngine;

namespace DraviVik
{
// --------------- enum ---------------			
	public enum ADNetworkType {
		None = 0,
		AudienceNetwork = 0x01,
		Admob = 0x01<<1,
		Mopub = 0x01<<2,
		Vungle = 7,
		UnityAds = 8,
		AppLovin = 9,
		MopubBanner = 10
	}
}
